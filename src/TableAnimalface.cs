/*
 * Declares the row layout of the animal face table and a table class that keeps these rows in a
 * uint-keyed dictionary, exposed through a static Instance property. Each row carries a center
 * offset, eye and hand positions, an eye scale and many two-dimensional string arrays for the
 * head, face, eye background, body, hand and extra hurt or glasses images in several states, plus
 * a can_be_angry flag. The table adds no lookup helpers; callers use the DataTableBase members.
 */
using System.Collections.Generic;
using UnityEngine;

public class DataAnimalFace
{
    public uint id;
    public Vector2 center_offset;
    public string[] eye_icon;
    public Vector3[]  eye_originPos;
    public Vector2 eye_scale;
    public Vector3[] hand_originPos;
    public string[,] hurt_total;
    public string[,] hurt_total_glass;
    public string[,] head_normal;
    public string[,] head_laugth;
    public string[,] head_hurt;
    public string[,] body;
    public string[,] left_hand;
    public string[,] right_hand;
    public string[,] eye_bg_normal;
    public string[,] eye_bg_laugth;
    public string[,] eye_bg_scared;
    public string[,] face_normal;
    public string[,] face_laugth;
    public string[,] face_hurt;
    public string[,] addition_hurt_mouth;
    public string[,] addition_hurt_bump;
    public string[,] addition_hurt_bundage;
    public string[,] addition_tear;
    public string[,] addition_glass_normal;
    public string[,] addition_glass_hurt_1;
    public string[,] addition_glass_hurt_2;
    public string[,] addition_glass_hurt_3;
    public string[,] hang_leg_info;
    public bool can_be_angry;
}

public class TableAnimalFace : DataTableBase<DataAnimalFace>
{
    public TableAnimalFace()
        : base()
    {
        _data_dummy = new Dictionary<uint, DataAnimalFace>();
    }

    // thread safe singleton
    public static TableAnimalFace Instance
    {
        get { return Singleton<TableAnimalFace>.Instance; }
    }
}
