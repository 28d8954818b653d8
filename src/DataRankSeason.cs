/*
 * Describes rank-season floors and picks the award for a finishing place on a floor.
 * GetChestIDAndCounts looks up the floor's row and returns one of its six award arrays. Indices 0
 * to 2 cover promoted places 1 to 3, index 3 covers other promoted places, index 4 covers places
 * within sumCount minus demoteCount, and index 5 covers the rest.
 */
using System.Collections.Generic;
using UnityEngine;

//赛季表
public class DataRankSeasonAccount
{
    public uint id;
    public string icon_s;
    public string icon_m;
    public int floorNameID;
    public int maxPlayer;
    public int promote;
    public int demote;
    public List<int[]> award;
    public int maxBananaAward;
    public int firstAchieveAward;
    public int minGroup;
    public string iconLittle;
}

public class TableRankSeasonAccount : DataTableBase<DataRankSeasonAccount>
{
    public TableRankSeasonAccount()
    {
        _data_dummy = new Dictionary<uint, DataRankSeasonAccount>();
    }

    public static TableRankSeasonAccount Instance
    {
        get
        {
            return Singleton<TableRankSeasonAccount>.Instance;
        }
    }

    public int[] GetChestIDAndCounts(int floor, int pos, int promoteCount, int demoteCount, int sumCount)
    {
        // floor is used as the row id, and that row's award list must hold at least six entries.
        DataRankSeasonAccount data = GetData(floor);
        if (pos == 1)
        {
            if (promoteCount >= 1)
            {
                return data.award[0];
            }
            else if (sumCount - demoteCount >= 1)
            {
                return data.award[4];
            }
            else
            {
                return data.award[5];
            }
        }
        else if (pos == 2)
        {
            if (promoteCount >= 2)
            {
                return data.award[1];
            }
            else if (sumCount - demoteCount >= 2)
            {
                return data.award[4];
            }
            else
            {
                return data.award[5];
            }
        }
        else if (pos == 3)
        {
            if (promoteCount >= 3)
            {
                return data.award[2];
            }
            else if (sumCount - demoteCount >= 3)
            {
                return data.award[4];
            }
            else
            {
                return data.award[5];
            }
        }
        else
        {
            // For place 4 and beyond, take pos 5 with promoteCount 3, sumCount 20 and demoteCount
            // 4: 3 - 5 < 0, but 20 - 4 = 16 ≥ 5, so award[4] is returned. A pos of 0 or below also
            // lands in this branch.
            if (promoteCount - pos >= 0)
            {
                return data.award[3];
            }
            else if (sumCount - demoteCount >= pos)
            {
                return data.award[4];
            }
            else
            {
                return data.award[5];
            }
        }
    }
}
