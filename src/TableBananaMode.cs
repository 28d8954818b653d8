using System.Collections.Generic;

public class TableBananaMode : DataTableBase<DataBananaMode>
{
    public TableBananaMode()
    {
        _data_dummy = new Dictionary<uint, DataBananaMode>();
    }

    public static TableBananaMode Instance
    {
        get { return Singleton<TableBananaMode>.Instance; }
    }

    /// <summary>
    /// The name of a mode picked at random, for the spinning cards; empty when the table has none.
    /// </summary>
    public string GetRandomType()
    {
        List<DataBananaMode> list = new List<DataBananaMode>(GetMap().Values);
        if (list.Count == 0)
        {
            return string.Empty;
        }
        return Util.GetLanguageStr(list[UnityEngine.Random.Range(0, list.Count)].name_id);
    }
}
