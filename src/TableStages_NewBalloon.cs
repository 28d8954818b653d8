/*
 * Describes new balloon stage rows, with per-balloon arrays of icons, rope icons, animation ids,
 * hp values and spawn turns, plus spawn positions and position-change lists, kept in their own
 * table separate from the DataStage_balloon table with the same fields.
 */
using System.Collections.Generic;
using UnityEngine;

//客户端读表
public class DataStage_NewBalloon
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

public class TableStage_NewBalloon : DataTableBase<DataStage_NewBalloon>
{
    public TableStage_NewBalloon()
        : base()
    {
        _data_dummy = new Dictionary<uint, DataStage_NewBalloon>();
    }

    public static TableStage_NewBalloon Instance
    {
        get { return Singleton<TableStage_NewBalloon>.Instance; }
    }

}
