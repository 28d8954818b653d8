// Stand-in for NGUI: UIScrollView, moves the content of a clipping panel. There is no dragging
// here: the code places the view with SetDragAmount, ResetPosition and MoveRelative.
using UnityEngine;

[RequireComponent(typeof(UIPanel))]
public class UIScrollView : MonoBehaviour
{
    public enum Movement { Horizontal, Vertical, Unrestricted, Custom }

    public Movement movement = Movement.Horizontal;
    public Vector2 customMovement = new Vector2(1f, 0f);
    public UIWidget.Pivot contentPivot = UIWidget.Pivot.TopLeft;
    public UIScrollBar horizontalScrollBar;
    public UIScrollBar verticalScrollBar;

    [System.NonSerialized] public Vector3 currentMomentum = Vector3.zero;
    [System.NonSerialized] public bool isDragging = false;

    UIPanel mPanel;
    bool mIgnoreCallbacks;

    public UIPanel panel { get { if (mPanel == null) mPanel = NGUITools.Existing<UIPanel>(gameObject); return mPanel; } }

    /// <summary>The content's bounds in the panel's local space.</summary>
    public Bounds bounds { get { return NGUIMath.CalculateRelativeWidgetBounds(transform, transform); } }

    public bool canMoveHorizontally
    {
        get { return movement == Movement.Horizontal || movement == Movement.Unrestricted || (movement == Movement.Custom && customMovement.x != 0f); }
    }

    public bool canMoveVertically
    {
        get { return movement == Movement.Vertical || movement == Movement.Unrestricted || (movement == Movement.Custom && customMovement.y != 0f); }
    }

    /// <summary>Moves the content by the offset; the clip region stays where it was on screen.</summary>
    public virtual void MoveRelative(Vector3 relative)
    {
        transform.localPosition = transform.localPosition + relative;
        UIPanel p = panel;
        if (p != null)
        {
            Vector2 co = p.clipOffset;
            p.clipOffset = new Vector2(co.x - relative.x, co.y - relative.y);
        }
        UpdateScrollbars();
    }

    /// <summary>Shows the part of the content given by x (0 left, 1 right) and y (0 top, 1 bottom).</summary>
    public virtual void SetDragAmount(float x, float y, bool updateScrollbars)
    {
        UIPanel p = panel;
        if (p == null) return;
        Bounds b = bounds;
        if (b.min.x == b.max.x || b.min.y == b.max.y) return;
        Vector4 clip = p.finalClipRegion;
        float hx = clip.z * 0.5f, hy = clip.w * 0.5f;
        float left = b.min.x + hx, right = b.max.x - hx;
        float bottom = b.min.y + hy, top = b.max.y - hy;
        if (p.clipping == UIDrawCall.Clipping.SoftClip)
        {
            left -= p.clipSoftness.x; right += p.clipSoftness.x;
            bottom -= p.clipSoftness.y; top += p.clipSoftness.y;
        }
        float ox = left + (right - left) * Mathf.Clamp01(x);
        float oy = top + (bottom - top) * Mathf.Clamp01(y);
        if (!updateScrollbars) mIgnoreCallbacks = true;
        Vector3 delta = new Vector3(canMoveHorizontally ? ox - clip.x : 0f, canMoveVertically ? oy - clip.y : 0f, 0f);
        MoveRelative(new Vector3(-delta.x, -delta.y, 0f));
        mIgnoreCallbacks = false;
    }

    /// <summary>Back to the start, as set by contentPivot (top left by default).</summary>
    public void ResetPosition()
    {
        Vector2 pv = NGUIMath.GetPivotOffset(contentPivot);
        SetDragAmount(pv.x, 1f - pv.y, false);
        SetDragAmount(pv.x, 1f - pv.y, true);
    }

    /// <summary>Moves the view back from the scroll bars' values.</summary>
    public void UpdatePosition()
    {
        if (mIgnoreCallbacks || (horizontalScrollBar == null && verticalScrollBar == null)) return;
        float x = horizontalScrollBar != null ? horizontalScrollBar.value : 0f;
        float y = verticalScrollBar != null ? verticalScrollBar.value : 0f;
        SetDragAmount(x, y, false);
    }

    /// <summary>Sets the scroll bars from the view's place in the content.</summary>
    public void UpdateScrollbars()
    {
        if (mIgnoreCallbacks || panel == null || (horizontalScrollBar == null && verticalScrollBar == null)) return;
        Bounds b = bounds;
        Vector4 clip = panel.finalClipRegion;
        mIgnoreCallbacks = true;
        if (horizontalScrollBar != null) setBar(horizontalScrollBar, b.min.x, b.max.x, clip.x - clip.z * 0.5f, clip.x + clip.z * 0.5f, false);
        if (verticalScrollBar != null) setBar(verticalScrollBar, b.min.y, b.max.y, clip.y - clip.w * 0.5f, clip.y + clip.w * 0.5f, true);
        mIgnoreCallbacks = false;
    }

    static void setBar(UIScrollBar bar, float contentMin, float contentMax, float viewMin, float viewMax, bool inverted)
    {
        float content = contentMax - contentMin, view = viewMax - viewMin;
        bar.barSize = content > 0f ? Mathf.Clamp01(view / content) : 1f;
        float range = content - view;
        float v = range > 0.001f ? (viewMin - contentMin) / range : 0f;
        bar.value = inverted ? 1f - v : v;
    }

    /// <summary>Moves the content back so that the view does not show past its edges.</summary>
    public bool RestrictWithinBounds(bool instant)
    {
        UIPanel p = panel;
        if (p == null) return false;
        Bounds b = bounds;
        Vector4 clip = p.finalClipRegion;
        float vMinX = clip.x - clip.z * 0.5f, vMaxX = clip.x + clip.z * 0.5f;
        float vMinY = clip.y - clip.w * 0.5f, vMaxY = clip.y + clip.w * 0.5f;
        float dx = constrain(b.min.x, b.max.x, vMinX, vMaxX, false);
        float dy = constrain(b.min.y, b.max.y, vMinY, vMaxY, true);
        if (!canMoveHorizontally) dx = 0f;
        if (!canMoveVertically) dy = 0f;
        if (Mathf.Abs(dx) < 0.001f && Mathf.Abs(dy) < 0.001f) return false;
        MoveRelative(new Vector3(dx, dy, 0f));
        return true;
    }

    // How far to move the content so that the view lies within it (content smaller than the view
    // keeps its start edge at the view's start edge: left, or top when topFirst).
    static float constrain(float cMin, float cMax, float vMin, float vMax, bool topFirst)
    {
        if (cMax - cMin <= vMax - vMin) return topFirst ? vMax - cMax : vMin - cMin;
        if (cMin > vMin) return vMin - cMin;
        if (cMax < vMax) return vMax - cMax;
        return 0f;
    }

    protected virtual void OnEnable()
    {
        if (horizontalScrollBar != null) EventDelegate.Add(horizontalScrollBar.onChange, UpdatePosition);
        if (verticalScrollBar != null) EventDelegate.Add(verticalScrollBar.onChange, UpdatePosition);
    }

    protected virtual void OnDisable()
    {
        if (horizontalScrollBar != null) EventDelegate.Remove(horizontalScrollBar.onChange, UpdatePosition);
        if (verticalScrollBar != null) EventDelegate.Remove(verticalScrollBar.onChange, UpdatePosition);
    }
}
