// Stand-in for NGUI: UIWidget, a rectangle with colour, depth and pivot drawn by its UIPanel.
using UnityEngine;

public class UIWidget : UIRect
{
    public enum Pivot { TopLeft, Top, TopRight, Left, Center, Right, BottomLeft, Bottom, BottomRight }
    public enum AspectRatioSource { Free, BasedOnWidth, BasedOnHeight }

    /// <summary>Asked whether a touch at this world point hits the widget.</summary>
    public delegate bool HitCheck(Vector3 worldPos);
    public HitCheck hitCheck;

    [SerializeField] protected Color mColor = new Color(1f, 1f, 1f, 1f);
    [SerializeField] protected Pivot mPivot = Pivot.Center;
    [SerializeField] protected int mWidth = 100;
    [SerializeField] protected int mHeight = 100;
    [SerializeField] protected int mDepth = 0;

    public AspectRatioSource keepAspectRatio = AspectRatioSource.Free;
    public float aspectRatio = 1f;
    public bool autoResizeBoxCollider = false;

    [System.NonSerialized] public UIPanel panel;
    [System.NonSerialized] public UIDrawCall drawCall;
    [System.NonSerialized] protected internal bool mChanged = true;

    protected readonly BetterList<Vector3> mVerts = new BetterList<Vector3>();
    protected readonly BetterList<Vector2> mUvs = new BetterList<Vector2>();
    protected readonly BetterList<Color32> mCols = new BetterList<Color32>();

    public Color color
    {
        get { return mColor; }
        set { if (!mColor.Equals(value)) { mColor = value; MarkAsChanged(); } }
    }

    public override float alpha
    {
        get { return mColor.a; }
        set { if (mColor.a != value) { mColor.a = value; MarkAsChanged(); } }
    }

    public override float finalAlpha
    {
        get
        {
            UIRect p = parent;
            return p == null ? mColor.a : mColor.a * p.finalAlpha;
        }
    }

    public int depth
    {
        get { return mDepth; }
        set
        {
            if (mDepth == value) return;
            mDepth = value;
            if (panel != null) panel.SortWidgets();
            MarkAsChanged();
        }
    }

    public Pivot pivot
    {
        get { return mPivot; }
        set { if (mPivot != value) { mPivot = value; MarkAsChanged(); } }
    }

    public Vector2 pivotOffset { get { return NGUIMath.GetPivotOffset(mPivot); } }

    public virtual int width
    {
        get { return mWidth; }
        set { SetDimensions(value, keepAspectRatio == AspectRatioSource.BasedOnWidth ? Mathf.RoundToInt(value / aspectRatio) : mHeight); }
    }

    public virtual int height
    {
        get { return mHeight; }
        set { SetDimensions(keepAspectRatio == AspectRatioSource.BasedOnHeight ? Mathf.RoundToInt(value * aspectRatio) : mWidth, value); }
    }

    public void SetDimensions(int w, int h)
    {
        w = Mathf.Max(w, 2);
        h = Mathf.Max(h, 2);
        if (mWidth == w && mHeight == h) return;
        mWidth = w;
        mHeight = h;
        if (keepAspectRatio == AspectRatioSource.Free && h > 0) aspectRatio = (float)w / h;
        MarkAsChanged();
        if (autoResizeBoxCollider) ResizeCollider();
    }

    /// <summary>Left, bottom, right and top edges of the widget in its local space.</summary>
    public virtual Vector4 drawingDimensions
    {
        get
        {
            Vector2 offset = pivotOffset;
            float x0 = -offset.x * mWidth;
            float y0 = -offset.y * mHeight;
            return new Vector4(x0, y0, x0 + mWidth, y0 + mHeight);
        }
    }

    /// <summary>The four corners in local space: bottom-left, top-left, top-right, bottom-right.</summary>
    public virtual Vector3[] localCorners
    {
        get
        {
            Vector4 d = drawingDimensions;
            return new Vector3[] { new Vector3(d.x, d.y), new Vector3(d.x, d.w), new Vector3(d.z, d.w), new Vector3(d.z, d.y) };
        }
    }

    public virtual Vector3[] worldCorners
    {
        get
        {
            Vector3[] c = localCorners;
            for (int i = 0; i < 4; ++i) c[i] = transform.TransformPoint(c[i]);
            return c;
        }
    }

    public override Vector4 worldSides
    {
        get
        {
            Vector3[] c = worldCorners;
            return new Vector4(c[0].x, c[0].y, c[2].x, c[2].y);
        }
    }

    /// <summary>Moves and sizes the widget so that its anchored edges meet their targets.</summary>
    protected override void OnAnchor()
    {
        Transform p = transform.parent;
        Vector4 d = drawingDimensions;
        Vector3 lp = transform.localPosition;
        float left = lp.x + d.x, bottom = lp.y + d.y, right = lp.x + d.z, top = lp.y + d.w;
        if (leftAnchor.target) left = toParent(p, anchorEdge(leftAnchor, true), true);
        if (rightAnchor.target) right = toParent(p, anchorEdge(rightAnchor, true), true);
        if (bottomAnchor.target) bottom = toParent(p, anchorEdge(bottomAnchor, false), false);
        if (topAnchor.target) top = toParent(p, anchorEdge(topAnchor, false), false);
        int w = Mathf.RoundToInt(right - left), h = Mathf.RoundToInt(top - bottom);
        Vector2 po = pivotOffset;
        transform.localPosition = new Vector3(left + po.x * (right - left), bottom + po.y * (top - bottom), lp.z);
        SetDimensions(w, h);
    }

    static float toParent(Transform p, float world, bool horizontal)
    {
        if (p == null) return world;
        Vector3 origin = p.position;
        Vector3 local = p.InverseTransformPoint(horizontal ? new Vector3(world, origin.y, origin.z) : new Vector3(origin.x, world, origin.z));
        return horizontal ? local.x : local.y;
    }

    /// <summary>
    /// Setting material, mainTexture or shader on a plain widget does nothing in this stub, while
    /// NGUI's base widget throws NotImplementedException from these setters.
    /// </summary>
    public virtual Material material { get { return null; } set { } }
    public virtual Texture mainTexture { get { Material mat = material; return mat != null ? mat.mainTexture : null; } set { } }
    public virtual Shader shader { get { Material mat = material; return mat != null ? mat.shader : null; } set { } }

    public override void MarkAsChanged()
    {
        // This stub sets the flag even on an inactive widget, while NGUI marks a widget changed
        // only when it is active.
        mChanged = true;
    }

    public virtual void MakePixelPerfect()
    {
        // Only the position is rounded here. NGUI's widget also resets the local scale to the sign
        // of its x and y, with a z of 1.
        Vector3 pos = transform.localPosition;
        transform.localPosition = new Vector3(Mathf.Round(pos.x), Mathf.Round(pos.y), Mathf.Round(pos.z));
    }

    /// <summary>Fits the BoxCollider (or BoxCollider2D) on this object to the widget's rectangle.</summary>
    public void ResizeCollider()
    {
        Vector4 d = drawingDimensions;
        Vector3 center = new Vector3((d.x + d.z) * 0.5f, (d.y + d.w) * 0.5f);
        Vector3 size = new Vector3(d.z - d.x, d.w - d.y);
        BoxCollider box = NGUITools.Existing<BoxCollider>(gameObject);
        if (box != null)
        {
            box.center = center;
            box.size = new Vector3(size.x, size.y, box.size.z);
            return;
        }
        BoxCollider2D box2 = NGUITools.Existing<BoxCollider2D>(gameObject);
        if (box2 != null)
        {
            box2.offset = center;
            box2.size = size;
        }
    }

    /// <summary>Whether this widget takes a draw call of its own (an effect drawn between widgets).</summary>
    public virtual bool OccupyDC() { return false; }

    /// <summary>Called by the panel once this widget's own draw call is known.</summary>
    public virtual void FillOccupiedDC() { }

    /// <summary>Writes the widget's geometry: vertices, texture coordinates and colours.</summary>
    public virtual void OnFill(BetterList<Vector3> verts, BetterList<Vector2> uvs, BetterList<Color32> cols) { }

    /// <summary>Rebuilds the geometry if it changed; the panel calls this every frame.</summary>
    public virtual bool UpdateGeometry()
    {
        if (!mChanged) return false;
        mChanged = false;
        mVerts.Clear(); mUvs.Clear(); mCols.Clear();
        if (material != null && finalAlpha > 0.001f) OnFill(mVerts, mUvs, mCols);
        return true;
    }

    protected virtual void Awake() { }

    protected override void OnEnable()
    {
        mChanged = true;
        CreatePanel();
        base.OnEnable();
    }

    protected override void OnDisable()
    {
        if (panel != null) panel.RemoveWidget(this);
        panel = null;
    }

    protected virtual void OnDestroy() { OnDisable(); }

    /// <summary>Finds the panel above this widget and joins it.</summary>
    public UIPanel CreatePanel()
    {
        // With no UIPanel above it, the widget stays without a panel in this stub, while NGUI
        // finds or creates a panel for it through UIPanel.Find.
        UIPanel p = NGUITools.FindInParents<UIPanel>(gameObject);
        if (p != panel)
        {
            if (panel != null) panel.RemoveWidget(this);
            panel = p;
            if (panel != null) panel.AddWidget(this);
        }
        return panel;
    }
}
