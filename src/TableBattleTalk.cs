/*
 * Holds battle talk rows, each with a content_id, and can hand all of them out as one list.
 */
using System.Collections.Generic;
public class DataBattleTalk
{
    public uint id;
    public int content_id;

    public DataBattleTalk()
    {
    }
}

public class TableBattleTalk : DataTableBase<DataBattleTalk>
{
    public TableBattleTalk()
            : base()
    {
        _data_dummy = new Dictionary<uint, DataBattleTalk>();
    }

    // thread safe singleton
    public static TableBattleTalk Instance
    {
        get { return Singleton<TableBattleTalk>.Instance; }
    }

    public List<DataBattleTalk> GetBattleTalks()
    {
        // The values are copied into a new list, so callers can change the list without touching
        // the table's dictionary.
        List<DataBattleTalk> _list = new List<DataBattleTalk>(_data_dummy.Values);
        return _list;
    }

}
