// Stand-in for NGUI (UI asset): BMFont, the glyph table of a bitmap font.
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class BMFont
{
    [HideInInspector][SerializeField] int mSize = 16;
    [HideInInspector][SerializeField] int mBase = 0;
    [HideInInspector][SerializeField] int mWidth = 0;
    [HideInInspector][SerializeField] int mHeight = 0;
    [HideInInspector][SerializeField] string mSpriteName;
    [HideInInspector][SerializeField] List<BMGlyph> mSaved = new List<BMGlyph>();

    Dictionary<int, BMGlyph> mDict = new Dictionary<int, BMGlyph>();

    public bool isValid { get { return (mSaved.Count > 0); } }
    public int charSize { get { return mSize; } set { mSize = value; } }
    public int baseOffset { get { return mBase; } set { mBase = value; } }
    public int texWidth { get { return mWidth; } set { mWidth = value; } }
    public int texHeight { get { return mHeight; } set { mHeight = value; } }
    public int glyphCount { get { return isValid ? mSaved.Count : 0; } }
    public string spriteName { get { return mSpriteName; } set { mSpriteName = value; } }
    public List<BMGlyph> glyphs { get { return mSaved; } }

    /// <summary>The glyph for the character; with createIfMissing a new one is added.</summary>
    public BMGlyph GetGlyph(int index, bool createIfMissing)
    {
        BMGlyph glyph = null;
        if (mDict.Count == 0)
        {
            for (int i = 0, imax = mSaved.Count; i < imax; ++i)
            {
                BMGlyph bmg = mSaved[i];
                // Duplicate saved indexes overwrite each other here, and the last one wins. NGUI
                // fills this dictionary with Add, which throws ArgumentException on a duplicate.
                mDict[bmg.index] = bmg;
            }
        }
        if (!mDict.TryGetValue(index, out glyph) && createIfMissing)
        {
            glyph = new BMGlyph();
            glyph.index = index;
            mSaved.Add(glyph);
            mDict[index] = glyph;
        }
        return glyph;
    }

    public BMGlyph GetGlyph(int index) { return GetGlyph(index, false); }

    public void Clear()
    {
        mDict.Clear();
        mSaved.Clear();
    }

    public void Trim(int xMin, int yMin, int xMax, int yMax)
    {
        if (isValid)
        {
            for (int i = 0, imax = mSaved.Count; i < imax; ++i)
            {
                BMGlyph glyph = mSaved[i];
                if (glyph != null) glyph.Trim(xMin, yMin, xMax, yMax);
            }
        }
    }
}
