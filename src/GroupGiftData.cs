/// <summary>
/// A group gift offer; timeLimitDate is its end in DateTime ticks.
/// </summary>
public class GroupGiftData
{
    public int id;
    public long timeLimitDate;
}
