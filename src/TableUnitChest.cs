/*
 * Singleton DataUnitChest table held in a uint-keyed dictionary the constructor creates; no extra
 * queries.
 */
using System.Collections.Generic;


// 宝箱表.xlsx 
public class TableUnitChest : DataTableBase<DataUnitChest>
{
    public TableUnitChest()
    {
        _data_dummy = new Dictionary<uint, DataUnitChest>();
    }

    public static TableUnitChest Instance
    {
        get { return Singleton<TableUnitChest>.Instance; }
    }
}
