/*
 * Singleton table of DataCreatAIFormation_DongWu rows in a uint-keyed dictionary the constructor
 * creates; it adds no queries.
 */
using System.Collections.Generic;


public class TableCreatAIFormation_DongWu : DataTableBase<DataCreatAIFormation_DongWu>
{
    public TableCreatAIFormation_DongWu()
    {
        _data_dummy = new Dictionary<uint, DataCreatAIFormation_DongWu>();
    }

    public static TableCreatAIFormation_DongWu Instance
    {
        get { return Singleton<TableCreatAIFormation_DongWu>.Instance; }
    }
}
