/*
 * Singleton table of DataCreatAIFormation_LiuPai rows in a uint-keyed dictionary the constructor
 * creates; it adds no queries.
 */
using System.Collections.Generic;


public class TableCreatAIFormation_LiuPai : DataTableBase<DataCreatAIFormation_LiuPai>
{
    public TableCreatAIFormation_LiuPai()
    {
        _data_dummy = new Dictionary<uint, DataCreatAIFormation_LiuPai>();
    }

    public static TableCreatAIFormation_LiuPai Instance
    {
        get { return Singleton<TableCreatAIFormation_LiuPai>.Instance; }
    }
}
