/*
 * A singleton table of DataHeadFrame rows keyed by uint, adding no lookups beyond DataTableBase's
 * own.
 */
using System.Collections.Generic;

public class TableHeadFrame : DataTableBase<DataHeadFrame>
{
    public TableHeadFrame()
    {
        _data_dummy = new Dictionary<uint, DataHeadFrame>();
    }

    public static TableHeadFrame Instance
    {
        get { return Singleton<TableHeadFrame>.Instance; }
    }
}
