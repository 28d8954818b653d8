using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// One step of the newbee guide: its kind (stepType[0] is a NewbeeGuidanceType), the button it
/// points at, the cut-out and finger anchors (in UI pixels) and the talk bubble.
/// </summary>
public class NewBeeRecord
{
    public uint stepIndex;
    public int[] stepType = new int[0];
    public string buttonPath = string.Empty;
    public Dictionary<string, string> triggers = new Dictionary<string, string>();
    public Vector2 _leftAnchor;
    public Vector2 _rightAnchor;
    public Vector2 _bottomAnchor;
    public Vector2 _topAnchor;
    public Vector2 _fingerleftAnchor;
    public Vector2 _fingerTopAnchor;
    public Vector2 _talkLeftAnchor;
    public Vector2 _talkTopAnchor;
    public int _talkStyle;
    public string talkContent = string.Empty;
    public int talkContentID;
    public int bPauseGame;
    public int bShowBlackMask;
    public int nextSmallIndex;
}
