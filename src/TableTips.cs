/*
 * Holds tip rows, each pairing a uint id with a content_id, exposed through a static Instance
 * property.
 */
using System.Collections.Generic;
public class TipsData
{
    public uint id;
    public int content_id;
}

public class TableTips : DataTableBase<TipsData>
{
    public TableTips()
         : base()
    {
        _data_dummy = new Dictionary<uint, TipsData>();
    }

    // thread safe singleton
    public static TableTips Instance
    {
        get { return Singleton<TableTips>.Instance; }
    }
}
