/// <summary>
/// Holds one mission's id, progress, state and award type as integers.
/// </summary>
public class MissionData
{
    public int id;
    public int progress;
    public int state;
    public int awardType;
}
