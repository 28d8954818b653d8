// Stand-in for NGUI: UIGrid, lays its active children out in rows or columns of fixed-size cells.
using System.Collections.Generic;
using UnityEngine;

public class UIGrid : MonoBehaviour
{
    public enum Arrangement { Horizontal, Vertical, CellSnap }
    public enum Sorting { None, Alphabetic, Horizontal, Vertical, Custom }

    public delegate void OnReposition();

    public Arrangement arrangement = Arrangement.Horizontal;
    public Sorting sorting = Sorting.None;
    public UIWidget.Pivot pivot = UIWidget.Pivot.TopLeft;
    public int maxPerLine = 0;
    public float cellWidth = 200f;
    public float cellHeight = 200f;
    public bool hideInactive = true;
    public bool keepWithinPanel = false;
    public OnReposition onReposition;
    public System.Comparison<Transform> onCustomSort;

    bool mReposition = false;

    /// <summary>Set to lay the children out in this frame's Update.</summary>
    public bool repositionNow { set { if (value) { mReposition = true; enabled = true; } } }

    /// <summary>The children to lay out, in layout order.</summary>
    public List<Transform> GetChildList()
    {
        List<Transform> list = new List<Transform>();
        Transform t = transform;
        for (int i = 0; i < t.childCount; ++i)
        {
            Transform c = t.GetChild(i);
            if (!hideInactive || c.gameObject.activeSelf) list.Add(c);
        }
        if (sorting == Sorting.Alphabetic) sortStable(list, (a, b) => string.CompareOrdinal(a.name, b.name));
        else if (sorting == Sorting.Horizontal) sortStable(list, (a, b) => a.localPosition.x.CompareTo(b.localPosition.x));
        else if (sorting == Sorting.Vertical) sortStable(list, (a, b) => b.localPosition.y.CompareTo(a.localPosition.y));
        else if (sorting == Sorting.Custom && onCustomSort != null) sortStable(list, onCustomSort);
        return list;
    }

    /// <summary>
    /// This is an insertion sort, so children that compare equal keep their child order. NGUI sorts
    /// with List.Sort, which does not keep that order.
    /// </summary>
    static void sortStable(List<Transform> list, System.Comparison<Transform> cmp)
    {
        for (int i = 1; i < list.Count; ++i)
        {
            Transform item = list[i];
            int j = i - 1;
            while (j >= 0 && cmp(list[j], item) > 0) { list[j + 1] = list[j]; --j; }
            list[j + 1] = item;
        }
    }

    public Transform GetChild(int index)
    {
        List<Transform> list = GetChildList();
        return index < list.Count ? list[index] : null;
    }

    protected virtual void Start() { Reposition(); }

    protected virtual void Update()
    {
        if (mReposition) Reposition();
    }

    /// <summary>Places each child in the next cell, starting a new line after maxPerLine, then
    /// shifts the whole block so that its pivot lies at the grid's origin.</summary>
    public virtual void Reposition()
    {
        mReposition = false;
        List<Transform> list = GetChildList();
        int x = 0, y = 0, maxX = 0, maxY = 0;
        List<Vector2> cells = new List<Vector2>();
        foreach (Transform t in list)
        {
            cells.Add(new Vector2(x, y));
            maxX = Mathf.Max(maxX, x);
            maxY = Mathf.Max(maxY, y);
            if (++x >= maxPerLine && maxPerLine > 0) { x = 0; ++y; }
        }
        Vector2 po = NGUIMath.GetPivotOffset(pivot);
        float width = (arrangement == Arrangement.Vertical ? maxY : maxX) * cellWidth;
        float height = (arrangement == Arrangement.Vertical ? maxX : maxY) * cellHeight;
        float fx = width * po.x;
        float fy = height * (po.y - 1f);
        for (int i = 0; i < list.Count; ++i)
        {
            Vector2 cell = cells[i];
            // CellSnap is laid out here like Horizontal. NGUI's CellSnap instead rounds each
            // child's own position to the nearest multiple of the cell size.
            float cx = arrangement == Arrangement.Vertical ? cell.y : cell.x;
            float cy = arrangement == Arrangement.Vertical ? cell.x : cell.y;
            Vector3 pos = list[i].localPosition;
            list[i].localPosition = new Vector3(cellWidth * cx - fx, 0f - cellHeight * cy - fy, pos.z);
        }
        if (keepWithinPanel)
        {
            UIScrollView sv = NGUITools.FindInParents<UIScrollView>(gameObject);
            if (sv != null) sv.RestrictWithinBounds(true);
        }
        if (onReposition != null) onReposition();
    }
}
