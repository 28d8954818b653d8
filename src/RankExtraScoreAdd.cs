/*
 * Finds the extra-score row for a floor and season. It scans the table for the first row whose
 * floor matches and whose season equals the season's last digit, or that digit plus ten.
 */
using UnityEngine;
using System.Collections.Generic;

//赛季表
public class DataRankExtraScoreAdd
{
    public uint id;
    public int floor;
    public int season;
    public List<int> animalIDs;
    public int addScoreEach;
    public int[] needLevel;
}

public class TableRankExtraScoreAdd : DataTableBase<DataRankExtraScoreAdd>
{
    public TableRankExtraScoreAdd()
    {
        _data_dummy = new Dictionary<uint, DataRankExtraScoreAdd>();
    }

    public static TableRankExtraScoreAdd Instance
    {
        get
        {
            return Singleton<TableRankExtraScoreAdd>.Instance;
        }
    }

    public DataRankExtraScoreAdd GetCurSeasonData(int floor, int season)
    {
        if (floor == 0)
        {
            // Floor 0 is looked up as floor 1.
            floor = 1;
        }

        foreach (var item in GetMap())
        {
            if (item.Value.floor == floor)
            {
                // Season 23 matches rows with season 3 or 13; if no row on the floor matches, null
                // is returned.
                if (item.Value.season == (season % 10) || item.Value.season == (season % 10) + 10)
                {
                    return item.Value;
                }
            }
        }

        return null;
    }
}
