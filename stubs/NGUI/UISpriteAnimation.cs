// Stand-in for NGUI: UISpriteAnimation, flips the sprite through the atlas's sprites whose names
// start with namePrefix (in name order), framesPerSecond of them a second of real time.
using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof(UISprite))]
public class UISpriteAnimation : MonoBehaviour
{
    [SerializeField] protected int mFPS = 30;
    [SerializeField] protected string mPrefix = "";
    [SerializeField] protected bool mLoop = true;
    [SerializeField] protected bool mSnap = true;

    protected UISprite mSprite;
    protected float mDelta = 0f;
    protected int mIndex = 0;
    protected bool mActive = true;
    protected List<string> mSpriteNames = new List<string>();

    public int frames { get { return mSpriteNames.Count; } }
    public string namePrefix { get { return mPrefix; } set { if (mPrefix != value) { mPrefix = value; RebuildSpriteList(); } } }
    public bool loop { get { return mLoop; } set { mLoop = value; } }
    public bool isPlaying { get { return mActive; } }

    protected virtual void Start() { RebuildSpriteList(); }

    protected virtual void Update()
    {
        if (!mActive || mSpriteNames.Count < 2 || mFPS <= 0 || mSprite == null) return;
        // This stub adds the whole frame time. NGUI caps each frame's share at one second, so
        // after a long stall the stub steps through more frames at once.
        mDelta += RealTime.deltaTime;
        float rate = 1f / mFPS;
        while (rate < mDelta)
        {
            mDelta -= rate;
            if (++mIndex >= mSpriteNames.Count)
            {
                mIndex = 0;
                mActive = mLoop;
            }
            if (!mActive) break;
            mSprite.spriteName = mSpriteNames[mIndex];
            if (mSnap) mSprite.MakePixelPerfect();
        }
    }

    /// <summary>Collects the frame names from the sprite's atlas.</summary>
    public void RebuildSpriteList()
    {
        if (mSprite == null) mSprite = NGUITools.Existing<UISprite>(gameObject);
        mSpriteNames.Clear();
        if (mSprite == null || mSprite.atlas == null) return;
        foreach (UISpriteData sd in mSprite.atlas.spriteList)
            if (sd != null && (string.IsNullOrEmpty(mPrefix) || sd.name.StartsWith(mPrefix, System.StringComparison.Ordinal))) mSpriteNames.Add(sd.name);
        mSpriteNames.Sort(System.StringComparer.Ordinal);
    }

    public void Play() { mActive = true; }
    public void Pause() { mActive = false; }

    public void ResetToBeginning()
    {
        mActive = true;
        mIndex = 0;
        mDelta = 0f;
        if (mSprite != null && mSpriteNames.Count > 0)
        {
            mSprite.spriteName = mSpriteNames[mIndex];
            if (mSnap) mSprite.MakePixelPerfect();
        }
    }
}
