/*
 * A singleton table of DataRecharge rows; its two public getters split the rows by their type
 * field, 1 for diamonds and 2 for bananas, each list sorted by id.
 */
using System.Collections.Generic;

public class TableRecharge : DataTableBase<DataRecharge>
{
    public TableRecharge()
    {
        _data_dummy = new Dictionary<uint, DataRecharge>();
    }

    public static TableRecharge Instance
    {
        get { return Singleton<TableRecharge>.Instance; }
    }

    public List<DataRecharge> GetRMBToDiamondList()
    {
        return GetListByType(1);
    }

    public List<DataRecharge> GetRMBToBananaList()
    {
        return GetListByType(2);
    }

    /// <summary>
    /// A type that matches no row yields an empty list, never null; rows are sorted by id because
    /// dictionary order is not defined.
    /// </summary>
    private List<DataRecharge> GetListByType(int type)
    {
        List<DataRecharge> list = new List<DataRecharge>();
        foreach (DataRecharge data in GetMap().Values)
        {
            if (data.type == type)
            {
                list.Add(data);
            }
        }
        list.Sort((a, b) => a.id.CompareTo(b.id));
        return list;
    }
}
