using System.Collections.Generic;


// 一周星球活动额外商品表.xlsx 
public class TableMissionShopExtra : DataTableBase<DataMissionShopExtra>
{
    public TableMissionShopExtra()
    {
        _data_dummy = new Dictionary<uint, DataMissionShopExtra>();
    }

    public static TableMissionShopExtra Instance
    {
        get { return Singleton<TableMissionShopExtra>.Instance; }
    }

    public DataMissionShopExtra GetCurWeakData()
    {
        // Counts whole weeks since the start time, starting from 1. Days 0 to 6 give row 1, and
        // day 7 gives row 2.
        int id = (int)((Util.GetCurrentDateTime() - GameDefines.silverStartTime).TotalDays / 7) + 1;
        return GetData(id);
    }

    /// <summary>
    /// The week's row, the rows repeating in turn once the weeks pass the last one.
    /// </summary>
    public DataMissionShopExtra GetCurCycleData()
    {
        int count = GetMap().Count;
        int week = (int)((Util.GetCurrentDateTime() - GameDefines.silverStartTime).TotalDays / 7);
        return count == 0 ? null : GetData(week % count + 1);
    }
}
