/*
 * Declares a row type with a score, an int bChangJingLu and five int arrays, and a singleton table
 * that keeps those rows in a uint-keyed dictionary created by its constructor, adding no queries.
 */
using System.Collections.Generic;

// 分数-滚蛇表.xlsx 
public class DataCreatAIFormation_GunSheng
{
    public uint id;
    public int score;
    public int bChangJingLu;
    public int[] posArr_16;
    public int[] posArr_7;
    public int[] posArr_14;
    public int[] posArr_3;
    public int[] posArr_11;

}
public class TableCreatAIFormation_GunSheng : DataTableBase<DataCreatAIFormation_GunSheng>
{
    public TableCreatAIFormation_GunSheng()
    {
        _data_dummy = new Dictionary<uint, DataCreatAIFormation_GunSheng>();
    }
    public static TableCreatAIFormation_GunSheng Instance
    {
        get { return Singleton<TableCreatAIFormation_GunSheng>.Instance; }
    }
}
