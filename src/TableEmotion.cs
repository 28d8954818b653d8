/*
 * Singleton DataEmotion table held in a uint-keyed dictionary the constructor creates; no extra
 * queries.
 */
using System.Collections.Generic;


// 表情表.xlsx 
public class TableEmotion : DataTableBase<DataEmotion>
{
    public TableEmotion()
    {
        _data_dummy = new Dictionary<uint, DataEmotion>();
    }

    public static TableEmotion Instance
    {
        get { return Singleton<TableEmotion>.Instance; }
    }
}
