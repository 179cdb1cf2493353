// Stand-in for NGUI (UI asset): UI2DSprite, a widget showing a Unity Sprite.
using UnityEngine;

public class UI2DSprite : UIBasicSprite
{
    [HideInInspector][SerializeField] Sprite mSprite;
    [HideInInspector][SerializeField] Vector4 mBorder = Vector4.zero;

    [System.NonSerialized] int mPMA = -1;

    public Sprite sprite2D
    {
        get { return mSprite; }
        set
        {
            if (mSprite != value)
            {
                RemoveFromPanel();
                mSprite = value;
                MarkAsChanged();
            }
        }
    }

    public override Material material
    {
        get { return mMat; }
        set
        {
            if (mMat != value)
            {
                RemoveFromPanel();
                mMat = value;
                mPMA = -1;
                MarkAsChanged();
            }
        }
    }

    public override Shader shader
    {
        get { return MaterialOrDefaultShader(); }
        set
        {
            if (mShader != value)
            {
                RemoveFromPanel();
                mShader = value;
                if (mMat == null)
                {
                    mPMA = -1;
                    MarkAsChanged();
                }
            }
        }
    }

    public override Texture mainTexture
    {
        get
        {
            if (mSprite != null) return mSprite.texture;
            if (mMat != null) return mMat.mainTexture;
            return null;
        }
        set { }
    }

    public override bool premultipliedAlpha
    {
        get { return PremultipliedShader(ref mPMA); }
    }

    public override Vector4 border
    {
        get { return mBorder; }
        set
        {
            if (mBorder != value)
            {
                mBorder = value;
                MarkAsChanged();
            }
        }
    }

    public override Vector4 drawingDimensions
    {
        // This stub returns the base widget's rectangle unchanged, whereas NGUI's UI2DSprite
        // adjusts the drawn rectangle for the padding around its sprite.
        get { return base.drawingDimensions; }
    }

    /// <summary>Sizes the widget to the sprite's rectangle.</summary>
    public override void MakePixelPerfect()
    {
        base.MakePixelPerfect();
        if (mSprite == null) return;
        Rect rect = mSprite.rect;
        SetPictureSize(Mathf.RoundToInt(rect.width), Mathf.RoundToInt(rect.height));
    }
}
