/*
 * Holds two tables: weekly rank reward bands, resolved against the player's current rank from
 * PlayerData.Instance, and stage rows, looked up by chapter and displayed stage number. Both
 * search their row dictionary linearly on every call.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class DataWeeklyRankReward
{
    public uint id;
    public int rank_min;
    public int rank_max;
    public int reward_counts;
    public int quality;
    public int seed_count;
}

public class TableWeeklyRankReward : DataTableBase<DataWeeklyRankReward>
{
    public TableWeeklyRankReward() : base()
    {
        _data_dummy = new Dictionary<uint, DataWeeklyRankReward>();
    }

    public static TableWeeklyRankReward Instance
    {
        get
        {
            return Singleton<TableWeeklyRankReward>.Instance;
        }
    }

    /// <summary>
    /// Returns the first row whose rank_min to rank_max range contains the player's rank, or null
    /// if no band covers it.
    /// </summary>
    public DataWeeklyRankReward GetCurAward()
    {
        int rank = PlayerData.Instance.my_topPlayerData.MyRank;
        foreach(var data in _data_dummy.Values)
        {
            if(data.rank_min <= rank && data.rank_max >= rank)
            {
                return data;
            }
        }
        return null;
    }

    /// <summary>
    /// Returns the row one id below the band that contains the player's rank, e.g. rank 40 in row 5
    /// returns row 4. Rank 1 returns null, and when no band matches or the matching row has id 1,
    /// last stays 0 and row 14 is returned.
    /// </summary>
    public DataWeeklyRankReward GetNextAward()
    {
        int rank = PlayerData.Instance.my_topPlayerData.MyRank;
        int last = 0;
        if(rank == 1)
        {
            return null;
        }
        foreach (var data in _data_dummy.Values)
        {
            // There is no break, so if bands overlap the last match enumerated decides.
            if (data.rank_min <= rank && data.rank_max >= rank)
            {
                last = (int)data.id - 1;
            }
        }

        if(last == 0)
        {
            return GetData(14);
        }
        return GetData(last);
    }
}

public class DataStage
{
    public uint id;
    public int nextid;
    public string icon;
    public int bgID;
    public int chapter;
    public int display_stage;
    public int type;
    public int analysisStageID;
    public int play_start_animation;
    public int min_AI_IQ;
    public int defeat_string_id;
    public int scoring_limit;
    public List<int[]> first_pass_award;
    public List<int[]> first_s_award;
    public int need_power;
    public int need_level;
    public int stage_level;
    public int stage_str_id;
    public int is_static_prop;
    public string playerFormation;
}

public class TableStage : DataTableBase<DataStage>
{
    public TableStage()
        : base()
    {
        _data_dummy = new Dictionary<uint, DataStage>();
    }

    // thread safe singleton
    public static TableStage Instance
    {
        get { return Singleton<TableStage>.Instance; }
    }

    /// <summary>
    /// Expects text like "3-12": the parts before and after the first dash parse as chapter 3 and
    /// display_stage 12, and the first matching stage id is returned, or 0. Text without a dash or
    /// with non-numeric parts throws.
    /// </summary>
    public int GetStageIDByStr(string str)
    {
        int ID = 0;
        string[] res = str.Split(new char[] { '-' });
        int chapter = int.Parse(res[0]);
        int stage = int.Parse(res[1]);
        foreach (var data in this._data_dummy)
        {
            if (data.Value.chapter == chapter && data.Value.display_stage == stage)
            {
                return (int)data.Value.id;
            }
        }

        return ID;
    }
    
    public List<DataStage> GetStagesByChapter(int chapter_id)
    {
        List<DataStage> lsRe = new List<DataStage>();

        foreach (DataStage it in _data_dummy.Values)
        {
            // Stages with an id at or above GameDefines._newStageStartID are left out even when
            // their chapter matches.
            if (it.chapter != chapter_id || it.id >= GameDefines._newStageStartID)
            {
                continue;
            }
            lsRe.Add(it);
        }
        return lsRe;
    }
}
