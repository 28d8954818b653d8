/*
 * Holds mission rows keyed by uint, each with a type, des_id and name_id, a rate, a stars count
 * and several award counts, plus an analysis_str string that this table never reads itself.
 */
using System.Collections.Generic;
public class DataMission
{
    public uint id;
    public int type;
    public int des_id;
    public float rate;
    public string analysis_str;
    public int award_diamond_count;
    public int stars;
    public int award_seed_count;
    public int award_r_count;
    public int award_sr_count;
    public int name_id;
}

public class TableMission : DataTableBase<DataMission>
{
    public TableMission()
        : base()
    {
        _data_dummy = new Dictionary<uint, DataMission>();
    }

    // thread safe singleton
    public static TableMission Instance
    {
        get { return Singleton<TableMission>.Instance; }
    }
}
