using System.Collections.Generic;

// 等级礼包表: awardList holds {item id, count} pairs.
public class DataLevelEvent
{
    public uint id;
    public int level_request;
    public List<int[]> awardList;
    public int rmb_recharge_id;
    public int rmb_recharge_onsale_id;
    public int rmb_cut_id;
}
