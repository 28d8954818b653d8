using System.Collections.Generic;

/// <summary>
/// The player's actors of one type, keyed by KeyID, and the pieces held toward it.
/// </summary>
public class NewActorTypeData
{
    public int typeID;
    public int nPiecesCount;
    public Dictionary<string, NewActorData> actorDic = new Dictionary<string, NewActorData>();

    // The highest level among the owned actors of this type.
    public int maxLevel { get { int max = 0; foreach (NewActorData a in actorDic.Values) max = System.Math.Max(max, a.Level); return max; } }
}
