/*
 * A singleton table of DataAchieveExp rows keyed by uint, adding no lookups beyond DataTableBase's
 * own.
 */
using System.Collections.Generic;

public class TableAchieveExp : DataTableBase<DataAchieveExp>
{
    public TableAchieveExp()
    {
        _data_dummy = new Dictionary<uint, DataAchieveExp>();
    }

    public static TableAchieveExp Instance
    {
        get { return Singleton<TableAchieveExp>.Instance; }
    }
}
