/// <summary>
/// Row that TableStageNewbee indexes by stage_id, then turns, to its id.
/// </summary>
public class DataStageNewbee
{
    public uint id;
    public int stage_id;
    public int turns;
    public int attackerPosID;
    public int targetAtkID;
    public int tipsID;
    public int needHighattack;
    public int aiAttackerPosID;
    public int aiTargetAtkID;
}
