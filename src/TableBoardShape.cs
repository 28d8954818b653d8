/*
 * A singleton table of DataBoardShape rows keyed by uint, with nothing beyond the DataTableBase
 * lookups.
 */
using System.Collections.Generic;

public class TableBoardShape : DataTableBase<DataBoardShape>
{
    public TableBoardShape()
    {
        _data_dummy = new Dictionary<uint, DataBoardShape>();
    }

    public static TableBoardShape Instance
    {
        get { return Singleton<TableBoardShape>.Instance; }
    }
}
