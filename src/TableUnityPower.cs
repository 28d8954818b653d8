/*
 * Singleton DataUnityPower table held in a uint-keyed dictionary the constructor creates; no extra
 * queries.
 */
using System.Collections.Generic;

public class TableUnityPower : DataTableBase<DataUnityPower>
{
    public TableUnityPower()
    {
        _data_dummy = new Dictionary<uint, DataUnityPower>();
    }

    public static TableUnityPower Instance
    {
        get { return Singleton<TableUnityPower>.Instance; }
    }
}
