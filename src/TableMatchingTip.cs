using System.Collections.Generic;

public class TableMatchingTip : DataTableBase<DataMatchingTip>
{
    public TableMatchingTip()
    {
        _data_dummy = new Dictionary<uint, DataMatchingTip>();
    }

    public static TableMatchingTip Instance
    {
        get { return Singleton<TableMatchingTip>.Instance; }
    }

    /// <summary>
    /// The text of a tip picked at random; empty when the table has none.
    /// </summary>
    public string GetRandomTip()
    {
        List<DataMatchingTip> list = new List<DataMatchingTip>(GetMap().Values);
        if (list.Count == 0)
        {
            return string.Empty;
        }
        return Util.GetLanguageStr(list[UnityEngine.Random.Range(0, list.Count)].tip_id);
    }
}
