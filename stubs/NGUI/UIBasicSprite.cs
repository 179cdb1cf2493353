// Stand-in for NGUI (UI asset): UIBasicSprite, the shared part of sprite-like widgets (type, fill, flip).
using UnityEngine;

public abstract class UIBasicSprite : UIWidget
{
    public enum Type
    {
        Simple,
        Sliced,
        Tiled,
        Filled,
        Advanced,
        /// <summary>Project value: a six-cornered shape driven by SetPolygonFactor (UIProgress6D).</summary>
        Polygon,
    }

    public enum FillDirection
    {
        Horizontal,
        Vertical,
        Radial90,
        Radial180,
        Radial360,
    }

    public enum AdvancedType
    {
        Invisible,
        Sliced,
        Tiled,
    }

    public enum Flip
    {
        Nothing,
        Horizontally,
        Vertically,
        Both,
    }

    [HideInInspector][SerializeField] protected Type mType = Type.Simple;
    [HideInInspector][SerializeField] protected FillDirection mFillDirection = FillDirection.Radial360;
    [HideInInspector][SerializeField] protected float mFillAmount = 1.0f;
    [HideInInspector][SerializeField] protected bool mInvert = false;
    [HideInInspector][SerializeField] protected Flip mFlip = Flip.Nothing;

    public AdvancedType centerType = AdvancedType.Sliced;
    public AdvancedType leftType = AdvancedType.Sliced;
    public AdvancedType rightType = AdvancedType.Sliced;
    public AdvancedType bottomType = AdvancedType.Sliced;
    public AdvancedType topType = AdvancedType.Sliced;

    protected float[] mPolygonFactors = new float[6] { 1f, 1f, 1f, 1f, 1f, 1f };
    protected bool mIs5D = false;

    public virtual Type type
    {
        get { return mType; }
        set
        {
            if (mType != value)
            {
                mType = value;
                MarkAsChanged();
            }
        }
    }

    public Flip flip
    {
        get { return mFlip; }
        set
        {
            if (mFlip != value)
            {
                mFlip = value;
                MarkAsChanged();
            }
        }
    }

    public FillDirection fillDirection
    {
        get { return mFillDirection; }
        set
        {
            if (mFillDirection != value)
            {
                mFillDirection = value;
                mChanged = true;
            }
        }
    }

    public float fillAmount
    {
        get { return mFillAmount; }
        set
        {
            float val = Mathf.Clamp01(value);
            if (mFillAmount != val)
            {
                mFillAmount = val;
                mChanged = true;
            }
        }
    }

    public override int minWidth
    {
        get
        {
            if (type == Type.Sliced || type == Type.Advanced)
            {
                Vector4 b = border * pixelSize;
                int min = Mathf.RoundToInt(b.x + b.z);
                return Mathf.Max(base.minWidth, ((min & 1) == 1) ? min + 1 : min);
            }
            return base.minWidth;
        }
    }

    public override int minHeight
    {
        get
        {
            if (type == Type.Sliced || type == Type.Advanced)
            {
                Vector4 b = border * pixelSize;
                int min = Mathf.RoundToInt(b.y + b.w);
                return Mathf.Max(base.minHeight, ((min & 1) == 1) ? min + 1 : min);
            }
            return base.minHeight;
        }
    }

    public bool invert
    {
        get { return mInvert; }
        set
        {
            if (mInvert != value)
            {
                mInvert = value;
                mChanged = true;
            }
        }
    }

    public bool hasBorder
    {
        get
        {
            Vector4 br = border;
            return (br.x != 0f || br.y != 0f || br.z != 0f || br.w != 0f);
        }
    }

    public virtual bool premultipliedAlpha { get { return false; } }

    // For the widgets with a material of their own (UITexture, UI2DSprite): the material's shader,
    // else the default one, kept in mShader.
    protected Shader MaterialOrDefaultShader()
    {
        if (mMat != null) return mMat.shader;
        if (mShader == null) mShader = Shader.Find("Unlit/Transparent Colored");
        return mShader;
    }

    // True when the shader's name says premultiplied alpha; pma caches it (-1: not known yet).
    protected bool PremultipliedShader(ref int pma)
    {
        if (pma == -1)
        {
            Shader sh = shader;
            pma = (sh != null && sh.name != null && sh.name.Contains("Premultiplied")) ? 1 : 0;
        }
        return (pma == 1);
    }

    // The pixel-perfect size for the picture's w x h: odd sizes grow to even ones; only for the
    // types that show the picture whole (simple, filled, or without a border).
    protected void SetPictureSize(int w, int h)
    {
        if (type == Type.Simple || type == Type.Filled || !hasBorder)
        {
            if ((w & 1) == 1) ++w;
            if ((h & 1) == 1) ++h;
            width = w;
            height = h;
        }
    }

    public virtual float pixelSize { get { return 1f; } }

    /// <summary>Project member: the polygon shape has five corners instead of six.</summary>
    public bool Is5D
    {
        get { return mIs5D; }
        set
        {
            if (mIs5D != value)
            {
                mIs5D = value;
                MarkAsChanged();
            }
        }
    }

    /// <summary>Project member: how far (0..1) polygon corner <paramref name="index"/> reaches out.</summary>
    public void SetPolygonFactor(int index, float value)
    {
        if (index < 0 || index >= mPolygonFactors.Length) return;
        if (mPolygonFactors[index] != value)
        {
            mPolygonFactors[index] = value;
            MarkAsChanged();
        }
    }
}
