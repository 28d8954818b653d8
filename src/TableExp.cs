/*
 * Holds per-level experience rows and turns a raw experience total into a level.
 */
using System.Collections.Generic;
public class DataExp
{
    public uint id;
    public int level;
    public int next_level;
    public int upgrade_exp;
    public int mission_exp;
    public bool show_button;
    public float line_len;
    public int power;
}

public class TableExp : DataTableBase<DataExp>
{
    public TableExp()
        : base()
    {
        _data_dummy = new Dictionary<uint, DataExp>();
    }

    // thread safe singleton
    public static TableExp Instance
    {
        get { return Singleton<TableExp>.Instance; }
    }

    /// <summary>
    /// Checks rows with ids 1 up to the row count in order and returns the level of the first row
    /// whose upgrade_exp is above exp; e.g. thresholds 100 and 250 put exp 120 at the second row's
    /// level, and exp at or past every threshold returns 0.
    /// </summary>
    public int GetCurrentLevel(int exp)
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
