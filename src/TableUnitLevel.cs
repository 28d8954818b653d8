/*
 * Singleton table of per-level unit costs and rewards, keyed by level. Five getters fetch the row
 * for a level, then choose a column by quality: 1, 2 and 3 map to their own columns, and every
 * other quality, including 0 and negatives, uses column 4. The two divide getters read the same
 * unit_return array, at index 0 and index 1 respectively.
 */
using System.Collections.Generic;

// 单位升级公式.xlsx 
public class TableUnitLevel : DataTableBase<DataUnitLevel>
{
    public TableUnitLevel()
    {
        _data_dummy = new Dictionary<uint, DataUnitLevel>();
    }

    public static TableUnitLevel Instance
    {
        get { return Singleton<TableUnitLevel>.Instance; }
    }

    public int[] GetLevelUpUnitCost(int level, int quality)
    {
        DataUnitLevel data = GetData(level);
        // Quality 4 and quality 5 both return unit_cost4. The array returned is the row's own
        // instance, so a caller that changes it changes the table row.
        switch (quality)
        {
            case 1:
                return data.unit_cost1;
            case 2:
                return data.unit_cost2;
            case 3:
                return data.unit_cost3;
            default:
                return data.unit_cost4;
        }
    }

    public int GetLevelUpBananaCost(int level, int quality)
    {
        DataUnitLevel data = GetData(level);
        switch (quality)
        {
            case 1:
                return data.banana_cost1;
            case 2:
                return data.banana_cost2;
            case 3:
                return data.banana_cost3;
            default:
                return data.banana_cost4;
        }
    }

    public int GetLevelUpExpAward(int level, int quality)
    {
        DataUnitLevel data = GetData(level);
        switch (quality)
        {
            case 1:
                return data.expAward1;
            case 2:
                return data.expAward2;
            case 3:
                return data.expAward3;
            default:
                return data.expAward4;
        }
    }

    public int GetDevideItemCounts(int level, int quality)
    {
        // Reads element 0 of the quality's return array; GetDevideRebackBanana reads element 1 of
        // the same array, so each array needs at least two entries to serve both.
        DataUnitLevel data = GetData(level);
        switch (quality)
        {
            case 1:
                return data.unit_return_1[0];
            case 2:
                return data.unit_return_2[0];
            case 3:
                return data.unit_return_3[0];
            default:
                return data.unit_return_4[0];
        }
    }

    public int GetDevideRebackBanana(int level, int quality)
    {
        DataUnitLevel data = GetData(level);
        switch (quality)
        {
            case 1:
                return data.unit_return_1[1];
            case 2:
                return data.unit_return_2[1];
            case 3:
                return data.unit_return_3[1];
            default:
                return data.unit_return_4[1];
        }
    }
}
