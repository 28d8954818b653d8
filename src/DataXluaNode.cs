/*
 * Holds one Lua code string per row; TableXlua runs each one after loading.
 */
using UnityEngine;

// xlua表.xlsx 
public class DataXluaNode
{
    public uint id;
    public string code;
}
