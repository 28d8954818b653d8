/*
 * Singleton DataUnityIAP table; its Init override only forwards to the base Init, so loading is
 * unchanged from the base table.
 */
using System.Collections.Generic;
using UnityEngine;

// 内购表.xlsx 
public class TableUnityIAP : DataTableBase<DataUnityIAP>
{
    public TableUnityIAP()
    {
        _data_dummy = new Dictionary<uint, DataUnityIAP>();
    }

    public static TableUnityIAP Instance
    {
        get { return Singleton<TableUnityIAP>.Instance; }
    }

    public override void Init(string file, bool bForceRefresh = false)
    {
        base.Init(file, bForceRefresh);
    }
}
