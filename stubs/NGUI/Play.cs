// Stand-in for NGUI (UI asset): animation and tween players (ActiveAnimation, UIPlayAnimation,
// UIPlayTween, UIPlaySound, SpringPosition, AnimatedAlpha/Color, sprite animations) and the
// property binding helpers, written from the callers in src/. Nothing is drawn or heard.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using AnimationOrTween;

namespace AnimationOrTween
{
    // The event that starts a UIPlayAnimation / UIPlayTween (the rest of this namespace is in src/).
    public enum Trigger
    {
        OnClick,
        OnHover,
        OnPress,
        OnHoverTrue,
        OnHoverFalse,
        OnPressTrue,
        OnPressFalse,
        OnActivate,
        OnActivateTrue,
        OnActivateFalse,
        OnDoubleClick,
        OnSelect,
        OnSelectTrue,
        OnSelectFalse,
    }
}

public class ActiveAnimation : MonoBehaviour
{
    // The animation whose onFinished list is running.
    public static ActiveAnimation current;

    public List<EventDelegate> onFinished = new List<EventDelegate>();

    Animation mAnim;
    Animator mAnimator;
    string mClip = string.Empty;
    Direction mLastDirection = Direction.Toggle;
    Direction mDisableDirection = Direction.Toggle;
    bool mNotify;

    public bool isPlaying
    {
        get
        {
            // Only a legacy Animation is checked here, through Animation.isPlaying. NGUI's
            // ActiveAnimation instead walks each playing clip state and compares its time with the
            // clip length in the last direction, and it reads an Animator's normalized time.
            if (mAnim != null) return mAnim.isPlaying;
            return false;
        }
    }

    // Jumps to the end of the playing clip.
    public void Finish()
    {
        if (mAnim != null && !string.IsNullOrEmpty(mClip))
        {
            AnimationState state = mAnim[mClip];
            if (state != null)
            {
                state.time = mLastDirection == Direction.Forward ? state.length : 0f;
            }
        }
    }

    // Jumps back to the start of the playing clip.
    public void Reset()
    {
        if (mAnim != null && !string.IsNullOrEmpty(mClip))
        {
            AnimationState state = mAnim[mClip];
            if (state != null)
            {
                state.time = mLastDirection == Direction.Reverse ? state.length : 0f;
            }
        }
    }

    void Update()
    {
        if (!mNotify || isPlaying) return;
        mNotify = false;
        enabled = false;
        ActiveAnimation before = current;
        current = this;
        EventDelegate.Execute(onFinished);
        current = before;
        if (mDisableDirection != Direction.Toggle && mLastDirection == mDisableDirection)
            NGUITools.SetActive(gameObject, false);
    }

    void PlayClip(string clipName, Direction playDirection)
    {
        if (playDirection == Direction.Toggle)
            playDirection = mLastDirection != Direction.Forward ? Direction.Forward : Direction.Reverse;
        mLastDirection = playDirection;
        mClip = clipName ?? string.Empty;
        if (mAnim != null)
        {
            if (string.IsNullOrEmpty(mClip))
            {
                if (mAnim.clip != null) mClip = mAnim.clip.name;
            }
            AnimationState state = string.IsNullOrEmpty(mClip) ? null : mAnim[mClip];
            if (state != null)
            {
                float speed = Mathf.Abs(state.speed);
                state.speed = playDirection == Direction.Reverse ? -speed : speed;
                if (playDirection == Direction.Reverse && state.time == 0f) state.time = state.length;
                mAnim.Play(mClip);
            }
            else if (string.IsNullOrEmpty(mClip))
            {
                mAnim.Play();
            }
        }
        mNotify = true;
        enabled = true;
    }

    public static ActiveAnimation Play(Animation anim, string clipName, Direction playDirection,
        EnableCondition enableBeforePlay, DisableCondition disableCondition)
    {
        ActiveAnimation aa = On(anim, enableBeforePlay);
        if (aa == null) return null;
        aa.mAnim = anim;
        return aa.Begin(clipName, playDirection, disableCondition);
    }

    public static ActiveAnimation Play(Animation anim, string clipName, Direction playDirection)
    {
        return Play(anim, clipName, playDirection, EnableCondition.DoNothing, DisableCondition.DoNotDisable);
    }

    public static ActiveAnimation Play(Animation anim, Direction playDirection)
    {
        return Play(anim, null, playDirection, EnableCondition.DoNothing, DisableCondition.DoNotDisable);
    }

    // The Animator variant: the state machine is not run in this stand-in, so the play counts as
    // finished on the next frame.
    public static ActiveAnimation Play(Animator anim, string clipName, Direction playDirection,
        EnableCondition enableBeforePlay, DisableCondition disableCondition)
    {
        ActiveAnimation aa = On(anim, enableBeforePlay);
        if (aa == null) return null;
        aa.mAnimator = anim;
        aa.mAnim = null;
        return aa.Begin(clipName, playDirection, disableCondition);
    }

    // The ActiveAnimation of anim's object (added when missing); an inactive object is made active
    // first when enableBeforePlay says so, else there is none (null).
    static ActiveAnimation On(Component anim, EnableCondition enableBeforePlay)
    {
        if (anim == null) return null;
        if (!NGUITools.GetActive(anim.gameObject))
        {
            if (enableBeforePlay != EnableCondition.EnableThenPlay) return null;
            NGUITools.SetActive(anim.gameObject, true);
        }
        ActiveAnimation aa = anim.GetComponent<ActiveAnimation>();
        if (aa == null) aa = anim.gameObject.AddComponent<ActiveAnimation>();
        return aa;
    }

    // Plays the clip from a fresh onFinished list and makes this the current one.
    ActiveAnimation Begin(string clipName, Direction playDirection, DisableCondition disableCondition)
    {
        mDisableDirection = (Direction)(int)disableCondition;
        onFinished.Clear();
        PlayClip(clipName, playDirection);
        current = this;
        return this;
    }
}

// Lets an animation drive the alpha of the widget or panel it sits on.
public class AnimatedAlpha : MonoBehaviour
{
    public float alpha = 1f;

    UIWidget mWidget;
    UIPanel mPanel;

    void OnEnable()
    {
        mWidget = GetComponent<UIWidget>();
        mPanel = GetComponent<UIPanel>();
        LateUpdate();
    }

    void LateUpdate()
    {
        if (mWidget != null) mWidget.alpha = alpha;
        if (mPanel != null) mPanel.alpha = alpha;
    }
}

// Lets an animation drive the colour of the widget it sits on.
public class AnimatedColor : MonoBehaviour
{
    public Color color = Color.white;

    UIWidget mWidget;

    void OnEnable()
    {
        mWidget = GetComponent<UIWidget>();
        LateUpdate();
    }

    void LateUpdate()
    {
        if (mWidget != null) mWidget.color = color;
    }
}

// Shared by UIPlayAnimation and UIPlayTween: the events that start them, as trigger says.
public abstract class UIPlayTrigger : MonoBehaviour
{
    public Trigger trigger = Trigger.OnClick;

    void OnEnable()
    {
        if (trigger == Trigger.OnActivate || trigger == Trigger.OnActivateTrue) Play(true);
    }

    void OnHover(bool isOver)
    {
        if (trigger == Trigger.OnHover || (trigger == Trigger.OnHoverTrue && isOver) || (trigger == Trigger.OnHoverFalse && !isOver))
            Play(isOver);
    }

    void OnPress(bool isPressed)
    {
        if (trigger == Trigger.OnPress || (trigger == Trigger.OnPressTrue && isPressed) || (trigger == Trigger.OnPressFalse && !isPressed))
            Play(isPressed);
    }

    void OnClick()
    {
        if (trigger == Trigger.OnClick) Play(true);
    }

    void OnDoubleClick()
    {
        if (trigger == Trigger.OnDoubleClick) Play(true);
    }

    void OnSelect(bool isSelected)
    {
        if (trigger == Trigger.OnSelect || (trigger == Trigger.OnSelectTrue && isSelected) || (trigger == Trigger.OnSelectFalse && !isSelected))
            Play(isSelected);
    }

    public abstract void Play(bool forward);
}

public class UIPlayAnimation : UIPlayTrigger
{
    public static UIPlayAnimation current;

    public Animation target;
    public Animator animator;
    public string clipName;
    public Direction playDirection = Direction.Forward;
    public bool resetOnPlay;
    /// <summary>
    /// clearSelection is never read in this stub. NGUI's UIPlayAnimation sets
    /// UICamera.selectedObject to null when that is this object and it plays.
    /// </summary>
    public bool clearSelection;
    public EnableCondition ifDisabledOnPlay = EnableCondition.DoNothing;
    public DisableCondition disableWhenFinished = DisableCondition.DoNotDisable;
    public List<EventDelegate> onFinished = new List<EventDelegate>();

    void Awake()
    {
        if (target == null && animator == null)
        {
            target = GetComponentInChildren<Animation>();
            if (target == null) animator = GetComponentInChildren<Animator>();
        }
    }

    public override void Play(bool forward)
    {
        if (!enabled) return;
        Direction dir = playDirection;
        if (!forward) dir = (Direction)(-(int)playDirection);
        ActiveAnimation anim = target != null
            ? ActiveAnimation.Play(target, clipName, dir, ifDisabledOnPlay, disableWhenFinished)
            : ActiveAnimation.Play(animator, clipName, dir, ifDisabledOnPlay, disableWhenFinished);
        if (anim == null) return;
        if (resetOnPlay) anim.Reset();
        EventDelegate.Add(anim.onFinished, OnFinished);
    }

    void OnFinished()
    {
        if (current != null) return;
        current = this;
        EventDelegate.Execute(onFinished);
        current = null;
    }
}

public class UIPlayTween : UIPlayTrigger
{
    // The player whose onFinished list is running.
    public static UIPlayTween current;

    public GameObject tweenTarget;
    public int tweenGroup;
    public Direction playDirection = Direction.Forward;
    public bool resetOnPlay;
    public bool resetIfDisabled;
    public EnableCondition ifDisabledOnPlay = EnableCondition.DoNothing;
    public DisableCondition disableWhenFinished = DisableCondition.DoNotDisable;
    public bool includeChildren;
    public List<EventDelegate> onFinished = new List<EventDelegate>();

    List<UITweener> mPlaying = new List<UITweener>();
    bool mForward;

    public override void Play(bool forward)
    {
        GameObject go = tweenTarget != null ? tweenTarget : gameObject;
        if (!NGUITools.GetActive(go))
        {
            if (ifDisabledOnPlay != EnableCondition.EnableThenPlay) return;
            NGUITools.SetActive(go, true);
        }

        UITweener[] tweens = includeChildren ? go.GetComponentsInChildren<UITweener>() : go.GetComponents<UITweener>();
        mPlaying.Clear();
        mForward = forward;
        if (playDirection == Direction.Reverse) forward = !forward;

        foreach (UITweener tw in tweens)
        {
            if (tw.tweenGroup != tweenGroup) continue;
            if (resetOnPlay || (resetIfDisabled && !tw.enabled))
            {
                tw.Play(forward);
                tw.ResetToBeginning();
            }
            if (playDirection == Direction.Toggle) tw.Toggle();
            else tw.Play(forward);
            mPlaying.Add(tw);
        }
        enabled = true;
    }

    void Update()
    {
        if (mPlaying.Count == 0) return;
        foreach (UITweener tw in mPlaying)
            if (tw != null && tw.enabled) return;
        mPlaying.Clear();

        Direction done = mForward == (playDirection != Direction.Reverse) ? Direction.Forward : Direction.Reverse;
        GameObject go = tweenTarget != null ? tweenTarget : gameObject;
        if ((disableWhenFinished == DisableCondition.DisableAfterForward && done == Direction.Forward) ||
            (disableWhenFinished == DisableCondition.DisableAfterReverse && done == Direction.Reverse))
            NGUITools.SetActive(go, false);

        if (current != null) return;
        current = this;
        EventDelegate.Execute(onFinished);
        current = null;
    }
}

// Plays a clip on the chosen event; the stand-in has no audio output, so only the choice is kept.
public class UIPlaySound : MonoBehaviour
{
    public enum Trigger
    {
        OnClick,
        OnMouseOver,
        OnMouseOut,
        OnPress,
        OnRelease,
        Custom,
        OnEnable,
        OnDisable,
    }

    public AudioClip audioClip;
    public Trigger trigger = Trigger.OnClick;
    public float volume = 1f;
    public float pitch = 1f;
}

public class SpringPosition : MonoBehaviour
{
    // The spring whose onFinished list is running.
    public static SpringPosition current;

    public Vector3 target = Vector3.zero;
    public float strength = 10f;
    public bool worldSpace;
    public bool ignoreTimeScale;
    public bool updateScrollView;
    /// <summary>
    /// updateScrollView is never read in this stub. NGUI's SpringPosition uses it to find the
    /// UIScrollView above the object and refresh its scroll bars on each step.
    /// </summary>
    public List<EventDelegate> onFinished = new List<EventDelegate>();

    void Update()
    {
        float delta = ignoreTimeScale ? RealTime.deltaTime : Time.deltaTime;
        float f = 1f - Mathf.Exp(-strength * delta);
        Transform t = transform;
        Vector3 pos = worldSpace ? t.position : t.localPosition;
        Vector3 next = pos * (1f - f) + target * f;
        bool done = (next - target).sqrMagnitude < 0.0001f;
        if (done) next = target;
        if (worldSpace) t.position = next;
        else t.localPosition = next;
        if (!done) return;
        enabled = false;
        current = this;
        EventDelegate.Execute(onFinished);
        current = null;
    }

    public static SpringPosition Begin(GameObject go, Vector3 pos, float strength)
    {
        SpringPosition sp = go.GetComponent<SpringPosition>();
        if (sp == null) sp = go.AddComponent<SpringPosition>();
        sp.target = pos;
        sp.strength = strength;
        sp.onFinished.Clear();
        sp.enabled = true;
        return sp;
    }
}

// Cycles the sprite names of a UISprite that start with namePrefix.
public class UISpriteAnimation : MonoBehaviour
{
    [SerializeField] protected int mFPS = 30;
    [SerializeField] protected string mPrefix = string.Empty;
    [SerializeField] protected bool mLoop = true;

    protected UISprite mSprite;
    protected float mDelta;
    protected int mIndex;
    protected bool mActive = true;
    protected List<string> mSpriteNames = new List<string>();

    public int frames
    {
        get { return mSpriteNames.Count; }
    }

    public int framesPerSecond
    {
        get { return mFPS; }
        set { mFPS = value; }
    }

    public string namePrefix
    {
        get { return mPrefix; }
        set
        {
            if (mPrefix != value)
            {
                mPrefix = value;
                RebuildSpriteList();
            }
        }
    }

    public bool loop
    {
        get { return mLoop; }
        set { mLoop = value; }
    }

    public bool isPlaying
    {
        get { return mActive; }
    }

    protected virtual void Start()
    {
        RebuildSpriteList();
    }

    protected virtual void Update()
    {
        if (!mActive || mSpriteNames.Count < 2 || mFPS <= 0) return;
        mDelta += RealTime.deltaTime;
        float rate = 1f / mFPS;
        if (rate > mDelta) return;
        mDelta = rate > 0f ? mDelta - rate : 0f;
        if (++mIndex >= mSpriteNames.Count)
        {
            mIndex = 0;
            mActive = mLoop;
        }
        if (mActive && mSprite != null) mSprite.spriteName = mSpriteNames[mIndex];
    }

    void RebuildSpriteList()
    {
        if (mSprite == null) mSprite = GetComponent<UISprite>();
        mSpriteNames.Clear();
        if (mSprite == null || mSprite.atlas == null) return;
        List<UISpriteData> sprites = mSprite.atlas.spriteList;
        for (int i = 0; i < sprites.Count; ++i)
        {
            UISpriteData sprite = sprites[i];
            if (string.IsNullOrEmpty(mPrefix) || sprite.name.StartsWith(mPrefix)) mSpriteNames.Add(sprite.name);
        }
        mSpriteNames.Sort();
    }
}

// Cycles the frames of a UI2DSprite (or SpriteRenderer).
public class UI2DSpriteAnimation : MonoBehaviour
{
    public int framerate = 20;
    public bool ignoreTimeScale = true;
    public bool loop = true;
    public Sprite[] frames;

    UI2DSprite mNguiRenderer;
    int mIndex;
    float mUpdate;

    void Start()
    {
        mNguiRenderer = GetComponent<UI2DSprite>();
    }

    void Update()
    {
        if (frames == null || frames.Length == 0 || framerate == 0) return;
        float time = ignoreTimeScale ? RealTime.time : Time.time;
        if (mUpdate >= time) return;
        mUpdate = time + Mathf.Abs(1f / framerate);
        if (++mIndex >= frames.Length)
        {
            if (!loop) { enabled = false; return; }
            mIndex = 0;
        }
        // Only a UI2DSprite on this object gets the new frame. NGUI's UI2DSpriteAnimation also
        // sets the sprite of a SpriteRenderer on the same object.
        if (mNguiRenderer != null) mNguiRenderer.sprite2D = frames[mIndex];
    }
}

// Holds a sound volume slider in stock NGUI; the stand-in has no audio mixer.
public class UISoundVolume : MonoBehaviour
{
}

// Camera settings a snapshot tool uses for the object it sits on (data only).
public class UISnapshotPoint : MonoBehaviour
{
    public bool isOrthographic = true;
    public float nearClip = -100f;
    public float farClip = 100f;
    public int fieldOfView = 35;
    public float orthoSize = 30f;
}

// A component plus the name of one of its fields or properties, read and written by reflection.
[Serializable]
public class PropertyReference
{
    [SerializeField] Component mTarget;
    [SerializeField] string mName;

    public Component target
    {
        get { return mTarget; }
        set { mTarget = value; }
    }

    public string name
    {
        get { return mName; }
        set { mName = value; }
    }

    public bool isValid
    {
        get { return mTarget != null && !string.IsNullOrEmpty(mName); }
    }

    public bool isEnabled
    {
        get
        {
            if (mTarget == null) return false;
            Behaviour b = mTarget as Behaviour;
            return b == null || b.enabled;
        }
    }

    public object Get()
    {
        if (!isValid) return null;
        Type t = mTarget.GetType();
        FieldInfo fi = t.GetField(mName);
        if (fi != null) return fi.GetValue(mTarget);
        PropertyInfo pi = t.GetProperty(mName);
        if (pi != null && pi.CanRead) return pi.GetValue(mTarget, null);
        return null;
    }

    public bool Set(object value)
    {
        if (!isValid) return false;
        Type t = mTarget.GetType();
        FieldInfo fi = t.GetField(mName);
        // The value is stored as given, with no type conversion, so a mismatched type makes
        // FieldInfo.SetValue or PropertyInfo.SetValue throw. NGUI's PropertyReference first
        // converts the value to the member's type and does not store it when that fails.
        if (fi != null) { fi.SetValue(mTarget, value); return true; }
        PropertyInfo pi = t.GetProperty(mName);
        if (pi != null && pi.CanWrite) { pi.SetValue(mTarget, value, null); return true; }
        return false;
    }
}

// Copies a value between two PropertyReferences at the chosen time.
public class PropertyBinding : MonoBehaviour
{
    public enum UpdateCondition
    {
        OnStart,
        OnUpdate,
        OnLateUpdate,
        OnFixedUpdate,
    }

    public enum Direction
    {
        SourceUpdatesTarget,
        TargetUpdatesSource,
        BiDirectional,
    }

    public PropertyReference source;
    public PropertyReference target;
    public Direction direction = Direction.SourceUpdatesTarget;
    public UpdateCondition update = UpdateCondition.OnUpdate;
    public bool editMode = true;

    object mLastValue;

    void Start()
    {
        UpdateTarget();
        if (update == UpdateCondition.OnStart) enabled = false;
    }

    void Update()
    {
        if (update == UpdateCondition.OnUpdate) UpdateTarget();
    }

    void LateUpdate()
    {
        if (update == UpdateCondition.OnLateUpdate) UpdateTarget();
    }

    void FixedUpdate()
    {
        if (update == UpdateCondition.OnFixedUpdate) UpdateTarget();
    }

    public void UpdateTarget()
    {
        if (source == null || target == null || !source.isValid || !target.isValid) return;
        if (direction == Direction.SourceUpdatesTarget)
        {
            target.Set(source.Get());
        }
        else if (direction == Direction.TargetUpdatesSource)
        {
            source.Set(target.Get());
        }
        else
        {
            object s = source.Get();
            if (!Equals(s, mLastValue))
            {
                mLastValue = s;
                target.Set(s);
            }
            else
            {
                object t = target.Get();
                if (!Equals(t, mLastValue))
                {
                    mLastValue = t;
                    source.Set(t);
                }
            }
        }
    }
}
