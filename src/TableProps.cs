/*
 * A singleton table of DataProps rows keyed by uint, using only DataTableBase lookups.
 */
using System.Collections.Generic;

public class TableProps : DataTableBase<DataProps>
{
    public TableProps()
    {
        _data_dummy = new Dictionary<uint, DataProps>();
    }

    public static TableProps Instance
    {
        get { return Singleton<TableProps>.Instance; }
    }
}
