/*
 * Describes stone stage rows: a root position, rope and animation ids with initial and current hp,
 * a speed array, and per-group stone spawn positions with matching initial and current hp arrays,
 * stored in a table exposed through a static Instance property.
 */
using System.Collections.Generic;
using UnityEngine;

//客户端读表
public class DataStage_stone
{
    public uint id;
    public Vector3 root_pos;
    // 麻袋
    public int rope_id;
    public float rope_initHp;
    public float rope_currentHp;
    public int ani_id;
    public float ani_initHp;
    public float ani_currentHp;
    public float[] speed;
    public List<List<Vector2>> stone_spawn_pos;
    public List<float[]> stone_initHp;
    public List<float[]> stone_currentHp;
}

public class TableStage_stone : DataTableBase<DataStage_stone>
{
    public TableStage_stone()
        : base()
    {
        _data_dummy = new Dictionary<uint, DataStage_stone>();
    }

    public static TableStage_stone Instance
    {
        get { return Singleton<TableStage_stone>.Instance; }
    }

}
