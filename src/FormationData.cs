using System.Collections.Generic;

/// <summary>
/// One formation: actors and boards keyed by their slot (PosID).
/// </summary>
public class FormationData
{
    public int formationID;
    public int formationValue1;
    public int formationValue2;
    public int formationValue3;
    public Dictionary<int, NewActorData> actorsDic = new Dictionary<int, NewActorData>();
    public Dictionary<int, NewBoardData> boardsDic = new Dictionary<int, NewBoardData>();
}
