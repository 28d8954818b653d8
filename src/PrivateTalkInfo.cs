/// <summary>
/// One private chat message; timeData is in DateTime ticks.
/// </summary>
public class PrivateTalkInfo
{
    public int id;
    public string content;
    public bool isSelf;
    public string name;
    public long timeData;
    public bool isNew;
}
