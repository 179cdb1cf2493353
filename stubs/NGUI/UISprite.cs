// Stand-in for NGUI (UI asset): UISprite, a widget showing one sprite of a UIAtlas (project custom-UV members included).
using UnityEngine;

public class UISprite : UIBasicSprite
{
    [HideInInspector][SerializeField] UIAtlas mAtlas;
    [HideInInspector][SerializeField] string mSpriteName;

    [System.NonSerialized] protected UISpriteData mSprite;
    [System.NonSerialized] bool mSpriteSet = false;

    /// <summary>Project members: a UV offset/scale applied on top of the sprite's own rectangle.</summary>
    public bool isCustomUV = false;
    public float customUOffset = 0f;
    public float customUScale = 1f;
    public float customVOffset = 0f;
    public float customVScale = 1f;

    public override Material material
    {
        get { return (mAtlas != null) ? mAtlas.spriteMaterial : null; }
        set { }
    }

    public override Texture mainTexture
    {
        get
        {
            Material mat = material;
            return (mat != null) ? mat.mainTexture : null;
        }
        set { }
    }

    public UIAtlas atlas
    {
        get { return mAtlas; }
        set
        {
            if (mAtlas != value)
            {
                RemoveFromPanel();
                mAtlas = value;
                mSpriteSet = false;
                mSprite = null;
                if (string.IsNullOrEmpty(mSpriteName) && mAtlas != null && mAtlas.spriteList.Count > 0)
                {
                    SetAtlasSprite(mAtlas.spriteList[0]);
                    mSpriteName = mSprite.name;
                }
                if (!string.IsNullOrEmpty(mSpriteName))
                {
                    string sprite = mSpriteName;
                    mSpriteName = "";
                    spriteName = sprite;
                    MarkAsChanged();
                }
            }
        }
    }

    public string spriteName
    {
        get { return mSpriteName; }
        set
        {
            if (string.IsNullOrEmpty(value))
            {
                if (string.IsNullOrEmpty(mSpriteName)) return;
                mSpriteName = "";
                mSprite = null;
                mChanged = true;
                mSpriteSet = false;
            }
            else if (mSpriteName != value)
            {
                mSpriteName = value;
                mSprite = null;
                mChanged = true;
                mSpriteSet = false;
            }
        }
    }

    public bool isValid { get { return GetAtlasSprite() != null; } }

    public override Vector4 border
    {
        get
        {
            UISpriteData sp = GetAtlasSprite();
            if (sp == null) return base.border;
            return new Vector4(sp.borderLeft, sp.borderBottom, sp.borderRight, sp.borderTop);
        }
        set { }
    }

    public override float pixelSize { get { return (mAtlas != null) ? mAtlas.pixelSize : 1f; } }

    public override bool premultipliedAlpha { get { return (mAtlas != null) && mAtlas.premultipliedAlpha; } }

    public override int minWidth
    {
        get { return PaddedMin(base.minWidth, sp => sp.borderLeft + sp.borderRight + sp.paddingLeft + sp.paddingRight); }
    }

    public override int minHeight
    {
        get { return PaddedMin(base.minHeight, sp => sp.borderBottom + sp.borderTop + sp.paddingBottom + sp.paddingTop); }
    }

    // For sliced and advanced sprites with padding: the size that holds the borders and padding
    // along one axis (edges: their sum in the sprite's pixels), made even; at least baseMin.
    int PaddedMin(int baseMin, System.Func<UISpriteData, int> edges)
    {
        if (type == Type.Sliced || type == Type.Advanced)
        {
            UISpriteData sp = GetAtlasSprite();
            // Borders count toward the minimum only when the sprite also has padding. NGUI instead
            // adds the borders, times pixelSize, for any sliced or advanced sprite, and adds the
            // padding only when there is some.
            if (sp != null && sp.hasPadding)
            {
                float ps = pixelSize;
                int min = Mathf.RoundToInt(ps * edges(sp));
                return Mathf.Max(baseMin, ((min & 1) == 1) ? min + 1 : min);
            }
        }
        return baseMin;
    }

    public UISpriteData GetAtlasSprite()
    {
        if (!mSpriteSet) mSprite = null;
        if (mSprite == null && mAtlas != null && !string.IsNullOrEmpty(mSpriteName))
        {
            UISpriteData sp = mAtlas.GetSprite(mSpriteName);
            if (sp == null) return null;
            SetAtlasSprite(sp);
        }
        return mSprite;
    }

    protected void SetAtlasSprite(UISpriteData sp)
    {
        mChanged = true;
        mSpriteSet = true;
        if (sp != null)
        {
            mSprite = sp;
            mSpriteName = mSprite.name;
        }
        else
        {
            mSpriteName = (mSprite != null) ? mSprite.name : "";
            mSprite = sp;
        }
    }

    /// <summary>Sizes the widget to the sprite's pixel size (simple and filled sprites).</summary>
    public override void MakePixelPerfect()
    {
        if (!isValid) return;
        base.MakePixelPerfect();
        if (type == Type.Tiled) return;
        UISpriteData sp = GetAtlasSprite();
        if (sp == null) return;
        if (type == Type.Simple || type == Type.Filled || !sp.hasBorder)
        {
            int x = Mathf.RoundToInt(pixelSize * (sp.width + sp.paddingLeft + sp.paddingRight));
            int y = Mathf.RoundToInt(pixelSize * (sp.height + sp.paddingTop + sp.paddingBottom));
            if ((x & 1) == 1) ++x;
            if ((y & 1) == 1) ++y;
            width = x;
            height = y;
        }
    }

    /// <summary>
    /// Returns the plain widget rectangle. NGUI's UISprite shrinks it by the sprite's padding.
    /// </summary>
    public override Vector4 drawingDimensions
    {
        get { return base.drawingDimensions; }
    }
}
