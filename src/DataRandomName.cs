/// <summary>
/// Three name parts, each with a tag that TableRandomName filters on.
/// </summary>
public class DataRandomName
{
    public uint id;
    public string name_1;
    public int name_1_tag;
    public string name_2;
    public int name_2_tag;
    public string name_3;
    public int name_3_tag;
}
