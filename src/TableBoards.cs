/*
 * A singleton table of DataBoards rows keyed by uint; besides the base lookups it gathers the rows
 * of one unlock_group.
 */
using System.Collections.Generic;

public class TableBoards : DataTableBase<DataBoards>
{
    public TableBoards()
    {
        _data_dummy = new Dictionary<uint, DataBoards>();
    }

    public static TableBoards Instance
    {
        get { return Singleton<TableBoards>.Instance; }
    }

    /// <summary>
    /// The boards that league group unlocks, in id order.
    /// </summary>
    public List<DataBoards> GetUnLockBoardList(int group)
    {
        List<DataBoards> list = new List<DataBoards>();
        foreach (DataBoards data in GetMap().Values)
        {
            if (data.unlock_group == group)
            {
                list.Add(data);
            }
        }
        // Dictionary enumeration order is not defined, so the sort fixes the result by id; ids 8,
        // 3, 6 come out 3, 6, 8.
        list.Sort((a, b) => a.id.CompareTo(b.id));
        return list;
    }
}
