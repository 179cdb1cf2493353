// Stand-in for NGUI (UI asset): BMSymbol, a character sequence shown as an atlas sprite (emoticons).
using UnityEngine;

[System.Serializable]
public class BMSymbol
{
    public string sequence;
    public string spriteName;

    UISpriteData mSprite = null;
    bool mIsValid = false;
    int mLength = 0;
    int mOffsetX = 0;
    int mOffsetY = 0;
    int mWidth = 0;
    int mHeight = 0;
    int mAdvance = 0;
    Rect mUV;

    public int length { get { if (mLength == 0) mLength = (sequence != null) ? sequence.Length : 0; return mLength; } }
    public int offsetX { get { return mOffsetX; } }
    public int offsetY { get { return mOffsetY; } }
    public int width { get { return mWidth; } }
    public int height { get { return mHeight; } }
    public int advance { get { return mAdvance; } }
    public Rect uvRect { get { return mUV; } }

    public void MarkAsChanged() { mIsValid = false; }

    /// <summary>Looks the sprite up in the atlas and takes its size; false when it is missing.</summary>
    public bool Validate(UIAtlas atlas)
    {
        if (atlas == null) return false;
        if (!mIsValid)
        {
            if (string.IsNullOrEmpty(spriteName)) return false;
            mSprite = (atlas != null) ? atlas.GetSprite(spriteName) : null;
            if (mSprite != null)
            {
                Texture tex = atlas.texture;
                if (tex == null)
                {
                    mSprite = null;
                }
                else
                {
                    mUV = new Rect(mSprite.x, mSprite.y, mSprite.width, mSprite.height);
                    if (tex.width > 0 && tex.height > 0)
                    {
                        mUV = new Rect(mUV.x / tex.width, 1f - (mUV.y + mUV.height) / tex.height, mUV.width / tex.width, mUV.height / tex.height);
                    }
                    mOffsetX = mSprite.paddingLeft;
                    mOffsetY = mSprite.paddingTop;
                    mWidth = mSprite.width;
                    mHeight = mSprite.height;
                    mAdvance = mSprite.width + (mSprite.paddingLeft + mSprite.paddingRight);
                    mIsValid = true;
                }
            }
        }
        return (mSprite != null);
    }
}
