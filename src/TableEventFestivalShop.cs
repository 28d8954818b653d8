/*
 * Singleton DataEventFestivalShop table held in a uint-keyed dictionary the constructor creates,
 * adding no queries of its own.
 */
using System.Collections.Generic;


// 七日豪礼商品表.xlsx 
public class TableEventFestivalShop : DataTableBase<DataEventFestivalShop>
{
    public TableEventFestivalShop()
    {
        _data_dummy = new Dictionary<uint, DataEventFestivalShop>();
    }

    public static TableEventFestivalShop Instance
    {
        get { return Singleton<TableEventFestivalShop>.Instance; }
    }
}
