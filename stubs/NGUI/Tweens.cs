// Stand-in for NGUI (UI asset): UITweener and the tweens (alpha, colour, transform, size, camera,
// volume), written from the callers in src/. Tweens sample over time each Update and apply their
// value to the target; nothing is drawn.
using System;
using System.Collections.Generic;
using UnityEngine;
using AnimationOrTween;
using LuaInterface;

public abstract class UITweener : MonoBehaviour
{
    public enum Method
    {
        Linear,
        EaseIn,
        EaseOut,
        EaseInOut,
        BounceIn,
        BounceOut,
    }

    public enum Style
    {
        Once,
        Loop,
        PingPong,
    }

    // The tweener whose onFinished list is running.
    public static UITweener current;

    public Method method = Method.Linear;
    public Style style = Style.Once;
    // Applied after the easing when set; null means a straight line.
    public AnimationCurve animationCurve;
    public bool ignoreTimeScale = true;
    public float delay;
    public float duration = 1f;
    public bool steeperCurves;
    public int tweenGroup;
    // Project member: the name GUIMsgHandler hands to Lua when this tween finishes.
    public string identity = string.Empty;
    public List<EventDelegate> onFinished = new List<EventDelegate>();

    bool mStarted;
    float mStartTime;
    float mDuration;
    float mAmountPerDelta = 1000f;
    float mFactor;
    // Lua registry references added through AddLuaCallBack; each runs once, on the next finish.
    List<int> mLuaCallBacks;

    // Change of tweenFactor per second; the project lets callers set it (0 holds the tween).
    public float amountPerDelta
    {
        get
        {
            if (mDuration != duration)
            {
                mDuration = duration;
                float amount = duration > 0f ? 1f / duration : 1000f;
                mAmountPerDelta = mAmountPerDelta < 0f ? -amount : amount;
            }
            return mAmountPerDelta;
        }
        set
        {
            mDuration = duration;
            mAmountPerDelta = value;
        }
    }

    public float tweenFactor
    {
        get { return mFactor; }
        set { mFactor = Mathf.Clamp01(value); }
    }

    public Direction direction
    {
        get { return amountPerDelta < 0f ? Direction.Reverse : Direction.Forward; }
    }

    protected virtual void Start()
    {
        Update();
    }

    protected virtual void Update()
    {
        float delta = ignoreTimeScale ? RealTime.deltaTime : Time.deltaTime;
        float time = ignoreTimeScale ? RealTime.time : Time.time;

        if (!mStarted)
        {
            delta = 0f;
            mStarted = true;
            mStartTime = time + delay;
        }
        if (time < mStartTime) return;

        mFactor += (duration == 0f) ? 1f : amountPerDelta * delta;

        if (style == Style.Loop)
        {
            if (mFactor > 1f) mFactor -= Mathf.Floor(mFactor);
        }
        else if (style == Style.PingPong)
        {
            if (mFactor > 1f)
            {
                mFactor = 1f - (mFactor - Mathf.Floor(mFactor));
                mAmountPerDelta = -mAmountPerDelta;
            }
            else if (mFactor < 0f)
            {
                mFactor = -mFactor;
                mFactor -= Mathf.Floor(mFactor);
                mAmountPerDelta = -mAmountPerDelta;
            }
        }

        if (style == Style.Once && (duration == 0f || mFactor > 1f || mFactor < 0f))
        {
            mFactor = Mathf.Clamp01(mFactor);
            Sample(mFactor, true);
            enabled = false;
            Finish();
        }
        else
        {
            Sample(mFactor, false);
        }
    }

    void Finish()
    {
        UITweener before = current;
        current = this;
        EventDelegate.Execute(onFinished);
        CallLuaCallBacks();
        current = before;
    }

    // Project member: keeps a Lua function (registry reference) that runs when the tween finishes.
    public void AddLuaCallBack(int luaRef)
    {
        if (mLuaCallBacks == null) mLuaCallBacks = new List<int>();
        mLuaCallBacks.Add(luaRef);
    }

    void CallLuaCallBacks()
    {
        if (mLuaCallBacks == null || mLuaCallBacks.Count == 0) return;
        List<int> refs = mLuaCallBacks;
        mLuaCallBacks = null;
        if (wLua.L == null) return;
        IntPtr L = wLua.L.L;
        foreach (int r in refs)
        {
            LuaDLL.lua_rawgeti(L, LuaIndexes.LUA_REGISTRYINDEX, r);
            LuaStatic.lua_unref(L, LuaIndexes.LUA_REGISTRYINDEX, r);
            wLua.L.Call(0);
        }
    }

    protected virtual void OnDestroy()
    {
        if (mLuaCallBacks == null || wLua.L == null) return;
        foreach (int r in mLuaCallBacks)
            LuaStatic.lua_unref(wLua.L.L, LuaIndexes.LUA_REGISTRYINDEX, r);
        mLuaCallBacks = null;
    }

    public void Sample(float factor, bool isFinished)
    {
        float val = Mathf.Clamp01(factor);

        if (method == Method.EaseIn)
        {
            val = 1f - Mathf.Sin(0.5f * Mathf.PI * (1f - val));
            if (steeperCurves) val *= val;
        }
        else if (method == Method.EaseOut)
        {
            val = Mathf.Sin(0.5f * Mathf.PI * val);
            if (steeperCurves) { val = 1f - val; val = 1f - val * val; }
        }
        else if (method == Method.EaseInOut)
        {
            val = val - Mathf.Sin(val * 2f * Mathf.PI) / (2f * Mathf.PI);
            if (steeperCurves)
            {
                val = val * 2f - 1f;
                float sign = val < 0f ? -1f : 1f;
                val = 1f - Mathf.Abs(val);
                val = 1f - val * val;
                val = sign * val * 0.5f + 0.5f;
            }
        }
        else if (method == Method.BounceIn)
        {
            val = Bounce(val);
        }
        else if (method == Method.BounceOut)
        {
            val = 1f - Bounce(1f - val);
        }

        if (animationCurve != null && animationCurve.length > 0) val = animationCurve.Evaluate(val);
        OnUpdate(val, isFinished);
    }

    static float Bounce(float val)
    {
        if (val < 0.363636f) return 7.5685f * val * val;
        if (val < 0.727272f) { val -= 0.545454f; return 7.5625f * val * val + 0.75f; }
        if (val < 0.90909f) { val -= 0.818181f; return 7.5625f * val * val + 0.9375f; }
        val -= 0.9545454f;
        return 7.5625f * val * val + 0.984375f;
    }

    protected abstract void OnUpdate(float factor, bool isFinished);

    // The tween's target component on this object, looked up once into cache.
    protected T Cached<T>(ref T cache) where T : Component
    {
        if (cache == null) cache = GetComponent<T>();
        return cache;
    }

    // The tween's target transform: this object's unless one was set into cache.
    protected Transform CachedTransform(ref Transform cache)
    {
        if (cache == null) cache = transform;
        return cache;
    }

    public void Play()
    {
        Play(true);
    }

    public void PlayForward()
    {
        Play(true);
    }

    public void PlayReverse()
    {
        Play(false);
    }

    public void Play(bool forward)
    {
        mAmountPerDelta = Mathf.Abs(amountPerDelta);
        if (!forward) mAmountPerDelta = -mAmountPerDelta;
        enabled = true;
        Update();
    }

    public void ResetToBeginning()
    {
        mStarted = false;
        mFactor = amountPerDelta < 0f ? 1f : 0f;
        Sample(mFactor, false);
    }

    public void Toggle()
    {
        if (mFactor > 0f) mAmountPerDelta = -amountPerDelta;
        else mAmountPerDelta = Mathf.Abs(amountPerDelta);
        enabled = true;
    }

    public virtual void SetStartToCurrentValue() { }

    public virtual void SetEndToCurrentValue() { }

    public static T Begin<T>(GameObject go, float duration) where T : UITweener
    {
        // GetComponent takes the first tween of type T whatever its tweenGroup. NGUI's Begin
        // passes over tweens whose tweenGroup is not 0, and it adds a new component when only
        // those exist.
        T comp = go.GetComponent<T>();
        if (comp == null) comp = go.AddComponent<T>();
        comp.mStarted = false;
        comp.duration = duration;
        comp.mFactor = 0f;
        comp.mAmountPerDelta = Mathf.Abs(comp.amountPerDelta);
        comp.style = Style.Once;
        // The component's delay, animationCurve and onFinished list are left as they were. NGUI's
        // Begin sets delay from its argument (0 by default), resets the curve to a straight line
        // and clears onFinished.
        comp.enabled = true;
        return comp;
    }
}

public class TweenAlpha : UITweener
{
    public float from = 1f;
    public float to = 1f;

    UIRect mRect;

    public UIRect cachedRect
    {
        get { return Cached(ref mRect); }
    }

    [Obsolete("Use 'value' instead")]
    public float alpha
    {
        get { return value; }
        set { this.value = value; }
    }

    public float value
    {
        get { return cachedRect != null ? cachedRect.alpha : 1f; }
        set { if (cachedRect != null) cachedRect.alpha = value; }
    }

    protected override void OnUpdate(float factor, bool isFinished)
    {
        value = Mathf.Lerp(from, to, factor);
    }

    public static TweenAlpha Begin(GameObject go, float duration, float alpha)
    {
        TweenAlpha comp = UITweener.Begin<TweenAlpha>(go, duration);
        comp.from = comp.value;
        comp.to = alpha;
        // With a duration of 0 or less the value is set, but the tween stays enabled. Its next
        // Update, after any delay, therefore finishes it and runs onFinished. NGUI's Begin samples
        // the end, disables the tween and runs no finish.
        if (duration <= 0f) comp.value = alpha;
        return comp;
    }

    public override void SetStartToCurrentValue() { from = value; }

    public override void SetEndToCurrentValue() { to = value; }
}

public class TweenColor : UITweener
{
    public Color from = Color.white;
    public Color to = Color.white;

    UIWidget mWidget;

    UIWidget cachedWidget
    {
        get { return Cached(ref mWidget); }
    }

    [Obsolete("Use 'value' instead")]
    public Color color
    {
        get { return value; }
        set { this.value = value; }
    }

    public Color value
    {
        // Only a UIWidget on this object is driven. Without one, reads give white and writes do
        // nothing. NGUI's TweenColor also falls back to a renderer's material, a SpriteRenderer or
        // a Light.
        get { return cachedWidget != null ? cachedWidget.color : Color.white; }
        set { if (cachedWidget != null) cachedWidget.color = value; }
    }

    protected override void OnUpdate(float factor, bool isFinished)
    {
        value = Color.Lerp(from, to, factor);
    }

    public static TweenColor Begin(GameObject go, float duration, Color color)
    {
        TweenColor comp = UITweener.Begin<TweenColor>(go, duration);
        comp.from = comp.value;
        comp.to = color;
        if (duration <= 0f) comp.value = color;
        return comp;
    }

    public override void SetStartToCurrentValue() { from = value; }

    public override void SetEndToCurrentValue() { to = value; }
}

public class TweenPosition : UITweener
{
    public Vector3 from;
    public Vector3 to;
    public bool worldSpace;

    Transform mTrans;

    // The project sets the moved transform from outside (CGLuaEventUITween).
    public Transform cachedTransform
    {
        get { return CachedTransform(ref mTrans); }
        set { mTrans = value; }
    }

    public Vector3 value
    {
        get { return worldSpace ? cachedTransform.position : cachedTransform.localPosition; }
        set
        {
            if (worldSpace) cachedTransform.position = value;
            else cachedTransform.localPosition = value;
        }
    }

    protected override void OnUpdate(float factor, bool isFinished)
    {
        value = from * (1f - factor) + to * factor;
    }

    public static TweenPosition Begin(GameObject go, float duration, Vector3 pos)
    {
        TweenPosition comp = UITweener.Begin<TweenPosition>(go, duration);
        comp.from = comp.value;
        comp.to = pos;
        if (duration <= 0f) comp.value = pos;
        return comp;
    }

    public override void SetStartToCurrentValue() { from = value; }

    public override void SetEndToCurrentValue() { to = value; }
}

public class TweenRotation : UITweener
{
    public Vector3 from;
    public Vector3 to;

    Transform mTrans;

    // The project sets the rotated transform from outside (CGLuaEventUITween).
    public Transform cachedTransform
    {
        get { return CachedTransform(ref mTrans); }
        set { mTrans = value; }
    }

    public Quaternion value
    {
        get { return cachedTransform.localRotation; }
        set { cachedTransform.localRotation = value; }
    }

    protected override void OnUpdate(float factor, bool isFinished)
    {
        // This stub always does a spherical blend between the two rotations, which takes the
        // shortest way round. NGUI's TweenRotation blends each Euler angle on its own unless its
        // quaternionLerp is set.
        value = Quaternion.Slerp(Quaternion.Euler(from), Quaternion.Euler(to), factor);
    }

    public static TweenRotation Begin(GameObject go, float duration, Quaternion rot)
    {
        TweenRotation comp = UITweener.Begin<TweenRotation>(go, duration);
        comp.from = comp.value.eulerAngles;
        comp.to = rot.eulerAngles;
        if (duration <= 0f) comp.value = rot;
        return comp;
    }

    public override void SetStartToCurrentValue() { from = value.eulerAngles; }

    public override void SetEndToCurrentValue() { to = value.eulerAngles; }
}

// Project tween: turns through the Euler angles in a straight line, so a turn of 360 degrees or more
// is kept instead of taking the shortest way.
public class TweenRotation360 : UITweener
{
    public Vector3 from;
    public Vector3 to;

    Transform mTrans;

    public Transform cachedTransform
    {
        get { return CachedTransform(ref mTrans); }
        set { mTrans = value; }
    }

    public Quaternion value
    {
        get { return cachedTransform.localRotation; }
        set { cachedTransform.localRotation = value; }
    }

    protected override void OnUpdate(float factor, bool isFinished)
    {
        value = Quaternion.Euler(from * (1f - factor) + to * factor);
    }
}

public class TweenScale : UITweener
{
    public Vector3 from = Vector3.one;
    public Vector3 to = Vector3.one;
    public bool updateTable;

    Transform mTrans;

    // The project sets the scaled transform from outside (CGLuaEventUITween).
    public Transform cachedTransform
    {
        get { return CachedTransform(ref mTrans); }
        set { mTrans = value; }
    }

    public Vector3 value
    {
        get { return cachedTransform.localScale; }
        set { cachedTransform.localScale = value; }
    }

    protected override void OnUpdate(float factor, bool isFinished)
    {
        value = from * (1f - factor) + to * factor;
        if (updateTable) UILayoutHelper.MarkTable(gameObject);
    }

    public static TweenScale Begin(GameObject go, float duration, Vector3 scale)
    {
        TweenScale comp = UITweener.Begin<TweenScale>(go, duration);
        comp.from = comp.value;
        comp.to = scale;
        if (duration <= 0f) comp.value = scale;
        return comp;
    }

    public override void SetStartToCurrentValue() { from = value; }

    public override void SetEndToCurrentValue() { to = value; }
}

public class TweenTransform : UITweener
{
    public Transform from;
    public Transform to;

    Transform mTrans;
    Vector3 mPos;
    Quaternion mRot;
    Vector3 mScale;

    protected override void OnUpdate(float factor, bool isFinished)
    {
        if (to == null) return;
        if (mTrans == null)
        {
            mTrans = transform;
            mPos = mTrans.position;
            mRot = mTrans.rotation;
            mScale = mTrans.localScale;
        }
        if (from != null)
        {
            mTrans.position = from.position * (1f - factor) + to.position * factor;
            mTrans.localScale = from.localScale * (1f - factor) + to.localScale * factor;
            mTrans.rotation = Quaternion.Slerp(from.rotation, to.rotation, factor);
        }
        else
        {
            mTrans.position = mPos * (1f - factor) + to.position * factor;
            mTrans.localScale = mScale * (1f - factor) + to.localScale * factor;
            mTrans.rotation = Quaternion.Slerp(mRot, to.rotation, factor);
        }
    }

    public static TweenTransform Begin(GameObject go, float duration, Transform to)
    {
        return Begin(go, duration, null, to);
    }

    public static TweenTransform Begin(GameObject go, float duration, Transform from, Transform to)
    {
        TweenTransform comp = UITweener.Begin<TweenTransform>(go, duration);
        comp.from = from;
        comp.to = to;
        comp.mTrans = null;
        if (duration <= 0f)
        {
            comp.Sample(1f, true);
            comp.enabled = false;
        }
        return comp;
    }
}

public class TweenFOV : UITweener
{
    public float from = 45f;
    public float to = 45f;

    Camera mCam;

    public Camera cachedCamera
    {
        get { return Cached(ref mCam); }
    }

    [Obsolete("Use 'value' instead")]
    public float fov
    {
        get { return value; }
        set { this.value = value; }
    }

    public float value
    {
        get { return cachedCamera != null ? cachedCamera.fieldOfView : 0f; }
        set { if (cachedCamera != null) cachedCamera.fieldOfView = value; }
    }

    protected override void OnUpdate(float factor, bool isFinished)
    {
        value = from * (1f - factor) + to * factor;
    }

    public override void SetStartToCurrentValue() { from = value; }

    public override void SetEndToCurrentValue() { to = value; }
}

public class TweenOrthoSize : UITweener
{
    public float from = 1f;
    public float to = 1f;

    Camera mCam;

    public Camera cachedCamera
    {
        get { return Cached(ref mCam); }
    }

    [Obsolete("Use 'value' instead")]
    public float orthoSize
    {
        get { return value; }
        set { this.value = value; }
    }

    public float value
    {
        get { return cachedCamera != null ? cachedCamera.orthographicSize : 0f; }
        set { if (cachedCamera != null) cachedCamera.orthographicSize = value; }
    }

    protected override void OnUpdate(float factor, bool isFinished)
    {
        value = from * (1f - factor) + to * factor;
    }

    public override void SetStartToCurrentValue() { from = value; }

    public override void SetEndToCurrentValue() { to = value; }
}

public class TweenHeight : UITweener
{
    public int from = 100;
    public int to = 100;
    public bool updateTable;

    UIWidget mWidget;

    public UIWidget cachedWidget
    {
        get { return Cached(ref mWidget); }
    }

    [Obsolete("Use 'value' instead")]
    public int height
    {
        get { return value; }
        set { this.value = value; }
    }

    public int value
    {
        get { return cachedWidget != null ? cachedWidget.height : 0; }
        set { if (cachedWidget != null) cachedWidget.height = value; }
    }

    protected override void OnUpdate(float factor, bool isFinished)
    {
        value = Mathf.RoundToInt(from * (1f - factor) + to * factor);
        if (updateTable) UILayoutHelper.MarkTable(gameObject);
    }

    public static TweenHeight Begin(UIWidget widget, float duration, int height)
    {
        TweenHeight comp = UITweener.Begin<TweenHeight>(widget.gameObject, duration);
        comp.from = widget.height;
        comp.to = height;
        if (duration <= 0f) comp.value = height;
        return comp;
    }

    public override void SetStartToCurrentValue() { from = value; }

    public override void SetEndToCurrentValue() { to = value; }
}

public class TweenWidth : UITweener
{
    public int from = 100;
    public int to = 100;
    public bool updateTable;

    UIWidget mWidget;

    public UIWidget cachedWidget
    {
        get { return Cached(ref mWidget); }
    }

    [Obsolete("Use 'value' instead")]
    public int width
    {
        get { return value; }
        set { this.value = value; }
    }

    public int value
    {
        get { return cachedWidget != null ? cachedWidget.width : 0; }
        set { if (cachedWidget != null) cachedWidget.width = value; }
    }

    protected override void OnUpdate(float factor, bool isFinished)
    {
        value = Mathf.RoundToInt(from * (1f - factor) + to * factor);
        if (updateTable) UILayoutHelper.MarkTable(gameObject);
    }

    public static TweenWidth Begin(UIWidget widget, float duration, int width)
    {
        TweenWidth comp = UITweener.Begin<TweenWidth>(widget.gameObject, duration);
        comp.from = widget.width;
        comp.to = width;
        if (duration <= 0f) comp.value = width;
        return comp;
    }

    public override void SetStartToCurrentValue() { from = value; }

    public override void SetEndToCurrentValue() { to = value; }
}

public class TweenVolume : UITweener
{
    public float from = 1f;
    public float to = 1f;

    AudioSource mSource;

    public AudioSource audioSource
    {
        get { return Cached(ref mSource); }
    }

    public float value
    {
        get { return audioSource != null ? audioSource.volume : 0f; }
        set { if (audioSource != null) audioSource.volume = value; }
    }

    protected override void OnUpdate(float factor, bool isFinished)
    {
        value = from * (1f - factor) + to * factor;
        if (audioSource != null) audioSource.enabled = audioSource.volume > 0.01f;
    }

    public static TweenVolume Begin(GameObject go, float duration, float targetVolume)
    {
        TweenVolume comp = UITweener.Begin<TweenVolume>(go, duration);
        comp.from = comp.value;
        comp.to = targetVolume;
        if (duration <= 0f) comp.value = targetVolume;
        return comp;
    }

    public override void SetStartToCurrentValue() { from = value; }

    public override void SetEndToCurrentValue() { to = value; }
}

// Shared by the tweens with updateTable: asks the nearest UITable above to lay out again.
static class UILayoutHelper
{
    public static void MarkTable(GameObject go)
    {
        UITable table = NGUITools.FindInParents<UITable>(go);
        if (table != null) table.repositionNow = true;
    }
}
