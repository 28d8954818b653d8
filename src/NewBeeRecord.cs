using System.Collections.Generic;
using UnityEngine;

// 新手引导表: one step of the tutorial overlay. stepType[0] is a NewbeeGuidanceType; each anchor is
// (relative, absolute).
public class NewBeeRecord
{
    public uint stepIndex;
    public int[] stepType;
    public string buttonPath;
    public Dictionary<string, string> triggers;
    public Vector2 _leftAnchor;
    public Vector2 _rightAnchor;
    public Vector2 _bottomAnchor;
    public Vector2 _topAnchor;
    public Vector2 _fingerleftAnchor;
    public Vector2 _fingerTopAnchor;
    public Vector2 _talkLeftAnchor;
    public Vector2 _talkTopAnchor;
    public int _talkStyle;
    public string talkContent;
    public int talkContentID;
    public int bPauseGame;
    public int bShowBlackMask;
    public int nextSmallIndex;
}
