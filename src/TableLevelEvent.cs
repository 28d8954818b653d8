/*
 * A singleton table of DataLevelEvent rows keyed by uint, adding no lookups beyond DataTableBase's
 * own.
 */
using System.Collections.Generic;

public class TableLevelEvent : DataTableBase<DataLevelEvent>
{
    public TableLevelEvent()
    {
        _data_dummy = new Dictionary<uint, DataLevelEvent>();
    }

    public static TableLevelEvent Instance
    {
        get { return Singleton<TableLevelEvent>.Instance; }
    }
}
