/*
 * Drives a blur post effect from an animation curve. OnStart takes the last key's time as the run
 * length. OnUpdate feeds the curve value at mTotalTime into blurLev of the effect given by
 * SetPostProcess, and OnFinish disables that effect.
 */
using System;
using UnityEngine;
using LuaInterface;


public class CGLuaEventPostGaussianBlur : CGLuaEvent
{
	PostProcessGaussianBlur postProcess;
	float mTimeLength;
	public AnimationCurve mAlphaCurve = new AnimationCurve();
	public float blurSize = 2.0f; //模糊程度

	protected override void OnStart ()
	{
		base.OnStart ();
		
		mTimeLength = 0.0f;
		int size = mAlphaCurve.length;
		// An empty curve leaves the length at 0, so the finish check compares mTotalTime against
		// 0.
		if (size > 0)
		{
			Keyframe key = mAlphaCurve[size-1];
			mTimeLength = key.time;
		}
	}

    protected override void PushDataToLua(IntPtr L)
    {
        LuaDLL.lua_pushnumber(L, blurSize);
        LuaDLL.lua_setfield(L, -2, "blurSize");
    }

    protected override void AddEventToLua(IntPtr L)
    {
        LuaStatic.addGameObject2Lua(L, this, GetEventType());
    }

	public override string GetEventType()
	{
		return "CGLuaEventPostGaussianBlur";
	}

	protected override void OnUpdate()
	{
		base.OnUpdate();

        float alpha = mAlphaCurve.Evaluate(mTotalTime);
        
        if (null != postProcess)
        {
            postProcess.blurLev = alpha;
        }
        
		if (mTotalTime >= mTimeLength)
		{
			OnFinish();
		}
	}
	
	public void SetPostProcess(PostProcessGaussianBlur pp)
	{
		postProcess = pp;
	}
	
	protected override void OnFinish()
	{
		base.OnFinish();
		
		if (null != postProcess)
		{
			postProcess.enabled = false;
		}
	}
}
