/*
 * A singleton table of DataAnimals rows keyed by uint; besides the base lookups it gathers the
 * rows of one unlock_group.
 */
using System.Collections.Generic;

public class TableAnimals : DataTableBase<DataAnimals>
{
    public TableAnimals()
    {
        _data_dummy = new Dictionary<uint, DataAnimals>();
    }

    public static TableAnimals Instance
    {
        get { return Singleton<TableAnimals>.Instance; }
    }

    /// <summary>
    /// The creatures that league group unlocks, in id order.
    /// </summary>
    public List<DataAnimals> GetUnLockAnimalList(int group)
    {
        List<DataAnimals> list = new List<DataAnimals>();
        foreach (DataAnimals data in GetMap().Values)
        {
            if (data.unlock_group == group)
            {
                list.Add(data);
            }
        }
        // Dictionary enumeration order is not defined, so the sort fixes the result by id; ids 5,
        // 2, 9 come out 2, 5, 9.
        list.Sort((a, b) => a.id.CompareTo(b.id));
        return list;
    }
}
