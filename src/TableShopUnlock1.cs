/*
 * Declares a row with one unluck_level field and a singleton table that keeps such rows by uint
 * id.
 */
using System.Collections.Generic;


// 商店解锁表.xlsx 
public class DataShopUnlock
{
    public uint id;
    public int unluck_level;
}
public class TableShopUnlock : DataTableBase<DataShopUnlock>
{
    public TableShopUnlock()
    {
        _data_dummy = new Dictionary<uint, DataShopUnlock>();
    }
    public static TableShopUnlock Instance
    {
        get { return Singleton<TableShopUnlock>.Instance; }
    }
}
