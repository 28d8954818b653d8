/*
 * A singleton table of DataGift rows keyed by uint, using only DataTableBase lookups.
 */
using System.Collections.Generic;

public class TableGift : DataTableBase<DataGift>
{
    public TableGift()
    {
        _data_dummy = new Dictionary<uint, DataGift>();
    }

    public static TableGift Instance
    {
        get { return Singleton<TableGift>.Instance; }
    }
}
