/*
 * Holds time-limited shop rows keyed by uint: an icon, name_id and dis_id, a cost, content
 * description ids, an unlock_day, a duration_day, a cycle and a display_vip_level, with no helpers
 * beyond the base table.
 */
using System.Collections.Generic;

public class DataTimeLimitShop
{
    public uint id;
    public string icon;
    public int name_id;
    public int dis_id;
    public int cost;
    public int content_dis_id;
    public int content_dis_id2;
    public int unlock_day;
    public int duration_day;
    public int cycle;
    public int display_vip_level;
}

public class TableTimeLimit : DataTableBase<DataTimeLimitShop>
{
    public TableTimeLimit()
        : base()
    {
        _data_dummy = new Dictionary<uint, DataTimeLimitShop>();
    }
    // thread safe singleton
    public static TableTimeLimit Instance
    {
        get
        {
            return Singleton<TableTimeLimit>.Instance;
        }
    }
}
