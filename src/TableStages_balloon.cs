/*
 * Describes balloon stage rows: a lose count, parallel per-balloon arrays of icons, rope icons,
 * animation ids, hp values and spawn turns, plus spawn positions and lists of position changes,
 * kept in a table exposed through a static Instance property.
 */
using System.Collections.Generic;
using UnityEngine;

//客户端读表
public class DataStage_balloon
{
    public uint id;
    public int lose_count;
    public string[] icon;
    public string[] ropeIcon;
    public int[] aniID;
    public float[] hp;
    public float[] aniHp;
    public int[] spawn_turns;
    public List<Vector2> spawm_pos;
    public List<List<Vector2>> pos_change;
}

public class TableStage_balloon : DataTableBase<DataStage_balloon>
{
    public TableStage_balloon()
        : base()
    {
        _data_dummy = new Dictionary<uint, DataStage_balloon>();
    }

    public static TableStage_balloon Instance
    {
        get { return Singleton<TableStage_balloon>.Instance; }
    }

}
