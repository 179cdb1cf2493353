// Stand-in for NGUI (UI asset): UITexture, a widget showing a whole texture (mRect is protected: UIScreenTexture writes it).
using UnityEngine;

public class UITexture : UIBasicSprite
{
    [HideInInspector][SerializeField] protected Rect mRect = new Rect(0f, 0f, 1f, 1f);
    [HideInInspector][SerializeField] protected Texture mTexture;
    [HideInInspector][SerializeField] protected Vector4 mBorder = Vector4.zero;
    [HideInInspector][SerializeField] protected bool mFixedAspect = false;

    [System.NonSerialized] int mPMA = -1;

    public override Texture mainTexture
    {
        get
        {
            if (mTexture != null) return mTexture;
            if (mMat != null) return mMat.mainTexture;
            return null;
        }
        set
        {
            if (mTexture != value)
            {
                RemoveFromPanel();
                mTexture = value;
                mPMA = -1;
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
                mShader = null;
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
                mPMA = -1;
                mMat = null;
                MarkAsChanged();
            }
        }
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

    public Rect uvRect
    {
        get { return mRect; }
        set
        {
            if (mRect != value)
            {
                mRect = value;
                MarkAsChanged();
            }
        }
    }

    public override Vector4 drawingDimensions
    {
        // Returns the plain widget rectangle, so mFixedAspect has no effect here. NGUI's UITexture
        // fits the rectangle to the texture's aspect when fixed aspect is on.
        get { return base.drawingDimensions; }
    }

    public override void MakePixelPerfect()
    {
        base.MakePixelPerfect();
        if (type == Type.Tiled) return;
        Texture tex = mainTexture;
        if (tex == null) return;
        SetPictureSize(tex.width, tex.height);
    }

    protected override void OnEnable()
    {
        base.OnEnable();
    }

    protected override void OnDisable()
    {
        base.OnDisable();
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
    }
}
