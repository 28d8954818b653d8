/*
 * Singleton VIP table that stores level n under row id 100 + n, so level 3 reads row 103.
 */
using System.Collections.Generic;

public class TableVIP : DataTableBase<DataVIP>
{
    public TableVIP()
    {
        _data_dummy = new Dictionary<uint, DataVIP>();
    }

    public static TableVIP Instance
    {
        get { return Singleton<TableVIP>.Instance; }
    }

    public DataVIP GetVIPData(int vipLevel)
    {
        return GetData(100 + vipLevel);
    }
}
