// Stand-in for NGUI: UIBasicSprite, the sprite kinds (simple, sliced, tiled, filled) and their fill.
using UnityEngine;

public abstract class UIBasicSprite : UIWidget
{
    public enum Type { Simple, Sliced, Tiled, Filled, Advanced }
    public enum FillDirection { Horizontal, Vertical, Radial90, Radial180, Radial360 }
    public enum Flip { Nothing, Horizontally, Vertically, Both }

    [SerializeField] protected Type mType = Type.Simple;
    [SerializeField] protected FillDirection mFillDirection = FillDirection.Radial360;
    [SerializeField] protected float mFillAmount = 1f;
    [SerializeField] protected bool mInvert = false;
    [SerializeField] protected Flip mFlip = Flip.Nothing;

    public virtual Type type
    {
        get { return mType; }
        set { if (mType != value) { mType = value; MarkAsChanged(); } }
    }

    /// <summary>The filled part, 0 to 1 (a Filled sprite draws only that part).</summary>
    public float fillAmount
    {
        get { return mFillAmount; }
        set
        {
            float v = Mathf.Clamp01(value);
            if (mFillAmount != v) { mFillAmount = v; MarkAsChanged(); }
        }
    }

    /// <summary>Outer texture coordinates of the drawn image (0..1 of the texture).</summary>
    protected virtual Rect outerUV { get { return new Rect(0f, 0f, 1f, 1f); } }

    /// <summary>Fills a quad for the drawn rectangle (the filled part when the type is Filled).</summary>
    public override void OnFill(BetterList<Vector3> verts, BetterList<Vector2> uvs, BetterList<Color32> cols)
    {
        Vector4 v = drawingDimensions;
        Rect r = outerUV;
        Vector4 u = new Vector4(r.xMin, r.yMin, r.xMax, r.yMax);
        if (mFlip == Flip.Horizontally || mFlip == Flip.Both) { float t = u.x; u.x = u.z; u.z = t; }
        if (mFlip == Flip.Vertically || mFlip == Flip.Both) { float t = u.y; u.y = u.w; u.w = t; }
        // NGUI draws Sliced, Tiled and Advanced sprites as border slices or repeated tiles, and
        // radial fills as cut shapes; this stub draws one quad for every type and leaves Radial90,
        // Radial180 and Radial360 fills as the full rectangle.
        if (mType == Type.Filled)
        {
            if (mFillAmount < 0.001f) return;
            if (mFillDirection == FillDirection.Horizontal)
            {
                float f = (v.z - v.x) * mFillAmount, g = (u.z - u.x) * mFillAmount;
                if (mInvert) { v.x = v.z - f; u.x = u.z - g; } else { v.z = v.x + f; u.z = u.x + g; }
            }
            else if (mFillDirection == FillDirection.Vertical)
            {
                float f = (v.w - v.y) * mFillAmount, g = (u.w - u.y) * mFillAmount;
                if (mInvert) { v.y = v.w - f; u.y = u.w - g; } else { v.w = v.y + f; u.w = u.y + g; }
            }
        }
        Color32 c = new Color(mColor.r, mColor.g, mColor.b, finalAlpha);
        verts.Add(new Vector3(v.x, v.y)); verts.Add(new Vector3(v.x, v.w)); verts.Add(new Vector3(v.z, v.w)); verts.Add(new Vector3(v.z, v.y));
        uvs.Add(new Vector2(u.x, u.y)); uvs.Add(new Vector2(u.x, u.w)); uvs.Add(new Vector2(u.z, u.w)); uvs.Add(new Vector2(u.z, u.y));
        cols.Add(c); cols.Add(c); cols.Add(c); cols.Add(c);
    }
}
