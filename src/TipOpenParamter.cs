using UnityEngine;
using System;

/// <summary>
/// What the tip (message box) panel shows and calls back.
/// </summary>
public class TipOpenParamter : UIPanelOpenParamter
{
    public TipType Type;
    public string strContent;
    public string okayLabel;
    public string noLabel;
    public int fontSize;
    public bool removeCancelColor;
    public EventDelegate.Callback cOkayCallBack;
    public EventDelegate.Callback cCancelCallBack;
    public EventDelegate.Callback cCloseTipCallBack;
    public Action<string> cSubmitCallBack;
}
