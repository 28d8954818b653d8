/*
 * Holds shared name strings in public static fields, so callers read them through the class
 * without an instance, although the class is a MonoBehaviour.
 */
using UnityEngine;
using UnityEngine.Events;

public class Layers : MonoBehaviour
{
    public static string _right = "Right";
    public static string _left = "Left";
    public static string _cannotSee = "CannotSee";
    public static string _leftStone = "LeftStone";
    public static string _rightStone = "RightStone";
    public static string _death = "Death";
    public static string _StageStoneCenter = "StageStoneCenter";
    public static string _ui = "UI";
    public static string _armHang = "ArmHang";
    public static string _newbee = "UI_NewbeeGuide";
}
