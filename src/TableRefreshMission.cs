/*
 * Maps each uint id to a cost in refresh mission rows; the table adds no helpers, so callers go
 * through the base table.
 */
using System.Collections.Generic;
public class DataRefreshMission
{
    public uint id;
    public int cost;
}

public class TableRefreshMission : DataTableBase<DataRefreshMission>
{
    public TableRefreshMission()
        : base()
    {
        _data_dummy = new Dictionary<uint, DataRefreshMission>();
    }

    // thread safe singleton
    public static TableRefreshMission Instance
    {
        get { return Singleton<TableRefreshMission>.Instance; }
    }
}
