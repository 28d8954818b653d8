/// <summary>
/// One world chat line.
/// </summary>
public class WorldTalkInfo
{
    public int id;
    public string name;
    public string content;
    public string key;
    public int type;
    public string icon;
    public string talk_bg_icon;
    public long timeData;
}
