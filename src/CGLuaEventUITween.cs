/*
 * A drama event that drives a UITweener. The tweener is frozen when the event is prepared and
 * released when it starts, and the event finishes once the tweener is disabled. Lua receives the
 * event's id, and SetTweenTransform lets the tween act on another transform.
 */
using LuaInterface;
using UnityEngine;


public class CGLuaEventUITween : CGLuaEvent
{
    public UITweener mTweener;
    private float mAmountPerDelta;
    public string id;

    protected override void OnStartImmediate()
    {
        if (mTweener == null)
        {
            mTweener = GetComponent<UITweener>();
        }
        // OnStartImmediate must run before OnStart, because OnStart restores the rate saved here.
        // mTweener must be set, or else present on this object.
        mAmountPerDelta = mTweener.amountPerDelta;
        mTweener.amountPerDelta = 0;
    }
    protected override void OnStart()
    {
        mTweener.amountPerDelta = mAmountPerDelta;
        mTweener.enabled = true;
        base.OnStart();
    }

    protected override void PushDataToLua(System.IntPtr L)
    {
        LuaDLL.lua_pushstring(L, id);
        LuaDLL.lua_setfield(L, -2, "id");
    }

    protected override void AddEventToLua(System.IntPtr L)
    {
        LuaStatic.addGameObject2Lua(L, this, GetEventType());
    }

    protected override void OnUpdate()
    {
        base.OnUpdate();
        // Finishes on any frame in which the tweener is disabled, whatever disabled it.
        if (!mTweener.enabled)
        {
            OnFinish();
        }
    }

    /// <summary>
    /// Points position, rotation, 360 rotation or scale tweens at another transform; any other
    /// tweener type is left unchanged.
    /// </summary>
    public void SetTweenTransform(Transform trans)
    {
        if (mTweener is TweenPosition)
        {
            TweenPosition pos = mTweener as TweenPosition;
            pos.cachedTransform = trans;
        }
        else if (mTweener is TweenRotation)
        {
            TweenRotation rot = mTweener as TweenRotation;
            rot.cachedTransform= trans;
        }
        else if (mTweener is TweenRotation360)
        {
            TweenRotation360 rot360 = mTweener as TweenRotation360;
            rot360.cachedTransform=trans;
        }
        else if (mTweener is TweenScale)
        {
            TweenScale scale = mTweener as TweenScale;
            scale.cachedTransform=trans;
        }
    }

    public override string GetEventType()
    {
        return "CGLuaEventUITween";
    }
}
