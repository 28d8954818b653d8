using System;
using UnityEngine;

/// <summary>
/// Identifies a placed piece by kind, type and board position.
/// </summary>
[Serializable]
public class TreeInfo
{
    public BeReplacedType beReplacedType; //哪种棋子 Animal  Board
    public int typeID; //棋子的ID
    public int posID; //位置的ID
    public string keyID;
}
