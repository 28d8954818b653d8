using System.Collections.Generic;
using UnityEngine;

// 骨牌形状表: the collider outline and hinge anchor of a board model.
public class DataBoardShape
{
    public uint id;
    public List<Vector2> points;
    public Vector2 anchor_point;
}
