/*
 * Tints the screen with a colored overlay whose alpha follows a curve. OnStart takes the curve's
 * last key time as the length. OnUpdate writes the curve value at mTotalTime into the sprite given
 * by SetUISprite and calls OnFinish once that length is reached. The color, text, speed,
 * hide_on_finish and widescreen settings go to Lua, with the color pushed as a Color object.
 */
using System;
using UnityEngine;
using LuaInterface;


public class CGLuaEventScreenTint : CGLuaEvent
{
    float mTimeLength;
    public  bool  hide_on_finish = true;										//剧本播放结束后，是否关闭遮罩层
    public  UnityEngine.Color tint;												//滤镜颜色
    public  UnityEngine.AnimationCurve mAlphaCurve = new AnimationCurve();		//遮罩透明度改变曲线
    public  int text;															//字
    public  int speed;															//闪烁速度
    public  bool widescreen;
    private UISprite  sprite;													//遮罩层精灵

	protected override void OnStart ()
	{
		base.OnStart ();
		
		mTimeLength = 0.0f;
		int size = mAlphaCurve.length;
		// With no keys, the length stays 0.
		if (size > 0)
		{
			Keyframe key = mAlphaCurve[size-1];
			mTimeLength = key.time;
		}
	}

    protected override void PushDataToLua(IntPtr L)
    {
        LuaStatic.addGameObject2Lua(L, tint, "Color");
        LuaDLL.lua_setfield(L, -2, "color");
        LuaDLL.lua_pushnumber(L, text);
        LuaDLL.lua_setfield(L, -2, "text");
        LuaDLL.lua_pushnumber(L, speed);
        LuaDLL.lua_setfield(L, -2, "speed");
        LuaDLL.lua_pushboolean(L, hide_on_finish);
        LuaDLL.lua_setfield(L, -2, "hide_on_finish");
        LuaDLL.lua_pushboolean(L, widescreen);
        LuaDLL.lua_setfield(L, -2, "widescreen");
    }

    protected override void AddEventToLua(IntPtr L)
    {
        LuaStatic.addGameObject2Lua(L, this, GetEventType());
    }

	public override string GetEventType()
	{
		return "CGLuaEventScreenTint";
	}

    //逐帧刷新
	protected override void OnUpdate()
	{
		base.OnUpdate();
        //根据坐标曲线中存的v.y值刷新sprite的alpha
		float alpha = mAlphaCurve.Evaluate(mTotalTime);
		// Until SetUISprite supplies a sprite, the curve is still evaluated but no alpha is
		// applied.
		if (null != sprite)
		{
			sprite.alpha = alpha;
		}
        
        //播放时长大于设置的时长时, 剧情结束
		if (mTotalTime >= mTimeLength)
		{
			OnFinish();
		}
	}

	public void SetUISprite(UISprite sp)
	{
		sprite = sp;
	}
}
