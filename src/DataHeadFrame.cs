// 头像框表
public class DataHeadFrame
{
    /// <summary>
    /// The row key; icon is a string, and the other two fields are int ids.
    /// </summary>
    public uint id;
    public string icon;
    public int name_id;
    public int des_id;
}
