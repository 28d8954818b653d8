// Stand-in for NGUI: UILabel, a widget that keeps and shows a text. There is no font rendering:
// the printed size is measured as fontSize-high lines of half-fontSize-wide characters.
using System.Text.RegularExpressions;
using UnityEngine;

public class UILabel : UIWidget
{
    public enum Effect { None, Shadow, Outline, Outline8 }
    public enum Overflow { ShrinkContent, ClampContent, ResizeFreely, ResizeHeight }

    [SerializeField] string mText = "";
    [SerializeField] int mFontSize = 16;
    [SerializeField] Overflow mOverflow = Overflow.ShrinkContent;
    [SerializeField] Effect mEffectStyle = Effect.None;
    [SerializeField] Color mEffectColor = new Color(0f, 0f, 0f, 1f);
    [SerializeField] Vector2 mEffectDistance = Vector2.one;
    [SerializeField] bool mApplyGradient = false;
    [SerializeField] Color mGradientTop = new Color(1f, 1f, 1f, 1f);
    [SerializeField] Color mGradientBottom = new Color(0.7f, 0.7f, 0.7f, 1f);
    [SerializeField] int mMaxLineCount = 0;
    [SerializeField] bool mEncoding = true;
    [SerializeField] int mSpacingX = 0;
    [SerializeField] int mSpacingY = 0;

    public string text
    {
        get { return mText; }
        set
        {
            if (value == null) value = "";
            if (mText == value) return;
            mText = value;
            ProcessText();
            MarkAsChanged();
        }
    }

    public int fontSize
    {
        get { return mFontSize; }
        set
        {
            value = Mathf.Clamp(value, 0, 256);
            if (mFontSize == value) return;
            mFontSize = value;
            ProcessText();
            MarkAsChanged();
        }
    }

    public Overflow overflowMethod
    {
        get { return mOverflow; }
        set { if (mOverflow != value) { mOverflow = value; ProcessText(); MarkAsChanged(); } }
    }

    public Color gradientTop
    {
        get { return mGradientTop; }
        set { mGradientTop = value; if (mApplyGradient) MarkAsChanged(); }
    }

    public Color gradientBottom
    {
        get { return mGradientBottom; }
        set { mGradientBottom = value; if (mApplyGradient) MarkAsChanged(); }
    }

    /// <summary>The text as shown: colour and url tags removed when encoding is on.</summary>
    public string processedText { get { return mEncoding ? StripSymbols(mText) : mText; } }

    /// <summary>The measured size of the printed text in pixels.</summary>
    public Vector2 printedSize
    {
        get
        {
            string[] lines = processedText.Split('\n');
            int longest = 0;
            foreach (string l in lines) longest = Mathf.Max(longest, l.Length);
            if (mMaxLineCount > 0 && lines.Length > mMaxLineCount) lines = new string[mMaxLineCount];
            float w = longest * (mFontSize * 0.5f + mSpacingX);
            float h = lines.Length * mFontSize + (lines.Length - 1) * mSpacingY;
            return new Vector2(w, h);
        }
    }

    /// <summary>Resizes the widget to the text when the overflow method asks for it.</summary>
    public void ProcessText()
    {
        Vector2 size = printedSize;
        if (mOverflow == Overflow.ResizeFreely) SetDimensions(Mathf.CeilToInt(size.x), Mathf.CeilToInt(size.y));
        else if (mOverflow == Overflow.ResizeHeight) SetDimensions(mWidth, Mathf.CeilToInt(size.y));
    }

    public void AssumeNaturalSize()
    {
        Vector2 size = printedSize;
        SetDimensions(Mathf.CeilToInt(size.x), Mathf.CeilToInt(size.y));
    }

    public override void MakePixelPerfect()
    {
        base.MakePixelPerfect();
        if (mOverflow == Overflow.ResizeFreely) AssumeNaturalSize();
    }

    /// <summary>The url of the [url=...] link at the position; the text is not laid out glyph by
    /// glyph, so with several links the line under the point picks the link.</summary>
    public string GetUrlAtPosition(Vector3 worldPos)
    {
        MatchCollection links = Regex.Matches(mText ?? "", @"\[url=([^\]]*)\]");
        if (links.Count == 0) return null;
        if (links.Count == 1) return links[0].Groups[1].Value;
        Vector3 local = transform.InverseTransformPoint(worldPos);
        Vector4 d = drawingDimensions;
        string[] lines = mText.Split('\n');
        int line = Mathf.Clamp(Mathf.FloorToInt((d.w - local.y) / Mathf.Max(1, mFontSize + mSpacingY)), 0, lines.Length - 1);
        Match m = Regex.Match(lines[line], @"\[url=([^\]]*)\]");
        return m.Success ? m.Groups[1].Value : null;
    }

    /// <summary>Removes NGUI's [rrggbb], [-], [b], [url=...] and similar tags.</summary>
    public static string StripSymbols(string text)
    {
        if (string.IsNullOrEmpty(text)) return text ?? "";
        return Regex.Replace(text, @"\[(?:[0-9a-fA-F]{6}|[0-9a-fA-F]{8}|-|/?[bisuc]|/?sub|/?sup|url=[^\]]*|/url)\]", "");
    }

    protected override void OnEnable()
    {
        base.OnEnable();
        ProcessText();
    }
}
