/*
 * A singleton table of DataAITactic rows keyed by uint, offering only the lookups DataTableBase
 * provides.
 */
using System.Collections.Generic;

public class TableAITactic : DataTableBase<DataAITactic>
{
    public TableAITactic()
    {
        _data_dummy = new Dictionary<uint, DataAITactic>();
    }

    public static TableAITactic Instance
    {
        get { return Singleton<TableAITactic>.Instance; }
    }
}
