// Stand-in for NGUI: UISprite, a sprite taken by name from a UIAtlas.
using UnityEngine;

public class UISprite : UIBasicSprite
{
    [SerializeField] UIAtlas mAtlas;
    [SerializeField] string mSpriteName;

    public UIAtlas atlas
    {
        get { return mAtlas; }
        set
        {
            if (mAtlas == value) return;
            mAtlas = value;
            MarkAsChanged();
        }
    }

    public string spriteName
    {
        get { return mSpriteName; }
        set
        {
            if (mSpriteName == value) return;
            mSpriteName = value;
            MarkAsChanged();
        }
    }

    /// <summary>Whether the atlas holds the named sprite.</summary>
    public bool isValid { get { return GetAtlasSprite() != null; } }

    public UISpriteData GetAtlasSprite()
    {
        return mAtlas == null ? null : mAtlas.GetSprite(mSpriteName);
    }

    public override Material material { get { return mAtlas != null ? mAtlas.spriteMaterial : null; } }
    public override Texture mainTexture { get { return mAtlas != null ? mAtlas.texture : null; } }

    protected override Rect outerUV
    {
        get
        {
            UISpriteData sd = GetAtlasSprite();
            Texture tex = mainTexture;
            if (sd == null || tex == null) return base.outerUV;
            return NGUIMath.ConvertToTexCoords(new Rect(sd.x, sd.y, sd.width, sd.height), tex.width, tex.height);
        }
    }

    /// <summary>Sizes the widget to the sprite's pixels (simple and filled sprites).</summary>
    public override void MakePixelPerfect()
    {
        base.MakePixelPerfect();
        // Sliced and tiled sprites keep their size in this stub, while NGUI also resizes a sliced
        // sprite whose sprite data has no border.
        if (mType != Type.Simple && mType != Type.Filled) return;
        UISpriteData sd = GetAtlasSprite();
        if (sd == null) return;
        float px = mAtlas.pixelSize;
        int w = Mathf.RoundToInt(px * (sd.width + sd.paddingLeft + sd.paddingRight));
        int h = Mathf.RoundToInt(px * (sd.height + sd.paddingTop + sd.paddingBottom));
        if ((w & 1) == 1) ++w;
        if ((h & 1) == 1) ++h;
        SetDimensions(w, h);
    }
}
