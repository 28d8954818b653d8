// Stand-in for NGUI: TweenColor, changes the widget's colour from one to another.
using UnityEngine;

public class TweenColor : UITweener
{
    public Color from = new Color(1f, 1f, 1f, 1f);
    public Color to = new Color(1f, 1f, 1f, 1f);

    UIWidget mWidget;

    UIWidget widget
    {
        get
        {
            if (mWidget == null) mWidget = NGUITools.ExistingInChildren<UIWidget>(gameObject);
            return mWidget;
        }
    }

    public Color value
    {
        get { return widget != null ? widget.color : new Color(1f, 1f, 1f, 1f); }
        set { if (widget != null) widget.color = value; }
    }

    public override void OnUpdate(float factor, bool isFinished)
    {
        // NGUI uses Color.Lerp, which clamps factor to 0..1; this blend extrapolates past it.
        value = new Color(from.r + (to.r - from.r) * factor, from.g + (to.g - from.g) * factor,
            from.b + (to.b - from.b) * factor, from.a + (to.a - from.a) * factor);
    }

    public override void SetStartToCurrentValue() { from = value; }
    public override void SetEndToCurrentValue() { to = value; }
}
