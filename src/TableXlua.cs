/*
 * Singleton table of Lua code rows; after the base load, Init runs every row's code in a new xLua
 * environment with the PlayerData wrapper registered.
 */
using System.Collections.Generic;
using UnityEngine;
using XLua;

// xlua表.xlsx 
public class TableXlua : DataTableBase<DataXluaNode>
{
    public TableXlua()
    {
        _data_dummy = new Dictionary<uint, DataXluaNode>();
    }

    public static TableXlua Instance
    {
        get { return Singleton<TableXlua>.Instance; }
    }

    public override void Init(string file, bool bForceRefresh = false)
    {
        base.Init(file, bForceRefresh);

        //预先执行
        LuaEnv env = new LuaEnv();
        // Registered before the DoString loop so every chunk can use the wrapped PlayerData.
        XLua.CSObjectWrap.PlayerDataWrap.__Register(env.L);
        foreach (var dataXlua in _data_dummy.Values)
        {
            env.DoString(dataXlua.code);
        }
    }
}
