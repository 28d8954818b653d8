// Stand-in for NGUI: UIRect, the base of widgets and panels (alpha, cached transform, parent rect)
// and its anchors: each edge may follow a point between two sides of a target, plus pixels.
using UnityEngine;

public abstract class UIRect : MonoBehaviour
{
    public enum AnchorUpdate { OnEnable, OnUpdate, OnStart }

    /// <summary>One edge's anchor: relative 0..1 between the target's two sides, plus absolute pixels.</summary>
    [System.Serializable]
    public class AnchorPoint
    {
        public Transform target;
        public float relative = 0f;
        public int absolute = 0;
        [System.NonSerialized] public UIRect rect;
        [System.NonSerialized] public Camera targetCam;

        public AnchorPoint() { }
        public AnchorPoint(float relative) { this.relative = relative; }

        public void Set(float relative, float absolute)
        {
            this.relative = relative;
            this.absolute = Mathf.FloorToInt(absolute + 0.5f);
        }

        public void Set(Transform target, float relative, float absolute)
        {
            this.target = target;
            Set(relative, absolute);
        }

        /// <summary>The target's left, bottom, right and top in world space (a point when it has no sides).</summary>
        public Vector4 GetSides(UIRect self)
        {
            if (rect != null && rect.transform == target) return rect.worldSides;
            if (targetCam != null)
            {
                UIRoot root = NGUITools.FindInParents<UIRoot>(self.gameObject);
                float h = root != null ? root.activeHeight : Screen.height;
                float w = Screen.height > 0 ? h * Screen.width / Screen.height : h;
                Transform space = root != null ? root.transform : target;
                Vector3 c = space.InverseTransformPoint(target.position);
                Vector3 bl = space.TransformPoint(new Vector3(c.x - w * 0.5f, c.y - h * 0.5f, c.z));
                Vector3 tr = space.TransformPoint(new Vector3(c.x + w * 0.5f, c.y + h * 0.5f, c.z));
                return new Vector4(bl.x, bl.y, tr.x, tr.y);
            }
            Vector3 p = target.position;
            return new Vector4(p.x, p.y, p.x, p.y);
        }
    }

    public AnchorPoint leftAnchor = new AnchorPoint();
    public AnchorPoint rightAnchor = new AnchorPoint(1f);
    public AnchorPoint bottomAnchor = new AnchorPoint();
    public AnchorPoint topAnchor = new AnchorPoint(1f);
    public AnchorUpdate updateAnchors = AnchorUpdate.OnUpdate;

    bool mAnchorsCached;

    public abstract float alpha { get; set; }
    public abstract void MarkAsChanged();

    /// <summary>The nearest UIRect above this one.</summary>
    public UIRect parent
    {
        get
        {
            Transform p = transform.parent;
            return p == null ? null : NGUITools.FindInParents<UIRect>(p.gameObject);
        }
    }

    public UIRoot root { get { return NGUITools.FindInParents<UIRoot>(gameObject); } }

    /// <summary>Alpha multiplied by the alpha of every rect above.</summary>
    public virtual float finalAlpha
    {
        get
        {
            UIRect p = parent;
            return p == null ? alpha : alpha * p.finalAlpha;
        }
    }

    /// <summary>Left, bottom, right and top of this rectangle in world space.</summary>
    public abstract Vector4 worldSides { get; }

    public bool isAnchored
    {
        get { return leftAnchor.target || rightAnchor.target || bottomAnchor.target || topAnchor.target; }
    }

    /// <summary>Finds the anchor targets' rectangles and cameras again.</summary>
    public void ResetAnchors()
    {
        mAnchorsCached = true;
        foreach (AnchorPoint a in new AnchorPoint[] { leftAnchor, rightAnchor, bottomAnchor, topAnchor })
        {
            a.rect = a.target != null ? NGUITools.Existing<UIRect>(a.target.gameObject) : null;
            a.targetCam = a.target != null ? NGUITools.Existing<Camera>(a.target.gameObject) : null;
        }
    }

    /// <summary>Moves the anchored edges to their targets now.</summary>
    public void UpdateAnchors()
    {
        if (!isAnchored) return;
        if (!mAnchorsCached) ResetAnchors();
        OnAnchor();
    }

    /// <summary>Applies the anchors (widgets move and resize; panels keep their place).</summary>
    protected virtual void OnAnchor() { }

    // The edge's position in world space along x (left/right) or y (bottom/top).
    protected float anchorEdge(AnchorPoint a, bool horizontal)
    {
        Vector4 s = a.GetSides(this);
        float lo = horizontal ? s.x : s.y, hi = horizontal ? s.z : s.w;
        Vector3 unit = transform.parent != null ? transform.parent.lossyScale : Vector3.one;
        return lo + (hi - lo) * a.relative + a.absolute * (horizontal ? unit.x : unit.y);
    }

    protected virtual void OnEnable()
    {
        if (updateAnchors == AnchorUpdate.OnEnable) UpdateAnchors();
    }

    protected virtual void OnDisable() { }

    protected virtual void Start()
    {
        if (isAnchored) UpdateAnchors();
    }

    protected virtual void OnUpdate() { }

    protected virtual void Update()
    {
        if (updateAnchors == AnchorUpdate.OnUpdate && isAnchored) UpdateAnchors();
        OnUpdate();
    }
}
