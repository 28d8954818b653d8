// 免费礼包表
public class DataGift
{
    /// <summary>
    /// The row key; the other four fields are plain ints read from the table.
    /// </summary>
    public uint id;
    public int item_id;
    public int counts;
    public int name_id;
    public int Des_id;
}
