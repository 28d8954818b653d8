// Stand-in for NGUI: UIAtlas, a material whose texture holds many named sprites.
using System.Collections.Generic;
using UnityEngine;

public class UIAtlas : MonoBehaviour
{
    [SerializeField] Material material;
    [SerializeField] List<UISpriteData> mSprites = new List<UISpriteData>();
    [SerializeField] float mPixelSize = 1f;
    [SerializeField] UIAtlas mReplacement;

    public Material spriteMaterial
    {
        get { return mReplacement != null ? mReplacement.spriteMaterial : material; }
        set { if (mReplacement != null) mReplacement.spriteMaterial = value; else material = value; }
    }

    public List<UISpriteData> spriteList
    {
        get { return mReplacement != null ? mReplacement.spriteList : mSprites; }
        set { if (mReplacement != null) mReplacement.spriteList = value; else mSprites = value; }
    }

    public Texture texture
    {
        get { Material m = spriteMaterial; return m != null ? m.mainTexture : null; }
    }

    public float pixelSize
    {
        get { return mReplacement != null ? mReplacement.pixelSize : mPixelSize; }
        set { if (mReplacement != null) mReplacement.pixelSize = value; else mPixelSize = value; }
    }

    public UIAtlas replacement
    {
        get { return mReplacement; }
        // NGUI also breaks a two-atlas loop, clears this atlas's material and refreshes its
        // sprites; here only self-replacement is refused, so mutual replacements recurse forever
        // in the getters.
        set { mReplacement = value == this ? null : value; }
    }

    /// <summary>The sprite with this name, or null.</summary>
    public UISpriteData GetSprite(string name)
    {
        if (mReplacement != null) return mReplacement.GetSprite(name);
        if (string.IsNullOrEmpty(name)) return null;
        foreach (UISpriteData s in mSprites) if (s != null && s.name == name) return s;
        return null;
    }
}
