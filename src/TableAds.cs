/*
 * Singleton DataAds table; the constructor creates the uint-keyed dictionary that holds its rows.
 */
using System.Collections.Generic;


public class TableAds : DataTableBase<DataAds>
{
    public TableAds()
    {
        _data_dummy = new Dictionary<uint, DataAds>();
    }

    public static TableAds Instance
    {
        get { return Singleton<TableAds>.Instance; }
    }
}
