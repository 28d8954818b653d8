// Stand-in for NGUI: UIAnchor, keeps the object at a side or corner of the screen (or of a
// container widget), plus an offset.
using UnityEngine;

public class UIAnchor : MonoBehaviour
{
    public enum Side { BottomLeft, Left, TopLeft, Top, TopRight, Right, BottomRight, Bottom, Center }

    public GameObject container = null;
    public Side side = Side.Center;
    public bool runOnlyOnce = true;
    public Vector2 relativeOffset = Vector2.zero;
    public Vector2 pixelOffset = Vector2.zero;

    protected virtual void Start() { Update(); }

    /// <summary>Places the object; with runOnlyOnce it then switches itself off.</summary>
    protected virtual void Update()
    {
        UIRoot root = NGUITools.FindInParents<UIRoot>(gameObject);
        UIWidget widget = container != null ? NGUITools.Existing<UIWidget>(container) : null;
        float px = root != null ? root.pixelSizeAdjustment : 1f;
        Vector3 point;
        if (widget != null)
        {
            // The container's rectangle in its own space, then to the world.
            Vector4 d = widget.drawingDimensions;
            Vector2 at = sidePoint(d.x, d.y, d.z, d.w);
            Vector3 world = widget.transform.TransformPoint(new Vector3(at.x + relativeOffset.x * (d.z - d.x) + pixelOffset.x * px,
                at.y + relativeOffset.y * (d.w - d.y) + pixelOffset.y * px, 0f));
            point = world;
        }
        else
        {
            // The screen in the root's units: activeHeight high, centred on the root.
            float h = root != null ? root.activeHeight : Screen.height;
            float w = Screen.height > 0 ? h * Screen.width / Screen.height : h;
            Vector2 at = sidePoint(-w * 0.5f, -h * 0.5f, w * 0.5f, h * 0.5f);
            Vector3 local = new Vector3(at.x + relativeOffset.x * w + pixelOffset.x * px, at.y + relativeOffset.y * h + pixelOffset.y * px, 0f);
            point = root != null ? root.transform.TransformPoint(local) : local;
        }
        float z = transform.localPosition.z;
        transform.position = point;
        Vector3 lp = transform.localPosition;
        transform.localPosition = new Vector3(lp.x, lp.y, z);
        if (runOnlyOnce && Application.isPlaying) enabled = false;
    }

    Vector2 sidePoint(float left, float bottom, float right, float top)
    {
        float cx = (left + right) * 0.5f, cy = (bottom + top) * 0.5f;
        switch (side)
        {
            case Side.BottomLeft: return new Vector2(left, bottom);
            case Side.Left: return new Vector2(left, cy);
            case Side.TopLeft: return new Vector2(left, top);
            case Side.Top: return new Vector2(cx, top);
            case Side.TopRight: return new Vector2(right, top);
            case Side.Right: return new Vector2(right, cy);
            case Side.BottomRight: return new Vector2(right, bottom);
            case Side.Bottom: return new Vector2(cx, bottom);
            default: return new Vector2(cx, cy);
        }
    }
}
