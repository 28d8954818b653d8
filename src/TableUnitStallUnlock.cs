/*
 * Singleton DataUnitStallUnlock table held in a uint-keyed dictionary the constructor creates,
 * with no queries of its own.
 */
using System.Collections.Generic;


// 分解槽解锁表.xlsx 
public class TableUnitStallUnlock : DataTableBase<DataUnitStallUnlock>
{
    public TableUnitStallUnlock()
    {
        _data_dummy = new Dictionary<uint, DataUnitStallUnlock>();
    }

    public static TableUnitStallUnlock Instance
    {
        get { return Singleton<TableUnitStallUnlock>.Instance; }
    }
}
