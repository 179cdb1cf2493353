// Stand-in for NGUI (UI asset): UIFont, a bitmap font (glyphs in an atlas sprite or texture) or a wrapper of a dynamic font.
using System.Collections.Generic;
using UnityEngine;

public class UIFont : MonoBehaviour
{
    [HideInInspector][SerializeField] Material mMat;
    [HideInInspector][SerializeField] Rect mUVRect = new Rect(0f, 0f, 1f, 1f);
    [HideInInspector][SerializeField] BMFont mFont = new BMFont();
    [HideInInspector][SerializeField] UIAtlas mAtlas;
    [HideInInspector][SerializeField] UIFont mReplacement;
    [HideInInspector][SerializeField] List<BMSymbol> mSymbols = new List<BMSymbol>();
    [HideInInspector][SerializeField] Font mDynamicFont;
    [HideInInspector][SerializeField] int mDynamicFontSize = 16;
    [HideInInspector][SerializeField] FontStyle mDynamicFontStyle = FontStyle.Normal;

    [System.NonSerialized] UISpriteData mSprite = null;
    int mPMA = -1;
    int mPacked = -1;

    public BMFont bmFont
    {
        get { return (mReplacement != null) ? mReplacement.bmFont : mFont; }
        set { if (mReplacement != null) mReplacement.bmFont = value; else mFont = value; }
    }

    public int texWidth
    {
        get { return (mReplacement != null) ? mReplacement.texWidth : ((mFont != null) ? mFont.texWidth : 1); }
        set { if (mReplacement != null) mReplacement.texWidth = value; else if (mFont != null) mFont.texWidth = value; }
    }

    public int texHeight
    {
        get { return (mReplacement != null) ? mReplacement.texHeight : ((mFont != null) ? mFont.texHeight : 1); }
        set { if (mReplacement != null) mReplacement.texHeight = value; else if (mFont != null) mFont.texHeight = value; }
    }

    public bool hasSymbols { get { return (mReplacement != null) ? mReplacement.hasSymbols : (mSymbols != null && mSymbols.Count != 0); } }

    public List<BMSymbol> symbols { get { return (mReplacement != null) ? mReplacement.symbols : mSymbols; } }

    public UIAtlas atlas
    {
        get { return (mReplacement != null) ? mReplacement.atlas : mAtlas; }
        set
        {
            if (mReplacement != null)
            {
                mReplacement.atlas = value;
            }
            else if (mAtlas != value)
            {
                mPMA = -1;
                mAtlas = value;
                if (mAtlas != null)
                {
                    mMat = mAtlas.spriteMaterial;
                    if (sprite != null) mUVRect = new Rect(mSprite.x, mSprite.y, mSprite.width, mSprite.height);
                }
                MarkAsChanged();
            }
        }
    }

    public Material material
    {
        get
        {
            if (mReplacement != null) return mReplacement.material;
            if (mAtlas != null) return mAtlas.spriteMaterial;
            if (mMat != null)
            {
                if (mDynamicFont != null && mMat != mDynamicFont.material) mMat.mainTexture = mDynamicFont.material.mainTexture;
                return mMat;
            }
            if (mDynamicFont != null) return mDynamicFont.material;
            return null;
        }
        set
        {
            if (mReplacement != null) mReplacement.material = value;
            else if (mMat != value)
            {
                mPMA = -1;
                mMat = value;
                MarkAsChanged();
            }
        }
    }

    public bool premultipliedAlphaShader
    {
        get
        {
            if (mReplacement != null) return mReplacement.premultipliedAlphaShader;
            if (mAtlas != null) return mAtlas.premultipliedAlpha;
            if (mPMA == -1)
            {
                mPMA = ShaderNameHas("Premultiplied");
            }
            return (mPMA == 1);
        }
    }

    public bool packedFontShader
    {
        get
        {
            if (mReplacement != null) return mReplacement.packedFontShader;
            if (mAtlas != null) return false;
            if (mPacked == -1)
            {
                mPacked = ShaderNameHas("Packed");
            }
            return (mPacked == 1);
        }
    }

    // 1 when the material's shader name holds word, else 0.
    int ShaderNameHas(string word)
    {
        Material mat = material;
        return (mat != null && mat.shader != null && mat.shader.name != null && mat.shader.name.Contains(word)) ? 1 : 0;
    }

    public Texture2D texture
    {
        get
        {
            if (mReplacement != null) return mReplacement.texture;
            Material mat = material;
            return (mat != null) ? mat.mainTexture as Texture2D : null;
        }
    }

    public Rect uvRect
    {
        get
        {
            if (mReplacement != null) return mReplacement.uvRect;
            return (mAtlas != null && sprite != null) ? mUVRect : new Rect(0f, 0f, 1f, 1f);
        }
        set
        {
            if (mReplacement != null) mReplacement.uvRect = value;
            else if (sprite == null && mUVRect != value)
            {
                mUVRect = value;
                MarkAsChanged();
            }
        }
    }

    public string spriteName
    {
        get { return (mReplacement != null) ? mReplacement.spriteName : mFont.spriteName; }
        set
        {
            if (mReplacement != null) mReplacement.spriteName = value;
            else if (mFont.spriteName != value)
            {
                mFont.spriteName = value;
                mSprite = null;
                MarkAsChanged();
            }
        }
    }

    public bool isValid { get { return mDynamicFont != null || mFont.isValid; } }

    [System.Obsolete("Use UIFont.defaultSize instead")]
    public int size { get { return defaultSize; } set { defaultSize = value; } }

    public int defaultSize
    {
        get
        {
            if (mReplacement != null) return mReplacement.defaultSize;
            if (isDynamic || mFont == null) return mDynamicFontSize;
            return mFont.charSize;
        }
        set
        {
            if (mReplacement != null) mReplacement.defaultSize = value;
            else mDynamicFontSize = value;
        }
    }

    /// <summary>The atlas sprite holding the glyphs, when the font lives in an atlas.</summary>
    public UISpriteData sprite
    {
        get
        {
            if (mReplacement != null) return mReplacement.sprite;
            if (mSprite == null && mAtlas != null && !string.IsNullOrEmpty(mFont.spriteName))
            {
                mSprite = mAtlas.GetSprite(mFont.spriteName);
                if (mSprite == null) mSprite = mAtlas.GetSprite(name);
            }
            // In this stub, mUVRect is not updated and mFont.spriteName is not cleared after this
            // lookup, unlike NGUI, which does both. uvRect then stays at whatever rect was last
            // stored.
            return mSprite;
        }
    }

    public UIFont replacement
    {
        get { return mReplacement; }
        set
        {
            UIFont rep = value;
            if (rep == this) rep = null;
            if (mReplacement != rep)
            {
                if (rep != null && rep.replacement == this) rep.replacement = null;
                if (mReplacement != null) MarkAsChanged();
                mReplacement = rep;
                if (rep != null)
                {
                    mPMA = -1;
                    mMat = null;
                    mFont = null;
                    mDynamicFont = null;
                }
                MarkAsChanged();
            }
        }
    }

    public bool isDynamic { get { return (mReplacement != null) ? mReplacement.isDynamic : (mDynamicFont != null); } }

    public Font dynamicFont
    {
        get { return (mReplacement != null) ? mReplacement.dynamicFont : mDynamicFont; }
        set
        {
            if (mReplacement != null) mReplacement.dynamicFont = value;
            else if (mDynamicFont != value)
            {
                mDynamicFont = value;
                MarkAsChanged();
            }
        }
    }

    public FontStyle dynamicFontStyle
    {
        get { return (mReplacement != null) ? mReplacement.dynamicFontStyle : mDynamicFontStyle; }
        set
        {
            if (mReplacement != null) mReplacement.dynamicFontStyle = value;
            else if (mDynamicFontStyle != value)
            {
                mDynamicFontStyle = value;
                MarkAsChanged();
            }
        }
    }

    bool References(UIFont font)
    {
        if (font == null) return false;
        if (font == this) return true;
        return (mReplacement != null) ? mReplacement.References(font) : false;
    }

    public static bool CheckIfRelated(UIFont a, UIFont b)
    {
        if (a == null || b == null) return false;
        return a == b || a.References(b) || b.References(a);
    }

    /// <summary>Tells the labels using this font to rebuild.</summary>
    public void MarkAsChanged()
    {
        if (mReplacement != null) mReplacement.MarkAsChanged();
        mSprite = null;
        UILabel[] labels = NGUITools.FindActive<UILabel>();
        for (int i = 0, imax = labels.Length; i < imax; ++i)
        {
            UILabel lbl = labels[i];
            if (lbl.enabled && NGUITools.GetActive(lbl.gameObject) && CheckIfRelated(this, lbl.bitmapFont))
            {
                lbl.MarkAsChanged();
            }
        }
        for (int i = 0, imax = mSymbols.Count; i < imax; ++i) mSymbols[i].MarkAsChanged();
    }

    public BMSymbol AddSymbol(string sequence, string spriteName)
    {
        BMSymbol symbol = GetSymbol(sequence, true);
        symbol.spriteName = spriteName;
        MarkAsChanged();
        return symbol;
    }

    public void RemoveSymbol(string sequence)
    {
        BMSymbol symbol = GetSymbol(sequence, false);
        if (symbol != null) symbols.Remove(symbol);
        MarkAsChanged();
    }

    BMSymbol GetSymbol(string sequence, bool createIfMissing)
    {
        for (int i = 0, imax = mSymbols.Count; i < imax; ++i)
        {
            BMSymbol sym = mSymbols[i];
            if (sym.sequence == sequence) return sym;
        }
        if (createIfMissing)
        {
            BMSymbol sym = new BMSymbol();
            sym.sequence = sequence;
            mSymbols.Add(sym);
            return sym;
        }
        return null;
    }
}
