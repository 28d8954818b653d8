using System.Collections.Generic;

/// <summary>
/// The player's boards of one type, keyed by KeyID, and the pieces held toward it.
/// </summary>
public class NewBoardTypeData
{
    public int typeID;
    public int nPiecesCount;
    public Dictionary<string, NewBoardData> boardDic = new Dictionary<string, NewBoardData>();
}
