/*
 * Holds per-stage tree rows keyed by uint: a right_formation string, hp coefficients for stage and
 * player, propList and mode int arrays and a buff string, with no lookup helpers.
 */
using System.Collections.Generic;
using UnityEngine;

public class DataStage_tree
{
    public uint id;
    public string right_formation;
    public float stage_hp_coe;
    public float player_hp_coe;
    public int[] propList;
    public string buffStr;
    public int[] mode;
}

public class TableStage_tree : DataTableBase<DataStage_tree>
{
    public TableStage_tree()
        : base()
    {
        _data_dummy = new Dictionary<uint, DataStage_tree>();
    }

    // thread safe singleton
    public static TableStage_tree Instance
    {
        get { return Singleton<TableStage_tree>.Instance; }
    }
}
