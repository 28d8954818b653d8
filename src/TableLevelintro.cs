/*
 * Singleton DataLevelintro table held in a uint-keyed dictionary the constructor creates, adding
 * no queries of its own.
 */
using System.Collections.Generic;
using UnityEngine;

//通关说明表
public class TableLevelintro : DataTableBase<DataLevelintro>
{
    public TableLevelintro()
    {
        _data_dummy = new Dictionary<uint, DataLevelintro>();
    }

    public static TableLevelintro Instance
    {
        get { return Singleton<TableLevelintro>.Instance; }
    }
}
