/*
 * Singleton name table that joins three parts into a random name, each part drawn from rows whose
 * matching tag passes a filter. With isDefault only tag 1 qualifies, otherwise any positive tag
 * does. Names over 10 characters are redrawn, and the result is kept in _lastRandomName.
 */
using System.Collections.Generic;
using UnityEngine;

// 新名字表.xlsx 
public class TableRandomName : DataTableBase<DataRandomName>
{
    public TableRandomName()
    {
        _data_dummy = new Dictionary<uint, DataRandomName>();
    }

    public static TableRandomName Instance
    {
        get { return Singleton<TableRandomName>.Instance; }
    }

    /// <summary>
    /// Last name returned; "-1" until the first call.
    /// </summary>
    public string _lastRandomName = "-1";

    public string GetRandomName(bool isDefault)
    {
        string ret = string.Empty;

        List<DataRandomName> dataList = new List<DataRandomName>(_data_dummy.Values);
        List<DataRandomName> dataList1 = new List<DataRandomName>();
        List<DataRandomName> dataList2 = new List<DataRandomName>();
        List<DataRandomName> dataList3 = new List<DataRandomName>();

        // Parts filter independently: a row tagged (1, 2, 0) feeds only part 1 in default mode,
        // and parts 1 and 2 otherwise.
        for (int i = 0; i < dataList.Count; i++)
        {
            if (isDefault && dataList[i].name_1_tag == 1)
                dataList1.Add(dataList[i]);
            else if (!isDefault && dataList[i].name_1_tag > 0)
                dataList1.Add(dataList[i]);
        }
        for (int i = 0; i < dataList.Count; i++)
        {
            if (isDefault && dataList[i].name_2_tag == 1)
                dataList2.Add(dataList[i]);
            else if (!isDefault && dataList[i].name_2_tag > 0)
                dataList2.Add(dataList[i]);
        }
        for (int i = 0; i < dataList.Count; i++)
        {
            if (isDefault && dataList[i].name_3_tag == 1)
                dataList3.Add(dataList[i]);
            else if (!isDefault && dataList[i].name_3_tag > 0)
                dataList3.Add(dataList[i]);
        }

        // Indexing an empty list throws, so each part needs at least one qualifying row.
        ret = dataList1[Util.RandomRange(dataList1.Count)].name_1 +
              dataList2[Util.RandomRange(dataList2.Count)].name_2 +
              dataList3[Util.RandomRange(dataList3.Count)].name_3;

        // Parts of 4, 4 and 3 characters make 11, so a whole new name is drawn.
        if (ret.Length > 10)
        {
            ret = GetRandomName(isDefault);
        }

        _lastRandomName = ret;
        return ret;
    }
}
