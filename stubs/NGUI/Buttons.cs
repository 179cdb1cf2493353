// Stand-in for NGUI (UI asset): the button components (colour, sprite, offset, rotation, scale,
// activate, message, image button) plus the project's UIButtonColorExt. They react to the
// OnHover/OnPress/OnClick messages the event system sends; nothing is drawn.
using System.Collections.Generic;
using UnityEngine;

public class UIButtonColor : UIWidgetContainer
{
    public enum State
    {
        Normal,
        Hover,
        Pressed,
        Disabled,
    }

    public GameObject tweenTarget;
    public Color hover = new Color(225f / 255f, 200f / 255f, 150f / 255f, 1f);
    public Color pressed = new Color(183f / 255f, 163f / 255f, 123f / 255f, 1f);
    public Color disabledColor = new Color(0.5f, 0.5f, 0.5f, 1f);
    public float duration = 0.2f;

    protected Color mDefaultColor = Color.white;
    protected bool mInitDone;
    protected UIWidget mWidget;
    protected State mState = State.Normal;
    protected bool mIsHovered;

    public State state
    {
        get { return mState; }
        set { SetState(value, false); }
    }

    public Color defaultColor
    {
        get
        {
            if (!mInitDone) OnInit();
            return mDefaultColor;
        }
        set
        {
            if (!mInitDone) OnInit();
            mDefaultColor = value;
        }
    }

    public virtual bool isEnabled
    {
        get { return enabled; }
        set { enabled = value; }
    }

    protected virtual void Awake()
    {
        if (!mInitDone) OnInit();
    }

    protected virtual void OnInit()
    {
        mInitDone = true;
        if (tweenTarget == null) tweenTarget = gameObject;
        mWidget = tweenTarget.GetComponent<UIWidget>();
        // Only a UIWidget supplies the default colour here. NGUI falls back to a Renderer's
        // material colour or a Light's colour, so such targets stay white in this stub.
        if (mWidget != null) mDefaultColor = mWidget.color;
    }

    protected virtual void OnEnable()
    {
        if (!mInitDone) OnInit();
        if (!isEnabled) SetState(State.Disabled, true);
        else SetState(mIsHovered ? State.Hover : State.Normal, true);
    }

    protected virtual void OnDisable()
    {
        if (mInitDone && tweenTarget != null)
        {
            SetState(State.Normal, true);
            mIsHovered = false;
        }
    }

    protected virtual void OnHover(bool isOver)
    {
        if (!isEnabled) return;
        mIsHovered = isOver;
        if (mState != State.Pressed) SetState(isOver ? State.Hover : State.Normal, false);
    }

    protected virtual void OnPress(bool isPressed)
    {
        if (!isEnabled) return;
        if (isPressed) SetState(State.Pressed, false);
        else SetState(mIsHovered ? State.Hover : State.Normal, false);
    }

    public virtual void SetState(State state, bool instant)
    {
        if (!mInitDone) OnInit();
        // The colour is applied again even when the state is unchanged. NGUI's SetState does
        // nothing in that case.
        mState = state;
        Color c = mDefaultColor;
        if (state == State.Hover) c = hover;
        else if (state == State.Pressed) c = pressed;
        else if (state == State.Disabled) c = disabledColor;
        if (tweenTarget == null) return;
        if (instant || duration <= 0f)
        {
            // Only a UIWidget is recoloured instantly. NGUI instead begins a TweenColor and jumps
            // it to its end, which also stops a tween already running; here a running TweenColor
            // is left alone.
            if (mWidget != null) mWidget.color = c;
        }
        else
        {
            TweenColor.Begin(tweenTarget, duration, c);
        }
    }
}

public class UIButton : UIButtonColor
{
    // The button whose onClick list is running.
    public static UIButton current;

    public bool dragHighlight;
    public string hoverSprite;
    public string pressedSprite;
    public string disabledSprite;
    public Sprite hoverSprite2D;
    public Sprite pressedSprite2D;
    public Sprite disabledSprite2D;
    /// <summary>
    /// Ignored in this stub. NGUI makes the sprite pixel-perfect after each sprite change when this
    /// is set.
    /// </summary>
    public bool pixelSnap;
    // Project member: when set, state changes leave the sprite alone.
    public bool donotSetSprite;
    public List<EventDelegate> onClick = new List<EventDelegate>();

    string mNormalSprite;
    Sprite mNormalSprite2D;
    UISprite mSprite;
    UI2DSprite mSprite2D;

    public string normalSprite
    {
        get
        {
            if (!mInitDone) OnInit();
            return mNormalSprite;
        }
        set
        {
            if (!mInitDone) OnInit();
            mNormalSprite = value;
            if (mSprite != null && mState == State.Normal && !donotSetSprite) mSprite.spriteName = value;
        }
    }

    public Sprite normalSprite2D
    {
        get
        {
            if (!mInitDone) OnInit();
            return mNormalSprite2D;
        }
        set
        {
            if (!mInitDone) OnInit();
            mNormalSprite2D = value;
            if (mSprite2D != null && mState == State.Normal && !donotSetSprite) mSprite2D.sprite2D = value;
        }
    }

    public override bool isEnabled
    {
        get
        {
            // Having no Collider counts as enabled here. NGUI's UIButton returns false unless an
            // enabled Collider or Collider2D is present.
            if (!enabled) return false;
            Collider col = GetComponent<Collider>();
            return col == null || col.enabled;
        }
        set
        {
            if (isEnabled == value) return;
            Collider col = GetComponent<Collider>();
            if (col != null) col.enabled = value;
            else enabled = value;
            SetState(value ? State.Normal : State.Disabled, false);
        }
    }

    protected override void OnInit()
    {
        base.OnInit();
        mSprite = mWidget as UISprite;
        mSprite2D = mWidget as UI2DSprite;
        if (mSprite != null) mNormalSprite = mSprite.spriteName;
        if (mSprite2D != null) mNormalSprite2D = mSprite2D.sprite2D;
    }

    protected virtual void OnClick()
    {
        // NGUI also ignores clicks from the right and middle mouse buttons. This stub runs onClick
        // for every OnClick message.
        if (current == null && isEnabled)
        {
            current = this;
            EventDelegate.Execute(onClick);
            current = null;
        }
    }

    public override void SetState(State state, bool immediate)
    {
        base.SetState(state, immediate);
        if (donotSetSprite) return;
        if (mSprite != null)
        {
            string name = mNormalSprite;
            if (state == State.Hover && !string.IsNullOrEmpty(hoverSprite)) name = hoverSprite;
            else if (state == State.Pressed && !string.IsNullOrEmpty(pressedSprite)) name = pressedSprite;
            else if (state == State.Disabled && !string.IsNullOrEmpty(disabledSprite)) name = disabledSprite;
            if (!string.IsNullOrEmpty(name)) mSprite.spriteName = name;
        }
        else if (mSprite2D != null)
        {
            Sprite sp = mNormalSprite2D;
            if (state == State.Hover && hoverSprite2D != null) sp = hoverSprite2D;
            else if (state == State.Pressed && pressedSprite2D != null) sp = pressedSprite2D;
            else if (state == State.Disabled && disabledSprite2D != null) sp = disabledSprite2D;
            if (sp != null) mSprite2D.sprite2D = sp;
        }
    }
}

// Project component: tints a list of targets (instead of one) on hover and press.
public class UIButtonColorExt : MonoBehaviour
{
    public List<GameObject> tweenTargets = new List<GameObject>();
    public Color defaultColor = Color.white;
    public Color hover = new Color(225f / 255f, 200f / 255f, 150f / 255f, 1f);
    public Color pressed = new Color(183f / 255f, 163f / 255f, 123f / 255f, 1f);
    public float duration = 0.2f;

    bool mIsHovered;

    void OnDisable()
    {
        mIsHovered = false;
        Apply(defaultColor, true);
    }

    void OnHover(bool isOver)
    {
        if (!enabled) return;
        mIsHovered = isOver;
        Apply(isOver ? hover : defaultColor, false);
    }

    void OnPress(bool isPressed)
    {
        if (!enabled) return;
        Apply(isPressed ? pressed : (mIsHovered ? hover : defaultColor), false);
    }

    void Apply(Color c, bool instant)
    {
        if (tweenTargets == null) return;
        foreach (GameObject go in tweenTargets)
        {
            if (go == null) continue;
            if (instant || duration <= 0f)
            {
                UIWidget w = go.GetComponent<UIWidget>();
                if (w != null) w.color = c;
            }
            else
            {
                TweenColor.Begin(go, duration, c);
            }
        }
    }
}

/// <summary>
/// Unlike NGUI, no OnEnable or OnDisable puts the target back at its start position. Hover after a
/// release comes from the last OnHover instead of UICamera. The same holds for the rotation and
/// scale buttons below.
/// </summary>
public class UIButtonOffset : MonoBehaviour
{
    public Transform tweenTarget;
    public Vector3 hover = Vector3.zero;
    public Vector3 pressed = new Vector3(2f, -2f, 0f);
    public float duration = 0.2f;

    Vector3 mPos;
    bool mStarted;
    bool mIsHovered;

    void Start()
    {
        if (mStarted) return;
        mStarted = true;
        if (tweenTarget == null) tweenTarget = transform;
        mPos = tweenTarget.localPosition;
    }

    void OnPress(bool isPressed)
    {
        if (!enabled) return;
        Start();
        TweenPosition.Begin(tweenTarget.gameObject, duration,
            isPressed ? mPos + pressed : (mIsHovered ? mPos + hover : mPos));
    }

    void OnHover(bool isOver)
    {
        if (!enabled) return;
        Start();
        mIsHovered = isOver;
        TweenPosition.Begin(tweenTarget.gameObject, duration, isOver ? mPos + hover : mPos);
    }
}

public class UIButtonRotation : MonoBehaviour
{
    public Transform tweenTarget;
    public Vector3 hover = Vector3.zero;
    public Vector3 pressed = Vector3.zero;
    public float duration = 0.2f;

    Quaternion mRot;
    bool mStarted;
    bool mIsHovered;

    void Start()
    {
        if (mStarted) return;
        mStarted = true;
        if (tweenTarget == null) tweenTarget = transform;
        mRot = tweenTarget.localRotation;
    }

    void OnPress(bool isPressed)
    {
        if (!enabled) return;
        Start();
        Vector3 angles = isPressed ? pressed : (mIsHovered ? hover : Vector3.zero);
        TweenRotation.Begin(tweenTarget.gameObject, duration, mRot * Quaternion.Euler(angles));
    }

    void OnHover(bool isOver)
    {
        if (!enabled) return;
        Start();
        mIsHovered = isOver;
        TweenRotation.Begin(tweenTarget.gameObject, duration, isOver ? mRot * Quaternion.Euler(hover) : mRot);
    }
}

public class UIButtonScale : MonoBehaviour
{
    public Transform tweenTarget;
    public Vector3 hover = new Vector3(1.1f, 1.1f, 1.1f);
    public Vector3 pressed = new Vector3(1.05f, 1.05f, 1.05f);
    public float duration = 0.2f;

    Vector3 mScale;
    bool mStarted;
    bool mIsHovered;

    void Start()
    {
        if (mStarted) return;
        mStarted = true;
        if (tweenTarget == null) tweenTarget = transform;
        mScale = tweenTarget.localScale;
    }

    void OnPress(bool isPressed)
    {
        if (!enabled) return;
        Start();
        ScaleTo(isPressed ? pressed : (mIsHovered ? hover : Vector3.one));
    }

    void OnHover(bool isOver)
    {
        if (!enabled) return;
        Start();
        mIsHovered = isOver;
        ScaleTo(isOver ? hover : Vector3.one);
    }

    // Tweens to the start scale times s, axis by axis.
    void ScaleTo(Vector3 s)
    {
        TweenScale.Begin(tweenTarget.gameObject, duration, new Vector3(mScale.x * s.x, mScale.y * s.y, mScale.z * s.z));
    }
}

public class UIButtonActivate : MonoBehaviour
{
    public GameObject target;
    public bool state = true;

    void OnClick()
    {
        if (target != null) NGUITools.SetActive(target, state);
    }
}

public class UIButtonMessage : MonoBehaviour
{
    public enum Trigger
    {
        OnClick,
        OnMouseOver,
        OnMouseOut,
        OnPress,
        OnRelease,
        OnDoubleClick,
    }

    public GameObject target;
    public string functionName;
    public Trigger trigger = Trigger.OnClick;
    public bool includeChildren;

    void OnHover(bool isOver)
    {
        if ((isOver && trigger == Trigger.OnMouseOver) || (!isOver && trigger == Trigger.OnMouseOut)) Send();
    }

    void OnPress(bool isPressed)
    {
        if ((isPressed && trigger == Trigger.OnPress) || (!isPressed && trigger == Trigger.OnRelease)) Send();
    }

    void OnClick()
    {
        if (trigger == Trigger.OnClick) Send();
    }

    void OnDoubleClick()
    {
        if (trigger == Trigger.OnDoubleClick) Send();
    }

    void Send()
    {
        if (!enabled || string.IsNullOrEmpty(functionName)) return;
        GameObject go = target != null ? target : gameObject;
        if (includeChildren)
        {
            Transform[] all = go.GetComponentsInChildren<Transform>(true);
            foreach (Transform t in all)
                t.gameObject.SendMessage(functionName, gameObject, SendMessageOptions.DontRequireReceiver);
        }
        else
        {
            go.SendMessage(functionName, gameObject, SendMessageOptions.DontRequireReceiver);
        }
    }
}

public class UIImageButton : MonoBehaviour
{
    public UISprite target;
    public string normalSprite;
    public string hoverSprite;
    public string pressedSprite;
    public string disabledSprite;
    public bool pixelSnap = true;

    public bool isEnabled
    {
        get
        {
            Collider col = GetComponent<Collider>();
            return col != null && col.enabled;
        }
        set
        {
            Collider col = GetComponent<Collider>();
            if (col == null) return;
            col.enabled = value;
            SetSprite(value ? normalSprite : disabledSprite);
        }
    }

    void OnEnable()
    {
        if (target == null) target = GetComponentInChildren<UISprite>();
        SetSprite(isEnabled ? normalSprite : disabledSprite);
    }

    void OnHover(bool isOver)
    {
        if (isEnabled) SetSprite(isOver ? hoverSprite : normalSprite);
    }

    void OnPress(bool pressed)
    {
        if (isEnabled) SetSprite(pressed ? pressedSprite : normalSprite);
    }

    void SetSprite(string name)
    {
        // NGUI skips names that its target's atlas lacks and honours pixelSnap. This stub sets any
        // non-empty name and ignores pixelSnap.
        if (target != null && !string.IsNullOrEmpty(name)) target.spriteName = name;
    }
}
