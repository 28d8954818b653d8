/*
 * A singleton table of DataWeapons rows keyed by uint, adding no lookups beyond DataTableBase's
 * own.
 */
using System.Collections.Generic;

public class TableWeapons : DataTableBase<DataWeapons>
{
    public TableWeapons()
    {
        _data_dummy = new Dictionary<uint, DataWeapons>();
    }

    public static TableWeapons Instance
    {
        get { return Singleton<TableWeapons>.Instance; }
    }
}
