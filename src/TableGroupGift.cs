/*
 * Singleton DataGroupGift table held in a uint-keyed dictionary the constructor creates; no extra
 * queries.
 */
using System.Collections.Generic;


// 世界区奇趣礼包.xlsx 
public class TableGroupGift : DataTableBase<DataGroupGift>
{
    public TableGroupGift()
    {
        _data_dummy = new Dictionary<uint, DataGroupGift>();
    }

    public static TableGroupGift Instance
    {
        get { return Singleton<TableGroupGift>.Instance; }
    }
}
