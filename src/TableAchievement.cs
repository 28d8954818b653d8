/*
 * Groups achievement rows by their type field after loading, keeping only rows with isActive above
 * zero, with each group's list sorted by ascending id. AfterInit builds this grouping, so
 * GetAchieveDic and GetAchieveItemByType depend on it having run first; until then the grouping is
 * null.
 */
using System;
using System.Collections.Generic;
public class DataAchievement
{
    public uint id;
    public int type;
    public int name_id;
    public int award_id;
    public int des_id;
    public int point;
    public int analysis_type;
    public int analysis_count;
    public List<int> analysis_list;
    public int tell_all;
    public int temp_des_id;
    public string icon;
    public int knightMedalId;
    public int knightMedalLevel;
    public int isActive;
}

public class TableAchievement : DataTableBase<DataAchievement>
{
    /// <summary>
    /// Each value list holds only active rows of one type, in ascending id order.
    /// </summary>
    private Dictionary<int, List<DataAchievement>> dic = null;
    public TableAchievement()
        : base()
    {
        _data_dummy = new Dictionary<uint, DataAchievement>();
    }

    // thread safe singleton
    public static TableAchievement Instance
    {
        get { return Singleton<TableAchievement>.Instance; }
    }

    public override void Init(string file, bool bForceRefresh = false)
    {
        base.Init(file, bForceRefresh);
    }

    public override void AfterInit(string file)
    {
        base.AfterInit(file);
        // The grouping is rebuilt from scratch after the base step, so a second AfterInit replaces
        // the old groups instead of adding to them.
        initDic();
    }

    private void initDic()
    {
        dic = new Dictionary<int, List<DataAchievement>>();
        foreach (var item in _data_dummy)
        {
            // A zero or negative isActive keeps the row out of every group.
            if (item.Value.isActive <= 0)
            {
                continue;
            }
            if (dic.ContainsKey(item.Value.type))
            {
                dic[item.Value.type].Add(item.Value);
            }
            else
            {
                List<DataAchievement> curr = new List<DataAchievement>();
                curr.Add(item.Value);
                dic.Add(item.Value.type, curr);
            }
        }
        foreach (var list in dic.Values)
        {
            // Sorting gives callers rows in ascending id, e.g. ids 305, 301, 302 become 301, 302,
            // 305.
            list.Sort(sortAchieventments);
        }
    }

    private int sortAchieventments(DataAchievement a, DataAchievement b)
    {
        return a.id.CompareTo(b.id);
    }

    public Dictionary<int, List<DataAchievement>> GetAchieveDic()
    {
        return dic;
    }

    /// <summary>
    /// An unknown type gives a fresh empty list, while a known type gives the stored list itself.
    /// </summary>
    public List<DataAchievement> GetAchieveItemByType(int type_id)
    {
        if (dic.ContainsKey(type_id))
        {
            return dic[type_id];
        }
        else
        {
            return new List<DataAchievement>();
        }
    }
}
