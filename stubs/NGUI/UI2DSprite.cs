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
        get
        {
            if (mMat != null) return mMat.shader;
            if (mShader == null) mShader = Shader.Find("Unlit/Transparent Colored");
            return mShader;
        }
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
        get
        {
            if (mPMA == -1)
            {
                Shader sh = shader;
                mPMA = (sh != null && sh.name != null && sh.name.Contains("Premultiplied")) ? 1 : 0;
            }
            return (mPMA == 1);
        }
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
        get { return base.drawingDimensions; }
    }

    /// <summary>Sizes the widget to the sprite's rectangle.</summary>
    public override void MakePixelPerfect()
    {
        base.MakePixelPerfect();
        if (mSprite == null) return;
        if (type == Type.Simple || type == Type.Filled || !hasBorder)
        {
            Rect rect = mSprite.rect;
            int w = Mathf.RoundToInt(rect.width);
            int h = Mathf.RoundToInt(rect.height);
            if ((w & 1) == 1) ++w;
            if ((h & 1) == 1) ++h;
            width = w;
            height = h;
        }
    }
}
