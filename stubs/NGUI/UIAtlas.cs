// Stand-in for NGUI (UI asset): UIAtlas, a material plus the list of sprites cut from its texture
// (project members alone, stamp, externalMaterialImagePath, SetExternalMaterial included).
using System.Collections.Generic;
using UnityEngine;

public class UIAtlas : MonoBehaviour
{
    [HideInInspector][SerializeField] Material material;
    [HideInInspector][SerializeField] List<UISpriteData> mSprites = new List<UISpriteData>();
    [HideInInspector][SerializeField] float mPixelSize = 1f;
    [HideInInspector][SerializeField] UIAtlas mReplacement;

    /// <summary>Project members: the atlas stands alone (shares no material), and a stamp the scripts set (e.g. last use).</summary>
    [HideInInspector][SerializeField] bool mAlone = false;
    [HideInInspector][SerializeField] int mStamp = 0;
    [HideInInspector][SerializeField] string mExternalMaterialImagePath;

    int mPMA = -1;
    Dictionary<string, int> mSpriteIndices = new Dictionary<string, int>();

    public Material spriteMaterial
    {
        get { return (mReplacement != null) ? mReplacement.spriteMaterial : material; }
        set
        {
            if (mReplacement != null)
            {
                mReplacement.spriteMaterial = value;
            }
            else if (material != value)
            {
                material = value;
                mPMA = -1;
                MarkAsChanged();
            }
        }
    }

    public bool premultipliedAlpha
    {
        get
        {
            if (mReplacement != null) return mReplacement.premultipliedAlpha;
            if (mPMA == -1)
            {
                Material mat = spriteMaterial;
                mPMA = (mat != null && mat.shader != null && mat.shader.name != null && mat.shader.name.Contains("Premultiplied")) ? 1 : 0;
            }
            return (mPMA == 1);
        }
    }

    public List<UISpriteData> spriteList
    {
        get { return (mReplacement != null) ? mReplacement.spriteList : mSprites; }
        set
        {
            if (mReplacement != null) mReplacement.spriteList = value;
            else
            {
                mSprites = value;
                mSpriteIndices.Clear();
            }
        }
    }

    public Texture texture
    {
        get { return (mReplacement != null) ? mReplacement.texture : (material != null ? material.mainTexture : null); }
    }

    public float pixelSize
    {
        get { return (mReplacement != null) ? mReplacement.pixelSize : mPixelSize; }
        set
        {
            if (mReplacement != null) mReplacement.pixelSize = value;
            else
            {
                float val = Mathf.Clamp(value, 0.25f, 4f);
                if (mPixelSize != val)
                {
                    mPixelSize = val;
                    MarkAsChanged();
                }
            }
        }
    }

    public UIAtlas replacement
    {
        get { return mReplacement; }
        set
        {
            UIAtlas rep = value;
            if (rep == this) rep = null;
            if (mReplacement != rep)
            {
                if (rep != null && rep.replacement == this) rep.replacement = null;
                if (mReplacement != null) MarkAsChanged();
                mReplacement = rep;
                if (rep != null) material = null;
                MarkAsChanged();
            }
        }
    }

    public bool alone
    {
        get { return mAlone; }
        set { mAlone = value; }
    }

    public int stamp
    {
        get { return mStamp; }
        set { mStamp = value; }
    }

    /// <summary>Project member: where the texture of an externally supplied material came from.</summary>
    public string externalMaterialImagePath { get { return mExternalMaterialImagePath; } }

    /// <summary>Project member: uses a material made elsewhere (its texture loaded from imagePath).</summary>
    public void SetExternalMaterial(Material mat, string imagePath)
    {
        mExternalMaterialImagePath = imagePath;
        spriteMaterial = mat;
    }

    /// <summary>The sprite with the given name, or null.</summary>
    public UISpriteData GetSprite(string name)
    {
        if (mReplacement != null) return mReplacement.GetSprite(name);
        if (string.IsNullOrEmpty(name)) return null;
        if (mSprites == null) return null;
        if (mSpriteIndices.Count == 0) MarkSpriteListAsChanged();

        int index;
        if (mSpriteIndices.TryGetValue(name, out index))
        {
            if (index > -1 && index < mSprites.Count && mSprites[index] != null && mSprites[index].name == name) return mSprites[index];
            MarkSpriteListAsChanged();
            return mSpriteIndices.TryGetValue(name, out index) ? mSprites[index] : null;
        }

        for (int i = 0, imax = mSprites.Count; i < imax; ++i)
        {
            UISpriteData s = mSprites[i];
            if (s != null && !string.IsNullOrEmpty(s.name) && name == s.name)
            {
                MarkSpriteListAsChanged();
                return s;
            }
        }
        return null;
    }

    public void MarkSpriteListAsChanged()
    {
        mSpriteIndices.Clear();
        if (mSprites == null) return;
        for (int i = 0, imax = mSprites.Count; i < imax; ++i)
        {
            UISpriteData s = mSprites[i];
            if (s != null && s.name != null) mSpriteIndices[s.name] = i;
        }
    }

    public void SortAlphabetically()
    {
        mSprites.Sort(delegate (UISpriteData s1, UISpriteData s2) { return string.CompareOrdinal(s1.name, s2.name); });
        MarkSpriteListAsChanged();
    }

    public BetterList<string> GetListOfSprites()
    {
        if (mReplacement != null) return mReplacement.GetListOfSprites();
        BetterList<string> list = new BetterList<string>();
        for (int i = 0, imax = mSprites.Count; i < imax; ++i)
        {
            UISpriteData s = mSprites[i];
            if (s != null && !string.IsNullOrEmpty(s.name)) list.Add(s.name);
        }
        return list;
    }

    bool References(UIAtlas atlas)
    {
        if (atlas == null) return false;
        if (atlas == this) return true;
        return (mReplacement != null) ? mReplacement.References(atlas) : false;
    }

    /// <summary>Whether the two atlases are the same or one replaces the other.</summary>
    public static bool CheckIfRelated(UIAtlas a, UIAtlas b)
    {
        if (a == null || b == null) return false;
        return a == b || a.References(b) || b.References(a);
    }

    /// <summary>Tells every sprite and label using this atlas to rebuild.</summary>
    public void MarkAsChanged()
    {
        // This stub refreshes only the active sprites and fonts tied to a related atlas, whereas
        // NGUI's UIAtlas also reassigns the bitmap font of active labels whose font uses such an
        // atlas.
        if (mReplacement != null) mReplacement.MarkAsChanged();
        UISprite[] list = NGUITools.FindActive<UISprite>();
        for (int i = 0, imax = list.Length; i < imax; ++i)
        {
            UISprite sp = list[i];
            if (CheckIfRelated(this, sp.atlas))
            {
                UIAtlas atl = sp.atlas;
                sp.atlas = null;
                sp.atlas = atl;
            }
        }
        UIFont[] fonts = NGUITools.FindActive<UIFont>();
        for (int i = 0, imax = fonts.Length; i < imax; ++i)
        {
            UIFont font = fonts[i];
            if (CheckIfRelated(this, font.atlas))
            {
                UIAtlas atl = font.atlas;
                font.atlas = null;
                font.atlas = atl;
            }
        }
    }
}
