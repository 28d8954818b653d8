/*
 * Singleton DataMissionShop table held in a uint-keyed dictionary the constructor creates; no
 * extra queries.
 */
using System.Collections.Generic;


// 活动*商店表.xlsx 
public class TableMissionShop : DataTableBase<DataMissionShop>
{
    public TableMissionShop()
    {
        _data_dummy = new Dictionary<uint, DataMissionShop>();
    }

    public static TableMissionShop Instance
    {
        get { return Singleton<TableMissionShop>.Instance; }
    }
}
