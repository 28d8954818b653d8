/*
 * Singleton table whose Init indexes rows by stage_id, then turns, to row id, and whose lookup
 * returns the row for a stage and turn, or null.
 */
using System.Collections.Generic;

// 新关卡对战教学表.xlsx 
public class TableStageNewbee : DataTableBase<DataStageNewbee>
{
    public TableStageNewbee()
    {
        _data_dummy = new Dictionary<uint, DataStageNewbee>();
    }
    /// <summary>
    /// Filled only by Init; lookups before it return null.
    /// </summary>
    public Dictionary<int, Dictionary<int, int>> Stage_turns_id_Dic = new Dictionary<int, Dictionary<int, int>>();

    public static TableStageNewbee Instance
    {
        get { return Singleton<TableStageNewbee>.Instance; }
    }

    public override void Init(string file, bool bForceRefresh = false)
    {
        base.Init(file, bForceRefresh);
        // Clearing first lets a forced re-Init rebuild the index instead of calling Add on keys
        // already present, which throws.
        Stage_turns_id_Dic.Clear();
        foreach (var pair in _data_dummy)
        {
            if (Stage_turns_id_Dic.ContainsKey(pair.Value.stage_id))
            {
                // Add throws on a repeated turns value, so each (stage_id, turns) pair must be
                // unique; two rows for stage 3, turn 2 abort Init.
                Stage_turns_id_Dic[pair.Value.stage_id].Add(pair.Value.turns, (int)pair.Value.id);
            }
            else
            {
                Dictionary<int, int> temp = new Dictionary<int, int>();
                temp.Add(pair.Value.turns, (int)pair.Value.id);
                Stage_turns_id_Dic.Add(pair.Value.stage_id, temp);
            }
        }
    }

    public DataStageNewbee GetStageNewbeeData(int stage, int turns)
    {
        if (Stage_turns_id_Dic.ContainsKey(stage))
        {
            if (Stage_turns_id_Dic[stage].ContainsKey(turns))
            {
                int id = Stage_turns_id_Dic[stage][turns];
                var data = GetData(id);
                return data;
            }
        }
        return null;
    }
}
