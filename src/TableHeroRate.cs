/*
 * A singleton table of DataHeroRate rows keyed by uint, adding no lookups beyond DataTableBase's
 * own.
 */
using System.Collections.Generic;

public class TableHeroRate : DataTableBase<DataHeroRate>
{
    public TableHeroRate()
    {
        _data_dummy = new Dictionary<uint, DataHeroRate>();
    }

    public static TableHeroRate Instance
    {
        get { return Singleton<TableHeroRate>.Instance; }
    }
}
