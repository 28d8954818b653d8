/*
 * An NGUI widget that draws a mask with a rectangular hole over its drawing area. UpdateMaskAnchor
 * turns four screen anchors into a hole rectangle in UI units and flags the widget as changed.
 * OnFill then cuts the widget's drawing rectangle into a 3x3 grid around that hole. The centre
 * cell gets the atlas sprite's UVs and opaque black vertex colour; the eight outer cells get zero
 * UVs and transparent colour. When mMat is set, it overrides the base material and receives
 * mMaskColor as _BGColor on every fill.
 */
using UnityEngine;

[AddComponentMenu("NGUI/UI Newbee Mask")]
public class UINewbeeMask : UIWidget
{
    [SerializeField]
    [HideInInspector]
    private UIAtlas mAtlasFG;
    [SerializeField]
    [HideInInspector]
    private string mSpriteNameFG;


    [SerializeField]
    [HideInInspector]
    private UIBasicSprite.Type mTypeFG = UIBasicSprite.Type.Simple;

   
    [SerializeField]
    [HideInInspector]
    private Material mMat;

    [HideInInspector]
    [SerializeField]
    private Color mMaskColor;

    /// <summary>
    /// Holds the hole as left, bottom, right and top, measured from the screen centre in UI units.
    /// It stays all zero until UpdateMaskAnchor runs.
    /// </summary>
    private Vector4 ui_region = new Vector4(0,0,0,0);

    public UINewbeeMask()
    {

    }

    public void UpdateMaskAnchor(Vector2 la, Vector2 ra, Vector2 ba, Vector2 ta)
    {
        // Pixels per UI unit. For example, a Screen.height of 1080 with an activeHeight of 720
        // gives 1.5. This needs at least one entry in UIRoot.list.
        float root_scale = (float)(Screen.height) / UIRoot.list[0].activeHeight;

        float h = Screen.height;
        float w = Screen.width;

        // Each anchor pairs a fraction of screen width or height (x) with a UI-unit offset (y),
        // which is scaled to pixels. For example, la = (0.5, 20) on a 1920-wide screen at scale
        // 1.5 gives 960 + 30 = 990.
        Vector4 pos = new Vector4(
            la.x * w + la.y * root_scale,
            ba.x * h + ba.y * root_scale,
            ra.x * w + ra.y * root_scale,
            ta.x * h + ta.y * root_scale
            );

        // Subtracting half the screen puts the origin at the screen centre, and the division below
        // turns pixels back into UI units. Continuing the example, 990 - 960 = 30, and 30 / 1.5 =
        // 20.
        float new_l = pos.x - Screen.width / 2;
        float new_t = pos.y - Screen.height / 2;
        float new_r = pos.z - Screen.width / 2;
        float new_b = pos.w - Screen.height / 2;

        ui_region = new Vector4(new_l, new_t, new_r, new_b);
        ui_region /= root_scale;

        mChanged = true;
    }

    public override Material material
    {
        get
        {
            if (mMat != null) return mMat;
            return base.material;
        }
    }

    public override Texture mainTexture
    {
        get
        {
            if (mAtlasFG != null)
            {
                return mAtlasFG.texture;
            }
            return base.mainTexture;
        }
    }


    public override void OnFill(BetterList<Vector3> verts, BetterList<Vector2> uvs, BetterList<Color32> cols)
    {
        switch (mTypeFG)
        {
            case UIBasicSprite.Type.Simple:
                SimpleFill();
                break;

            case UIBasicSprite.Type.Sliced:
                SlicedFill();
                break;

            default:
                break;
        }



        Vector4 dv = drawingDimensions;
        Texture tex = mainTexture;
        // This needs mAtlasFG and a sprite called mSpriteNameFG. The sprite rectangle is shrunk by
        // one texel on every side before it is turned into 0 to 1 texture coordinates.
        UISpriteData bg = mAtlasFG.GetSprite(mSpriteNameFG);
        int border = 1;



        Rect atlovFGUV = new Rect(bg.x + border, bg.y + border, bg.width - border * 2, bg.height - border * 2);
        Rect atlasBGUV = NGUIMath.ConvertToTexCoords(atlovFGUV, tex.width, tex.height);

        Vector4 duv = ui_region;

        // Holds the grid break points: the widget edges on the outside and the hole edges on the
        // inside. Cell (x, y) spans posA[x] to posA[x+1] horizontally and posA[y] to posA[y+1]
        // vertically.
        Vector2[] posA = new Vector2[4];

        posA[0] = new Vector2(dv.x, dv.y);
        posA[1] = new Vector2(duv.x, duv.y);
        posA[2] = new Vector2(duv.z, duv.w);
        posA[3] = new Vector2(dv.z, dv.w);


        Vector2[] uva = new Vector2[4];
        uva[0] = new Vector2(0,0);
        uva[1] = new Vector2(atlasBGUV.xMin, atlasBGUV.yMin);
        uva[2] = new Vector2(atlasBGUV.xMax, atlasBGUV.yMax);
        uva[3] = new Vector2(0, 0);

        // Nine cells with four vertices each add 36 vertices. Each quad runs bottom-left,
        // top-left, top-right, bottom-right, and the UV and colour entries below follow the same
        // order.
        for (int x = 0; x < 3; x++)
        {
            int ix2 = x + 1;
            for (int y = 0; y < 3; y++)
            {
                int iy2 = y + 1;

                verts.Add(new Vector3(posA[x].x, posA[y].y));
                verts.Add(new Vector3(posA[x].x, posA[iy2].y));
                verts.Add(new Vector3(posA[ix2].x, posA[iy2].y));
                verts.Add(new Vector3(posA[ix2].x, posA[y].y));


                // Cell (1,1) is the hole rectangle. It is the only cell that samples the sprite
                // and has alpha 1.
                if (x == 1 && y == 1)
                {
                    uvs.    Add(new Vector2(uva[1].x, uva[1].y));
                    uvs.    Add(new Vector2(uva[1].x, uva[2].y));
                    uvs.    Add(new Vector2(uva[2].x,   uva[2].y));
                    uvs.    Add(new Vector2(uva[2].x, uva[1].y));


                    cols.   Add(new Color(0, 0, 0, 1));
                    cols.   Add(new Color(0, 0, 0, 1));
                    cols.   Add(new Color(0, 0, 0, 1));
                    cols.   Add(new Color(0, 0, 0, 1));

                }
                else {
                    // The outer cells get zero UVs and zero alpha in their vertex colour.
                    uvs.Add(new Vector2(0, 0));
                    uvs.Add(new Vector2(0, 0));
                    uvs.Add(new Vector2(0, 0));
                    uvs.Add(new Vector2(0, 0));

                    cols.   Add(new Color(0, 0,0, 0));
                    cols.   Add(new Color(0, 0, 0, 0));
                    cols.   Add(new Color(0, 0, 0, 0));
                    cols.   Add(new Color(0, 0, 0, 0));
                }
  
            }
        }

        // mMat must be set here. The mask colour is passed to the shader every time the geometry
        // is rebuilt.
        mMat.SetColor("_BGColor",mMaskColor);
    }

    private void SimpleFill()
    {

    }

    private void SlicedFill()
    {

    }

    protected override void OnUpdate()
    {
        base.OnUpdate();


    }
}
