/*
 * Holds shop level rows and converts a shop experience total into a shop level.
 */
using System.Collections.Generic;
public class DataShopExp
{
    public uint id;
    public int level;
    public int next_level;
    public int upgrade_exp;
    public int daily_exp;
    public bool show_button;
}

public class TableShopExp : DataTableBase<DataShopExp>
{
    public TableShopExp()
        : base()
    {
        _data_dummy = new Dictionary<uint, DataShopExp>();
    }

    // thread safe singleton
    public static TableShopExp Instance
    {
        get { return Singleton<TableShopExp>.Instance; }
    }

    /// <summary>
    /// Walks ids 1 up to the row count and returns the level of the first row whose upgrade_exp
    /// exceeds exp; e.g. thresholds 50 and 200 give exp 60 the second row's level, and exp past
    /// every threshold returns 0.
    /// </summary>
    public int GetCurrentShopLevel(int exp)
    {
        for (int i = 1; i <= _data_dummy.Count; i++)
        {
            if (exp < GetData(i).upgrade_exp)
            {
                return GetData(i).level;
            }
        }
        return 0;
    }
}
