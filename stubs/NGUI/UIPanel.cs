// Stand-in for NGUI: UIPanel, which collects the widgets under it, sorts them by depth and clips them.
using System.Collections.Generic;
using UnityEngine;

public class UIPanel : UIRect
{
    public List<UIWidget> widgets = new List<UIWidget>();

    [SerializeField] float mAlpha = 1f;
    [SerializeField] int mDepth = 0;
    [SerializeField] int mSortingOrder = 0;
    [SerializeField] UIDrawCall.Clipping mClipping = UIDrawCall.Clipping.None;
    [SerializeField] Vector4 mClipRange = new Vector4(0f, 0f, 300f, 200f);
    [SerializeField] Vector2 mClipSoftness = new Vector2(4f, 4f);
    [SerializeField] Vector2 mClipOffset = Vector2.zero;

    public override float alpha
    {
        get { return mAlpha; }
        set
        {
            float v = Mathf.Clamp01(value);
            if (mAlpha == v) return;
            mAlpha = v;
            MarkAsChanged();
        }
    }

    public int depth
    {
        get { return mDepth; }
        set
        {
            if (mDepth == value) return;
            mDepth = value;
            MarkAsChanged();
        }
    }

    public int sortingOrder
    {
        get { return mSortingOrder; }
        set { if (mSortingOrder != value) { mSortingOrder = value; MarkAsChanged(); } }
    }

    public UIDrawCall.Clipping clipping
    {
        get { return mClipping; }
        set { if (mClipping != value) { mClipping = value; MarkAsChanged(); } }
    }

    public Vector2 clipOffset
    {
        get { return mClipOffset; }
        set { mClipOffset = value; }
    }

    public Vector2 clipSoftness
    {
        get { return mClipSoftness; }
        set { mClipSoftness = value; MarkAsChanged(); }
    }

    /// <summary>The region the panel shows, offset included: centre x, centre y, width, height.</summary>
    public Vector4 finalClipRegion
    {
        get
        {
            Vector2 size = GetViewSize();
            if (mClipping != UIDrawCall.Clipping.None) return new Vector4(mClipRange.x + mClipOffset.x, mClipRange.y + mClipOffset.y, size.x, size.y);
            return new Vector4(mClipOffset.x, mClipOffset.y, size.x, size.y);
        }
    }

    public override Vector4 worldSides
    {
        get
        {
            Vector4 r = finalClipRegion;
            Vector3 bl = transform.TransformPoint(new Vector3(r.x - r.z * 0.5f, r.y - r.w * 0.5f));
            Vector3 tr = transform.TransformPoint(new Vector3(r.x + r.z * 0.5f, r.y + r.w * 0.5f));
            return new Vector4(bl.x, bl.y, tr.x, tr.y);
        }
    }

    /// <summary>The size of the shown region: the clip rectangle, or the screen in UI units.</summary>
    public Vector2 GetViewSize()
    {
        if (mClipping != UIDrawCall.Clipping.None) return new Vector2(mClipRange.z, mClipRange.w);
        UIRoot rt = root;
        float h = rt != null ? rt.activeHeight : Screen.height;
        return new Vector2(h * Screen.width / Mathf.Max(1, Screen.height), h);
    }

    public override void MarkAsChanged()
    {
        foreach (UIWidget w in widgets) w.mChanged = true;
    }

    public void AddWidget(UIWidget w)
    {
        if (w == null || widgets.Contains(w)) return;
        widgets.Add(w);
        SortWidgets();
    }

    public void RemoveWidget(UIWidget w)
    {
        widgets.Remove(w);
    }

    public void SortWidgets()
    {
        // Stable sort by depth: equal depths keep the order they joined in.
        List<UIWidget> sorted = new List<UIWidget>(widgets);
        // NGUI's widget comparison breaks ties between equal depths by material, which keeps
        // widgets that share a material together. Here only depth counts.
        widgets.Clear();
        foreach (UIWidget w in sorted)
        {
            int i = widgets.Count;
            while (i > 0 && widgets[i - 1].depth > w.depth) --i;
            widgets.Insert(i, w);
        }
    }

    /// <summary>Whether a point (world space) lies inside the shown region.</summary>
    public bool IsVisible(Vector3 worldPos)
    {
        if (mClipping == UIDrawCall.Clipping.None || mClipping == UIDrawCall.Clipping.ConstrainButDontClip) return true;
        Vector3 p = transform.InverseTransformPoint(worldPos);
        Vector4 r = finalClipRegion;
        return Mathf.Abs(p.x - r.x) <= r.z * 0.5f && Mathf.Abs(p.y - r.y) <= r.w * 0.5f;
    }

    /// <summary>Whether any part of the widget lies inside the shown region.</summary>
    public bool IsVisible(UIWidget w)
    {
        if (mAlpha < 0.001f) return false;
        if (mClipping == UIDrawCall.Clipping.None || mClipping == UIDrawCall.Clipping.ConstrainButDontClip) return true;
        Vector3[] c = w.worldCorners;
        Vector4 r = finalClipRegion;
        Vector3 a = transform.InverseTransformPoint(c[0]);
        Vector3 b = transform.InverseTransformPoint(c[2]);
        float minX = Mathf.Min(a.x, b.x), maxX = Mathf.Max(a.x, b.x), minY = Mathf.Min(a.y, b.y), maxY = Mathf.Max(a.y, b.y);
        return maxX >= r.x - r.z * 0.5f && minX <= r.x + r.z * 0.5f && maxY >= r.y - r.w * 0.5f && minY <= r.y + r.w * 0.5f;
    }

    /// <summary>Re-finds the widgets under this panel and rebuilds their geometry.</summary>
    public void Refresh()
    {
        foreach (UIWidget w in GetComponentsInChildren<UIWidget>()) w.CreatePanel();
        MarkAsChanged();
        LateUpdate();
    }

    protected override void OnEnable()
    {
        foreach (UIWidget w in GetComponentsInChildren<UIWidget>()) w.CreatePanel();
        base.OnEnable();
    }

    protected override void OnDisable()
    {
        foreach (UIWidget w in widgets.ToArray()) w.panel = null;
        widgets.Clear();
    }

    /// <summary>Rebuilds the changed widgets' geometry.</summary>
    void LateUpdate()
    {
        // Only the widgets' geometry is updated here. NGUI's panel also fills and creates its
        // UIDrawCall meshes at this point, which this stub never does.
        foreach (UIWidget w in widgets.ToArray())
            if (w != null && w.enabled && w.gameObject.activeInHierarchy) w.UpdateGeometry();
    }
}
