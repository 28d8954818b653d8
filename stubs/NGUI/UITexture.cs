// Stand-in for NGUI: UITexture, a widget that draws a whole texture (or a part of it, uvRect).
using UnityEngine;

public class UITexture : UIBasicSprite
{
    [SerializeField] Rect mRect = new Rect(0f, 0f, 1f, 1f);
    [SerializeField] Texture mTexture;
    [SerializeField] Material mMat;
    [SerializeField] Shader mShader;

    public override Texture mainTexture
    {
        get
        {
            if (mTexture != null) return mTexture;
            if (mMat != null) return mMat.mainTexture;
            return null;
        }
        set
        {
            if (mTexture == value) return;
            mTexture = value;
            MarkAsChanged();
        }
    }

    public override Material material
    {
        get { return mMat; }
        set
        {
            if (mMat == value) return;
            mMat = value;
            mShader = null;
            MarkAsChanged();
        }
    }

    public override Shader shader
    {
        get
        {
            if (mMat != null) return mMat.shader;
            // With no material and no shader set, this stub returns null, while NGUI looks up its
            // default transparent shader instead.
            return mShader;
        }
        set
        {
            if (mShader == value) return;
            mShader = value;
            if (mMat == null) MarkAsChanged();
        }
    }

    protected override Rect outerUV { get { return mRect; } }

    public override bool UpdateGeometry()
    {
        if (!mChanged) return false;
        mChanged = false;
        mVerts.Clear(); mUvs.Clear(); mCols.Clear();
        if ((mainTexture != null || material != null) && finalAlpha > 0.001f) OnFill(mVerts, mUvs, mCols);
        return true;
    }

    /// <summary>Sizes the widget to the texture's pixels.</summary>
    public override void MakePixelPerfect()
    {
        base.MakePixelPerfect();
        Texture tex = mainTexture;
        if (tex == null || mType == Type.Sliced || mType == Type.Tiled) return;
        int w = Mathf.RoundToInt(tex.width * mRect.width);
        int h = Mathf.RoundToInt(tex.height * mRect.height);
        if ((w & 1) == 1) ++w;
        if ((h & 1) == 1) ++h;
        SetDimensions(w, h);
    }
}
