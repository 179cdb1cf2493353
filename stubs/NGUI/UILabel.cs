// Stand-in for NGUI (UI asset): UILabel, a text widget (keeps text and style; sizes are estimated, nothing is drawn).
using UnityEngine;

public class UILabel : UIWidget
{
    public enum Effect
    {
        None,
        Shadow,
        Outline,
        Outline8,
    }

    public enum Overflow
    {
        ShrinkContent,
        ClampContent,
        ResizeFreely,
        ResizeHeight,
    }

    public enum Crispness
    {
        Never,
        OnDesktop,
        Always,
    }

    public Crispness keepCrispWhenShrunk = Crispness.OnDesktop;

    [HideInInspector][SerializeField] Font mTrueTypeFont;
    [HideInInspector][SerializeField] UIFont mFont;
    [HideInInspector][SerializeField] string mText = "";
    [HideInInspector][SerializeField] int mFontSize = 16;
    [HideInInspector][SerializeField] FontStyle mFontStyle = FontStyle.Normal;
    [HideInInspector][SerializeField] NGUIText.Alignment mAlignment = NGUIText.Alignment.Automatic;
    [HideInInspector][SerializeField] bool mEncoding = true;
    [HideInInspector][SerializeField] int mMaxLineCount = 0;
    [HideInInspector][SerializeField] Effect mEffectStyle = Effect.None;
    [HideInInspector][SerializeField] Color mEffectColor = Color.black;
    [HideInInspector][SerializeField] NGUIText.SymbolStyle mSymbols = NGUIText.SymbolStyle.Normal;
    [HideInInspector][SerializeField] Vector2 mEffectDistance = Vector2.one;
    [HideInInspector][SerializeField] Overflow mOverflow = Overflow.ShrinkContent;
    [HideInInspector][SerializeField] bool mApplyGradient = false;
    [HideInInspector][SerializeField] Color mGradientTop = Color.white;
    [HideInInspector][SerializeField] Color mGradientBottom = new Color(0.7f, 0.7f, 0.7f);
    [HideInInspector][SerializeField] int mSpacingX = 0;
    [HideInInspector][SerializeField] int mSpacingY = 0;

    /// <summary>Project members: typewriter display of the text (mode on/off, running, characters per second).</summary>
    public bool typewriterMode = false;
    public bool typewriterActive = false;
    public float typewriterSpeed = 20f;

    [System.NonSerialized] string mProcessedText = null;
    [System.NonSerialized] bool mShouldBeProcessed = true;
    [System.NonSerialized] Vector2 mCalculatedSize = Vector2.zero;
    [System.NonSerialized] float mScale = 1f;
    [System.NonSerialized] int mPrintedSize = 0;

    bool shouldBeProcessed
    {
        get { return mShouldBeProcessed; }
        set
        {
            if (value)
            {
                mChanged = true;
                mShouldBeProcessed = true;
            }
            else
            {
                mShouldBeProcessed = false;
            }
        }
    }

    public override bool isAnchoredHorizontally { get { return base.isAnchoredHorizontally || mOverflow == Overflow.ResizeFreely; } }
    public override bool isAnchoredVertically
    {
        get { return base.isAnchoredVertically || mOverflow == Overflow.ResizeFreely || mOverflow == Overflow.ResizeHeight; }
    }

    public override Material material
    {
        get
        {
            if (mMat != null) return mMat;
            if (mFont != null) return mFont.material;
            if (mTrueTypeFont != null) return mTrueTypeFont.material;
            return null;
        }
        set
        {
            if (mMat != value)
            {
                RemoveFromPanel();
                mMat = value;
                MarkAsChanged();
            }
        }
    }

    [System.Obsolete("Use UILabel.bitmapFont instead")]
    public UIFont font { get { return bitmapFont; } set { bitmapFont = value; } }

    public UIFont bitmapFont
    {
        get { return mFont; }
        set
        {
            if (mFont != value)
            {
                RemoveFromPanel();
                mFont = value;
                mTrueTypeFont = null;
                MarkAsChanged();
            }
        }
    }

    public Font trueTypeFont
    {
        get
        {
            if (mTrueTypeFont != null) return mTrueTypeFont;
            return (mFont != null ? mFont.dynamicFont : null);
        }
        set
        {
            if (mTrueTypeFont != value)
            {
                RemoveFromPanel();
                mTrueTypeFont = value;
                mFont = null;
                MarkAsChanged();
            }
        }
    }

    /// <summary>Either the bitmap font (UIFont) or the dynamic font (Font).</summary>
    public Object ambigiousFont
    {
        get { return (mFont != null) ? (Object)mFont : (Object)mTrueTypeFont; }
        set
        {
            UIFont bf = value as UIFont;
            if (bf != null) bitmapFont = bf;
            else trueTypeFont = value as Font;
        }
    }

    public string text
    {
        get { return mText; }
        set
        {
            if (mText == value) return;
            if (string.IsNullOrEmpty(value))
            {
                if (!string.IsNullOrEmpty(mText))
                {
                    mText = "";
                    MarkAsChanged();
                    ProcessAndRequest();
                }
            }
            else if (mText != value)
            {
                mText = value;
                MarkAsChanged();
                ProcessAndRequest();
            }
            if (autoResizeBoxCollider) ResizeCollider();
        }
    }

    /// <summary>Project member: the label's tint, the same value as color.</summary>
    public Color textColor
    {
        get { return color; }
        set { color = value; }
    }

    public int defaultFontSize
    {
        get
        {
            if (trueTypeFont != null) return mFontSize;
            return (mFont != null) ? mFont.defaultSize : 16;
        }
    }

    public int fontSize
    {
        get { return mFontSize; }
        set
        {
            value = Mathf.Clamp(value, 0, 256);
            if (mFontSize != value)
            {
                mFontSize = value;
                shouldBeProcessed = true;
                ProcessAndRequest();
            }
        }
    }

    public FontStyle fontStyle
    {
        get { return mFontStyle; }
        set
        {
            if (mFontStyle != value)
            {
                mFontStyle = value;
                shouldBeProcessed = true;
                ProcessAndRequest();
            }
        }
    }

    public NGUIText.Alignment alignment
    {
        get { return mAlignment; }
        set
        {
            if (mAlignment != value)
            {
                mAlignment = value;
                shouldBeProcessed = true;
                ProcessAndRequest();
            }
        }
    }

    public bool applyGradient { get { return mApplyGradient; } set { if (mApplyGradient != value) { mApplyGradient = value; MarkAsChanged(); } } }
    public Color gradientTop { get { return mGradientTop; } set { if (mGradientTop != value) { mGradientTop = value; if (mApplyGradient) MarkAsChanged(); } } }
    public Color gradientBottom { get { return mGradientBottom; } set { if (mGradientBottom != value) { mGradientBottom = value; if (mApplyGradient) MarkAsChanged(); } } }

    public int spacingX
    {
        get { return mSpacingX; }
        set { if (mSpacingX != value) { mSpacingX = value; MarkAsChanged(); } }
    }

    public int spacingY
    {
        get { return mSpacingY; }
        set { if (mSpacingY != value) { mSpacingY = value; MarkAsChanged(); } }
    }

    public bool supportEncoding
    {
        get { return mEncoding; }
        set { if (mEncoding != value) { mEncoding = value; shouldBeProcessed = true; } }
    }

    public NGUIText.SymbolStyle symbolStyle
    {
        get { return mSymbols; }
        set { if (mSymbols != value) { mSymbols = value; shouldBeProcessed = true; } }
    }

    public Overflow overflowMethod
    {
        get { return mOverflow; }
        set
        {
            if (mOverflow != value)
            {
                mOverflow = value;
                shouldBeProcessed = true;
            }
        }
    }

    [System.Obsolete("Use 'width' instead")]
    public int lineWidth { get { return width; } set { width = value; } }

    [System.Obsolete("Use 'height' instead")]
    public int lineHeight { get { return height; } set { height = value; } }

    public bool multiLine
    {
        get { return mMaxLineCount != 1; }
        set
        {
            if ((mMaxLineCount != 1) != value)
            {
                mMaxLineCount = (value ? 0 : 1);
                shouldBeProcessed = true;
            }
        }
    }

    public override Vector3[] localCorners
    {
        get
        {
            if (shouldBeProcessed) ProcessText();
            return base.localCorners;
        }
    }

    public override Vector3[] worldCorners
    {
        get
        {
            if (shouldBeProcessed) ProcessText();
            return base.worldCorners;
        }
    }

    public override Vector4 drawingDimensions
    {
        get
        {
            if (shouldBeProcessed) ProcessText();
            return base.drawingDimensions;
        }
    }

    public int maxLineCount
    {
        get { return mMaxLineCount; }
        set
        {
            if (mMaxLineCount != value)
            {
                mMaxLineCount = Mathf.Max(value, 0);
                shouldBeProcessed = true;
                if (overflowMethod == Overflow.ShrinkContent) MakePixelPerfect();
            }
        }
    }

    public Effect effectStyle
    {
        get { return mEffectStyle; }
        set { if (mEffectStyle != value) { mEffectStyle = value; shouldBeProcessed = true; } }
    }

    public Color effectColor
    {
        get { return mEffectColor; }
        set { if (mEffectColor != value) { mEffectColor = value; if (mEffectStyle != Effect.None) shouldBeProcessed = true; } }
    }

    public Vector2 effectDistance
    {
        get { return mEffectDistance; }
        set { if (mEffectDistance != value) { mEffectDistance = value; shouldBeProcessed = true; } }
    }

    [System.Obsolete("Use 'overflowMethod == UILabel.Overflow.ShrinkContent' instead")]
    public bool shrinkToFit
    {
        get { return mOverflow == Overflow.ShrinkContent; }
        set { if (value) overflowMethod = Overflow.ShrinkContent; }
    }

    public string processedText
    {
        get
        {
            if (shouldBeProcessed) ProcessText();
            return mProcessedText;
        }
    }

    public Vector2 printedSize
    {
        get
        {
            if (shouldBeProcessed) ProcessText();
            return mCalculatedSize;
        }
    }

    public override Vector2 localSize
    {
        get
        {
            if (shouldBeProcessed) ProcessText();
            return base.localSize;
        }
    }

    public override void MarkAsChanged()
    {
        shouldBeProcessed = true;
        base.MarkAsChanged();
    }

    void ProcessAndRequest()
    {
        // Processing runs here even when no font is set, whereas NGUI's ProcessAndRequest skips
        // processing while ambigiousFont is null.
        ProcessText();
    }

    public void ProcessText() { ProcessText(false, true); }

    /// <summary>Works out the printed size and, for the resizing overflow modes, the widget size.</summary>
    void ProcessText(bool legacyMode, bool full)
    {
        // legacyMode is ignored and full only clears NGUIText.encoding at the end. The text is
        // never wrapped to the region width as NGUI does; lines are cut only at explicit line
        // breaks, keeping the first mMaxLineCount of them.
        mChanged = true;
        mShouldBeProcessed = false;
        mScale = 1f;
        mPrintedSize = Mathf.Abs(mFontSize);
        int regionX = (mOverflow == Overflow.ResizeFreely) ? 1000000 : mWidth;
        UpdateNGUIText();
        NGUIText.rectWidth = regionX;
        mProcessedText = (mText != null) ? mText.Replace("\\n", "\n") : "";
        if (mMaxLineCount > 0 && mProcessedText.Length > 0)
        {
            string[] lines = mProcessedText.Split('\n');
            if (lines.Length > mMaxLineCount) mProcessedText = string.Join("\n", lines, 0, mMaxLineCount);
        }
        mCalculatedSize = !string.IsNullOrEmpty(mProcessedText) ? NGUIText.CalculatePrintedSize(mProcessedText) : Vector2.zero;

        if (mOverflow == Overflow.ResizeFreely)
        {
            mWidth = Mathf.Max(minWidth, Mathf.RoundToInt(mCalculatedSize.x));
            mHeight = Mathf.Max(minHeight, Mathf.RoundToInt(mCalculatedSize.y));
            if ((mWidth & 1) == 1) ++mWidth;
            if ((mHeight & 1) == 1) ++mHeight;
        }
        else if (mOverflow == Overflow.ResizeHeight)
        {
            mHeight = Mathf.Max(minHeight, Mathf.RoundToInt(mCalculatedSize.y));
            if ((mHeight & 1) == 1) ++mHeight;
        }
        else if (mOverflow == Overflow.ShrinkContent && mCalculatedSize.x > mWidth && mCalculatedSize.x > 0f)
        {
            // NGUI shrinks by lowering the printed font size until the text fits in both width and
            // height. This stub leaves mPrintedSize at the full size, compares width only and
            // stores a ratio, so a width of 100 against a printed width of 250 gives mScale 0.4.
            mScale = mWidth / mCalculatedSize.x;
        }
        if (full) NGUIText.encoding = false;
    }

    /// <summary>Copies this label's settings into NGUIText's static state.</summary>
    public void UpdateNGUIText()
    {
        // No font is handed to NGUIText here, unlike NGUI, which also passes the bitmap or dynamic
        // font before measuring.
        NGUIText.fontSize = mPrintedSize > 0 ? mPrintedSize : mFontSize;
        NGUIText.fontStyle = mFontStyle;
        NGUIText.fontScale = mScale;
        NGUIText.rectWidth = mWidth;
        NGUIText.rectHeight = mHeight;
        NGUIText.maxLines = mMaxLineCount;
        NGUIText.encoding = mEncoding;
        NGUIText.spacingX = mSpacingX;
        NGUIText.spacingY = mSpacingY;
        NGUIText.tint = mColor;
        // Automatic always becomes Left here, while NGUI picks Left, Right or Center from the
        // widget's pivot.
        NGUIText.alignment = (mAlignment == NGUIText.Alignment.Automatic) ? NGUIText.Alignment.Left : mAlignment;
    }

    public override void MakePixelPerfect()
    {
        if (ambigiousFont != null)
        {
            Vector3 pos = cachedTransform.localPosition;
            pos.x = Mathf.RoundToInt(pos.x);
            pos.y = Mathf.RoundToInt(pos.y);
            pos.z = Mathf.RoundToInt(pos.z);
            cachedTransform.localPosition = pos;
            cachedTransform.localScale = Vector3.one;
            if (mOverflow == Overflow.ResizeFreely)
            {
                AssumeNaturalSize();
            }
            else
            {
                ProcessText();
            }
        }
        else base.MakePixelPerfect();
    }

    public void AssumeNaturalSize()
    {
        if (ambigiousFont != null)
        {
            mWidth = 100000;
            mHeight = 100000;
            ProcessText(false, true);
            mWidth = Mathf.RoundToInt(mCalculatedSize.x);
            mHeight = Mathf.RoundToInt(mCalculatedSize.y);
            if ((mWidth & 1) == 1) ++mWidth;
            if ((mHeight & 1) == 1) ++mHeight;
            MarkAsChanged();
        }
    }

    protected override void OnInit()
    {
        base.OnInit();
        shouldBeProcessed = true;
    }
}
