// Stand-in for NGUI: TweenAlpha, fades the UI rectangle (widget or panel) of the object.
using UnityEngine;

public class TweenAlpha : UITweener
{
    public float from = 1f;
    public float to = 1f;

    UIRect mRect;

    UIRect rect
    {
        get
        {
            if (mRect == null) mRect = NGUITools.ExistingInChildren<UIRect>(gameObject);
            return mRect;
        }
    }

    public float value
    {
        get { return rect != null ? rect.alpha : 1f; }
        set { if (rect != null) rect.alpha = value; }
    }

    /// <summary>
    /// This stub blends without clamping, so a factor outside 0..1 carries alpha past from or to;
    /// NGUI uses Mathf.Lerp, which clamps.
    /// </summary>
    public override void OnUpdate(float factor, bool isFinished) { value = from + (to - from) * factor; }

    public override void SetStartToCurrentValue() { from = value; }
    public override void SetEndToCurrentValue() { to = value; }
}
