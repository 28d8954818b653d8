/*
 * A singleton table of DataUnlockLevel rows keyed by uint, with nothing beyond the DataTableBase
 * lookups.
 */
using System.Collections.Generic;

public class TableUnlockLevel : DataTableBase<DataUnlockLevel>
{
    public TableUnlockLevel()
    {
        _data_dummy = new Dictionary<uint, DataUnlockLevel>();
    }

    public static TableUnlockLevel Instance
    {
        get { return Singleton<TableUnlockLevel>.Instance; }
    }
}
