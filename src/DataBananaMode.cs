// 香蕉模式表: typeid is a SpecialGameType.
public class DataBananaMode
{
    public uint id;
    public int typeid;
    public int name_id;
    public int des_id;
}
