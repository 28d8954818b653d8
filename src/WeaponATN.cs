/*
 * Holds one attack value per kind of target, all zero by default; Serializable lets Unity store it
 * in serialized fields.
 */
using UnityEngine;
using System;
[Serializable]
public class WeaponATN
{
    public float attackStringATN = 0;
    public float attackBoardATN = 0;
    public float attackKnotATN = 0;
    public float attackAnimalATN = 0;
    public float attackBalloomATN = 0;
    public float attackStoneATN = 0;
}
