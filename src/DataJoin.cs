/*
 * Holds invite-activity rows keyed by uint id in a dictionary table, reached through the TableJoin
 * singleton; the constructor only creates the empty dictionary.
 */
using System.Collections.Generic;
using UnityEngine;
/// <summary>
/// 邀请活动配置表
/// </summary>
public class DataJoin
{
    //主键ID:1-2
    public uint id;
    //图标
    public string icon;
    //描述文本:1-3
    public int des_id;
    //按钮文本:1-4
    public int bt_id;
    //跳转链接:1-5
    public string link;
}

public class TableJoin : DataTableBase<DataJoin>
{
    public TableJoin()
    {
        _data_dummy = new Dictionary<uint, DataJoin>();
    }

    public static TableJoin Instance
    {
        get
        {
            return Singleton<TableJoin>.Instance;
        }
    }
}
