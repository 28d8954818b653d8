using System.Collections.Generic;

/// <summary>
/// The player's boards of one type, keyed by KeyID, and the pieces held toward it.
/// </summary>
public class NewBoardTypeData
{
    public int typeID;
    public int nPiecesCount;
    public Dictionary<string, NewBoardData> boardDic = new Dictionary<string, NewBoardData>();

    // The highest level among the owned boards of this type.
    public int maxLevel { get { int max = 0; foreach (NewBoardData b in boardDic.Values) max = System.Math.Max(max, b.Level); return max; } }
}
