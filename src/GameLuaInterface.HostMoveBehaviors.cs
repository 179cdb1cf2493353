/*
 * Lets Lua scripts start and adjust movement behaviors on a game object. Each static method is a
 * Lua C callback that reads its arguments from the Lua stack L by position, checks each type
 * before reading it, and forwards the values to the ECObjectComponent on the GameObject passed as
 * argument 1. Required arguments come first, then optional ones read only while lua_gettop reaches
 * their slot, ending with an optional finish callback. The return value is the number of results
 * pushed back to Lua, which is zero everywhere except ChangeChargeTargetPos.
 */
using System;
using UnityEngine;
using LuaInterface;

public partial class GameLuaInterface
{
	/// <summary>
	/// Lua slots are 1 object, 2 bReUse, 3 eSubType, 4 freefallDur, 5 nFlyUpDown, 6 destPos table,
	/// 7 speed and 8 bSkillMove, all required. Slots 9 to 15 are optional: SpecJumpSpeedV,
	/// SpecJumpUpG, SpecJumpDownG, SpecJumpMaxTime, bFreefallVertdown, JumpVertSpeed and JumpCount.
	/// Slot 16 is an optional function. A call with exactly 8 arguments gets every default, and a
	/// call with 16 arguments also attaches the callback.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	public static int AddHPMoveBehavior(System.IntPtr L)
	{
		// index is advanced just before each argument is checked, so the slot number in every
		// error message is the one the caller got wrong.
		int index = 1;
		if (!LuaDLL.lua_isuserdata(L, index))
		{
			LuaDLL.lua_pushstring(L, String.Format("AddHPMoveBehavior: param {0} must be gameobject", index));
			LuaDLL.lua_error(L);
			return 1;
		}
		// The userdata check alone does not prove the value is a GameObject; LuaStatic.GetObj maps
		// the raw pointer back to the managed object, and only a successful lookup reaches the
		// cast.
		IntPtr pObj = LuaDLL.lua_touserdata(L, index);
		GameObject go = null;
		object obj = null;
		if (LuaStatic.GetObj(pObj, out obj))
		{
			go = (GameObject)obj;
		}
		else
		{
			// Unlike the type checks, this branch pushes no message string of its own before
			// raising the error.
			LuaStatic.traceback(L, "Lua traceback:");
			LuaDLL.lua_error(L);
			return 1;
		}

		// The component is required because it performs the move; a GameObject without
		// ECObjectComponent is treated as a Lua error, not as a silent no-op.
		ECObjectComponent oc = go.GetComponent<ECObjectComponent>();
		if(oc == null)
		{
			LuaStatic.traceback(L, "Lua traceback:");
			LuaDLL.lua_error(L);
			return 1;
		}

		index++;
		// lua_isboolean accepts only true or false, so nil, 0 or 1 in this slot raise an error
		// instead of being coerced.
		if (!LuaDLL.lua_isboolean(L, index))
		{
			LuaDLL.lua_pushstring(L, String.Format("AddHPMoveBehavior: param {0} must be boolean(bReUse)", index));
			LuaStatic.traceback(L, "Lua traceback:");
			LuaDLL.lua_error(L);
			return 1;
		}
		bool bReUse = LuaDLL.lua_toboolean(L, index);

		index++;
		if (!LuaDLL.lua_isnumber(L, index))
		{
			LuaDLL.lua_pushstring(L, String.Format("AddHPMoveBehavior: param {0} must be number(eSubType)", index));
			LuaDLL.lua_error(L);
			return 1;
		}
		// lua_tonumber yields a double, and the explicit enum cast truncates it toward zero, so
		// 2.7 becomes value 2; no check is made that the number names a defined member.
		BehaviorSubType eSubType = (BehaviorSubType)LuaDLL.lua_tonumber(L, index);

		index++;
		if (!LuaDLL.lua_isnumber(L, index))
		{
			LuaDLL.lua_pushstring(L, String.Format("AddHPMoveBehavior: param {0} must be number(freefallDur)", index));
			LuaDLL.lua_error(L);
			return 1;
		}
		float freefallDur = LuaDLL.lua_tofloat(L, index);

		index++;
		if (!LuaDLL.lua_isnumber(L, index))
		{
			LuaDLL.lua_pushstring(L, String.Format("AddHPMoveBehavior: param {0} must be number(nFlyUpDown)", index));
			LuaDLL.lua_error(L);
			return 1;
		}
		FlyUpDown nFlyUpDown = (FlyUpDown)LuaDLL.lua_tonumber(L, index);

		index++;
		if (!LuaDLL.lua_istable(L, index))
		{
			LuaDLL.lua_pushstring(L, String.Format("AddHPMoveBehavior: param {0} must be vector3(destPos)", index));
			LuaDLL.lua_error(L);
			return 1;
		}
		// The slot must be a table, which ReadVector3FromLua turns into a Vector3.
		Vector3 destPos = LuaStatic.ReadVector3FromLua(L, index);

		index++;
		if (!LuaDLL.lua_isnumber(L, index))
		{
			LuaDLL.lua_pushstring(L, String.Format("AddMoveBehavior: param {0} must be float(speed)", index));
			LuaDLL.lua_error(L);
			return 1;
		}
		float speed = LuaDLL.lua_tofloat(L, index);

		index++;
		if (!LuaDLL.lua_isboolean(L, index))
		{
			LuaDLL.lua_pushstring(L, String.Format("AddHPMoveBehavior: param {0} must be bool(bSkillMove)", index));
			LuaDLL.lua_error(L);
			return 1;
		}
		bool bSkillMove = LuaDLL.lua_toboolean(L, index);

		index++;
		// Each optional slot keeps its default when lua_gettop is below index. A nil passed in the
		// slot still counts toward lua_gettop, so it fails the type check. To give a later
		// optional argument, the caller must therefore supply real values for every slot before
		// it.
		float SpecJumpSpeedV = 0f;
		if (LuaDLL.lua_gettop(L) >= index)
		{
			if (!LuaDLL.lua_isnumber(L, index))
			{
				LuaDLL.lua_pushstring(L, String.Format("AddHPMoveBehavior: param {0} must be float(SpecJumpSpeedV)", index));
				LuaDLL.lua_error(L);
				return 1;
			}
			SpecJumpSpeedV = LuaDLL.lua_tofloat(L, index);
		}

		index++;
		float SpecJumpUpG = 0f;
		if (LuaDLL.lua_gettop(L) >= index)
		{
			if (!LuaDLL.lua_isnumber(L, index))
			{
				LuaDLL.lua_pushstring(L, String.Format("AddHPMoveBehavior: param {0} must be float(SpecJumpUpG)", index));
				LuaDLL.lua_error(L);
				return 1;
			}
			SpecJumpUpG = LuaDLL.lua_tofloat(L, index);
		}

		index++;
		float SpecJumpDownG = 0f;
		if (LuaDLL.lua_gettop(L) >= index)
		{
			if (!LuaDLL.lua_isnumber(L, index))
			{
				LuaDLL.lua_pushstring(L, String.Format("AddHPMoveBehavior: param {0} must be float(SpecJumpDownG)", index));
				LuaDLL.lua_error(L);
				return 1;
			}
			SpecJumpDownG = LuaDLL.lua_tofloat(L, index);
		}

		index++;
		float SpecJumpMaxTime = 0f;
		if (LuaDLL.lua_gettop(L) >= index)
		{
			if (!LuaDLL.lua_isnumber(L, index))
			{
				LuaDLL.lua_pushstring(L, String.Format("AddHPMoveBehavior: param {0} must be float(SpecJumpMaxTime)", index));
				LuaDLL.lua_error(L);
				return 1;
			}
			SpecJumpMaxTime = LuaDLL.lua_tofloat(L, index);
		}

		index++;
		// This optional flag defaults to true, while the other optional numbers default to 0.
		bool bFreefallVertdown = true;
		if (LuaDLL.lua_gettop(L) >= index)
		{
			if (!LuaDLL.lua_isboolean(L, index))
			{
				LuaDLL.lua_pushstring(L, String.Format("AddHPMoveBehavior: param {0} must be bool(bFreefallVertdown)", index));
				LuaDLL.lua_error(L);
				return 1;
			}
			bFreefallVertdown = LuaDLL.lua_toboolean(L, index);
		}

		index++;
		float JumpVertSpeed = 0f;
		if (LuaDLL.lua_gettop(L) >= index)
		{
			if (!LuaDLL.lua_isnumber(L, index))
			{
				LuaDLL.lua_pushstring(L, String.Format("AddHPMoveBehavior: param {0} must be float(JumpVertSpeed)", index));
				LuaDLL.lua_error(L);
				return 1;
			}
			JumpVertSpeed = LuaDLL.lua_tofloat(L, index);
		}

		index++;
		// JumpCount is read through lua_tointeger rather than as a float, so it reaches the
		// component as an int.
		int JumpCount = 0;
		if (LuaDLL.lua_gettop(L) >= index)
		{
			if (!LuaDLL.lua_isnumber(L, index))
			{
				LuaDLL.lua_pushstring(L, String.Format("AddHPMoveBehavior: param {0} must be int(JumpCount)", index));
				LuaDLL.lua_error(L);
				return 1;
			}
			JumpCount = LuaDLL.lua_tointeger(L, index);
		}

		index ++;
		// The callback is optional only at the very end. If anything sits in this slot it must be
		// a function; otherwise OnFinish stays null.
		bool IsParamCallbackValid = LuaDLL.lua_gettop(L) >= index;
		if (IsParamCallbackValid && !LuaDLL.lua_isfunction(L, index))
		{
			LuaDLL.lua_pushstring(L, String.Format("AddHPMoveBehavior: param {0} must be function(callback)", index));
			LuaDLL.lua_error(L);
			return 1;
		}
		OnBehaviorFinsh OnFinish = null;
		if (IsParamCallbackValid)
		{
			// SetBehaviorOnFinishCallback takes the Lua function at this slot and returns the
			// OnBehaviorFinsh delegate handed to the component.
			OnFinish = SetBehaviorOnFinishCallback(L, index);
		}
		index ++;
		// The C# argument order differs from the Lua order: OnFinish comes right after bSkillMove,
		// ahead of the optional jump values, so edits to either side must keep the two mappings in
		// step.
		oc.AddHPMoveBehavior(bReUse, eSubType, freefallDur, nFlyUpDown, destPos,
			speed, bSkillMove, OnFinish, SpecJumpSpeedV, SpecJumpUpG, SpecJumpDownG,
			SpecJumpMaxTime, bFreefallVertdown, JumpVertSpeed, JumpCount);

		// Zero means nothing is returned to the Lua caller.
		return 0;
	}

	/// <summary>
	/// Works like AddHPMoveBehavior but has no destination and no bFreefallVertdown slot. The slots
	/// are 1 object, 2 bReUse, 3 eSubType, 4 freefallDur, 5 flying up/down value and 6 speed, plus
	/// 7 bSkillMove, all required. Slots 8 to 13 are optional: SpecJumpSpeedV, SpecJumpUpG,
	/// SpecJumpDownG, SpecJumpMaxTime, JumpVertSpeed and JumpCount. Slot 14 is an optional
	/// function.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	public static int AddHPJoystickMoveBehavior(System.IntPtr L)
	{
		int index = 1;
		if (!LuaDLL.lua_isuserdata(L, index))
		{
			LuaDLL.lua_pushstring(L, String.Format("AddHPJoystickMoveBehavior: param {0} must be gameobject", index));
			LuaDLL.lua_error(L);
			return 1;
		}
		IntPtr pObj = LuaDLL.lua_touserdata(L, index);
		GameObject go = null;
		object obj = null;
		if (LuaStatic.GetObj(pObj, out obj))
		{
			go = (GameObject)obj;
		}
		else
		{
			LuaStatic.traceback(L, "Lua traceback:");
			LuaDLL.lua_error(L);
			return 1;
		}

		ECObjectComponent oc = go.GetComponent<ECObjectComponent>();
		if(oc == null)
		{
			LuaStatic.traceback(L, "Lua traceback:");
			LuaDLL.lua_error(L);
			return 1;
		}

		index++;
		if (!LuaDLL.lua_isboolean(L, index))
		{
			LuaDLL.lua_pushstring(L, String.Format("AddHPJoystickMoveBehavior: param {0} must be boolean(bReUse)", index));
			LuaStatic.traceback(L, "Lua traceback:");
			LuaDLL.lua_error(L);
			return 1;
		}
		bool bReUse = LuaDLL.lua_toboolean(L, index);

		index++;
		if (!LuaDLL.lua_isnumber(L, index))
		{
			LuaDLL.lua_pushstring(L, String.Format("AddHPJoystickMoveBehavior: param {0} must be number(eSubType)", index));
			LuaDLL.lua_error(L);
			return 1;
		}
		BehaviorSubType eSubType = (BehaviorSubType)LuaDLL.lua_tonumber(L, index);

		index++;
		if (!LuaDLL.lua_isnumber(L, index))
		{
			LuaDLL.lua_pushstring(L, String.Format("AddHPJoystickMoveBehavior: param {0} must be number(freefallDur)", index));
			LuaDLL.lua_error(L);
			return 1;
		}
		float freefallDur = LuaDLL.lua_tofloat(L, index);

		index++;
		if (!LuaDLL.lua_isnumber(L, index))
		{
			LuaDLL.lua_pushstring(L, String.Format("AddHPJoystickMoveBehavior: param {0} must be number(nVertUpDown)", index));
			LuaDLL.lua_error(L);
			return 1;
		}
		// The number is cast to FlyUpDown in the same way as in the other move callbacks, so
		// fractional values truncate.
		FlyUpDown nFlyUpDown = (FlyUpDown)LuaDLL.lua_tonumber(L, index);

		index++;
		if (!LuaDLL.lua_isnumber(L, index))
		{
			LuaDLL.lua_pushstring(L, String.Format("AddHPJoystickMoveBehavior: param {0} must be float(speed)", index));
			LuaDLL.lua_error(L);
			return 1;
		}
		float speed = LuaDLL.lua_tofloat(L, index);

		index++;
		if (!LuaDLL.lua_isboolean(L, index))
		{
			LuaDLL.lua_pushstring(L, String.Format("AddHPJoystickMoveBehavior: param {0} must be bool(bSkillMove)", index));
			LuaDLL.lua_error(L);
			return 1;
		}
		bool bSkillMove = LuaDLL.lua_toboolean(L, index);

		index++;
		// Because there is no destPos or bFreefallVertdown here, the optional block starts at slot
		// 8 and JumpVertSpeed sits at slot 12, not at the positions it has in AddHPMoveBehavior.
		float SpecJumpSpeedV = 0f;
		if (LuaDLL.lua_gettop(L) >= index)
		{
			if (!LuaDLL.lua_isnumber(L, index))
			{
				LuaDLL.lua_pushstring(L, String.Format("AddHPJoystickMoveBehavior: param {0} must be float(SpecJumpSpeedV)", index));
				LuaDLL.lua_error(L);
				return 1;
			}
			SpecJumpSpeedV = LuaDLL.lua_tofloat(L, index);
		}

		index++;
		float SpecJumpUpG = 0f;
		if (LuaDLL.lua_gettop(L) >= index)
		{
			if (!LuaDLL.lua_isnumber(L, index))
			{
				LuaDLL.lua_pushstring(L, String.Format("AddHPJoystickMoveBehavior: param {0} must be float(SpecJumpUpG)", index));
				LuaDLL.lua_error(L);
				return 1;
			}
			SpecJumpUpG = LuaDLL.lua_tofloat(L, index);
		}

		index++;
		float SpecJumpDownG = 0f;
		if (LuaDLL.lua_gettop(L) >= index)
		{
			if (!LuaDLL.lua_isnumber(L, index))
			{
				LuaDLL.lua_pushstring(L, String.Format("AddHPJoystickMoveBehavior: param {0} must be float(SpecJumpDownG)", index));
				LuaDLL.lua_error(L);
				return 1;
			}
			SpecJumpDownG = LuaDLL.lua_tofloat(L, index);
		}

		index++;
		float SpecJumpMaxTime = 0f;
		if (LuaDLL.lua_gettop(L) >= index)
		{
			if (!LuaDLL.lua_isnumber(L, index))
			{
				LuaDLL.lua_pushstring(L, String.Format("AddHPJoystickMoveBehavior: param {0} must be float(SpecJumpMaxTime)", index));
				LuaDLL.lua_error(L);
				return 1;
			}
			SpecJumpMaxTime = LuaDLL.lua_tofloat(L, index);
		}

		index++;
		float JumpVertSpeed = 0f;
		if (LuaDLL.lua_gettop(L) >= index)
		{
			if (!LuaDLL.lua_isnumber(L, index))
			{
				LuaDLL.lua_pushstring(L, String.Format("AddHPJoystickMoveBehavior: param {0} must be float(JumpVertSpeed)", index));
				LuaDLL.lua_error(L);
				return 1;
			}
			JumpVertSpeed = LuaDLL.lua_tofloat(L, index);
		}

		index++;
		int JumpCount = 0;
		if (LuaDLL.lua_gettop(L) >= index)
		{
			if (!LuaDLL.lua_isnumber(L, index))
			{
				LuaDLL.lua_pushstring(L, String.Format("AddHPJoystickMoveBehavior: param {0} must be int(JumpCount)", index));
				LuaDLL.lua_error(L);
				return 1;
			}
			JumpCount = LuaDLL.lua_tointeger(L, index);
		}

		index ++;
		bool IsParamCallbackValid = LuaDLL.lua_gettop(L) >= index;
		if (IsParamCallbackValid && !LuaDLL.lua_isfunction(L, index))
		{
			LuaDLL.lua_pushstring(L, String.Format("AddHPJoystickMoveBehavior: param {0} must be function(callback)", index));
			LuaDLL.lua_error(L);
			return 1;
		}
		OnBehaviorFinsh OnFinish = null;
		if (IsParamCallbackValid)
		{
			OnFinish = SetBehaviorOnFinishCallback(L, index);
		}

		// As in AddHPMoveBehavior, OnFinish is passed before the optional jump values, whatever
		// its Lua position.
		oc.AddHPJoystickMoveBehavior(bReUse, eSubType, freefallDur, nFlyUpDown, speed, bSkillMove,
			OnFinish, SpecJumpSpeedV, SpecJumpUpG, SpecJumpDownG, SpecJumpMaxTime, JumpVertSpeed, JumpCount);

		return 0;
	}

	/// <summary>
	/// The slots are 1 object, 2 bReUse, 3 eSubType, 4 target position table, 5 control position
	/// table and 6 speed, all required, with an optional function in slot 7. This callback reads no
	/// free-fall, flying up/down or jump values.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	public static int AddHPArcMoveBehavior(System.IntPtr L)
	{
		int index = 1;

		if (!LuaDLL.lua_isuserdata(L, index))
		{
			LuaDLL.lua_pushstring(L, String.Format("AddArcMoveBehavior: param {0} must be gameobject", index));
			LuaDLL.lua_error(L);
			return 1;
		}
		IntPtr pObj = LuaDLL.lua_touserdata(L, index);
		GameObject go = null;
		object obj = null;
		if (LuaStatic.GetObj(pObj, out obj))
		{
			go = (GameObject)obj;
		}
		else
		{
			LuaStatic.traceback(L, "Lua traceback:");
			LuaDLL.lua_error(L);
			return 1;
		}

		ECObjectComponent oc = go.GetComponent<ECObjectComponent>();
		if(oc == null)
		{
			LuaStatic.traceback(L, "Lua traceback:");
			LuaDLL.lua_error(L);
			return 1;
		}

		index++;
		if (!LuaDLL.lua_isboolean(L, index))
		{
			LuaDLL.lua_pushstring(L, String.Format("AddArcMoveBehavior: param {0} must be boolean(bReUse)", index));
			LuaStatic.traceback(L, "Lua traceback:");
			LuaDLL.lua_error(L);
			return 1;
		}
		bool bReUse = LuaDLL.lua_toboolean(L, index);

		index++;
		if (!LuaDLL.lua_isnumber(L, index))
		{
			LuaDLL.lua_pushstring(L, String.Format("AddArcMoveBehavior: param {0} must be number(eSubType)", index));
			LuaDLL.lua_error(L);
			return 1;
		}
		BehaviorSubType eSubType = (BehaviorSubType)LuaDLL.lua_tonumber(L, index);

		index++;
		if (!LuaDLL.lua_istable(L, index))
		{
			LuaDLL.lua_pushstring(L, String.Format("AddArcMoveBehavior: param {0} must be vector3", index));
			LuaDLL.lua_error(L);
			return 1;
		}
		// Slots 4 and 5 are both Vector3 tables; swapping them in Lua passes the type check but
		// exchanges target and control point.
		Vector3 ToPos = LuaStatic.ReadVector3FromLua(L, index);

		index++;
		if (!LuaDLL.lua_istable(L, index))
		{
			LuaDLL.lua_pushstring(L, String.Format("AddArcMoveBehavior: param {0} must be vector3", index));
			LuaDLL.lua_error(L);
			return 1;
		}
		Vector3 ControlPos = LuaStatic.ReadVector3FromLua(L, index);

		index++;
		if (!LuaDLL.lua_isnumber(L, index))
		{
			LuaDLL.lua_pushstring(L, String.Format("AddArcMoveBehavior: param {0} must be float", index));
			LuaDLL.lua_error(L);
			return 1;
		}
		float Speed = LuaDLL.lua_tofloat(L, index);

		index ++;
		// With exactly six arguments there is no callback and OnFinish is null.
		bool IsParamCallbackValid = LuaDLL.lua_gettop(L) >= index;
		if (IsParamCallbackValid && !LuaDLL.lua_isfunction(L, index))
		{
			LuaDLL.lua_pushstring(L, String.Format("AddMoveBehavior: param {0} must be function", index));
			LuaDLL.lua_error(L);
			return 1;
		}
		OnBehaviorFinsh OnFinish = null;
		if (IsParamCallbackValid)
		{
			OnFinish = SetBehaviorOnFinishCallback(L, index);
		}

		// The speed given here can later be replaced through ChangeHPArcMoveSpeed on the same
		// object.
		oc.AddHPArcMoveBehavior(bReUse, eSubType, ToPos, ControlPos, Speed, OnFinish);
		return 0;
	}

	/// <summary>
	/// Takes the object in slot 1 and a number in slot 2. Both types are checked before the object
	/// is resolved, so a bad speed fails even when the object lookup would also fail.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	public static int ChangeHPArcMoveSpeed(System.IntPtr L)
	{
		if (!LuaDLL.lua_isuserdata(L, 1))
		{
			LuaDLL.lua_pushstring(L, "ChangeHPArcMoveSpeed: param 1 must be gameobject");
			LuaDLL.lua_error(L);
			return 1;
		}
		if (!LuaDLL.lua_isnumber(L, 2))
		{
			LuaDLL.lua_pushstring(L, "ChangeHPArcMoveSpeed: param 2 must be float");
			LuaDLL.lua_error(L);
			return 1;
		}

		IntPtr pObj = LuaDLL.lua_touserdata(L, 1);
		GameObject go = null;
		object obj = null;
		if (LuaStatic.GetObj(pObj, out obj))
		{
			go = (GameObject)obj;
		}
		else
		{
			LuaStatic.traceback(L, "Lua traceback:");
			LuaDLL.lua_error(L);
			return 1;
		}

		ECObjectComponent oc = go.GetComponent<ECObjectComponent>();
		if(oc == null)
		{
			LuaStatic.traceback(L, "Lua traceback:");
			LuaDLL.lua_error(L);
			return 1;
		}

		// The speed is read only after the component lookup succeeds, and it is passed through
		// with no range check.
		float fSpeed = LuaDLL.lua_tofloat(L, 2);

		oc.ChangeHPArcMoveSpeed(fSpeed);
		return 0;
	}

	/// <summary>
	/// Takes the object in slot 1 and a Vector3 table in slot 2, and returns one integer to Lua,
	/// the result of the component's ChangeChargeTargetPos.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	public static int ChangeChargeTargetPos(System.IntPtr L)
	{
		if (!LuaDLL.lua_isuserdata(L, 1))
		{
			LuaDLL.lua_pushstring(L, "ChangeChargeTargetPos: param 1 must be gameobject");
			LuaDLL.lua_error(L);
			return 1;
		}
		if (!LuaDLL.lua_istable(L, 2))
		{
			LuaDLL.lua_pushstring(L, "ChangeChargeTargetPos: param 2 must be vector3");
			LuaDLL.lua_error(L);
			return 1;
		}

		IntPtr pObj = LuaDLL.lua_touserdata(L, 1);
		GameObject go = null;
		object obj = null;
		if (LuaStatic.GetObj(pObj, out obj))
		{
			go = (GameObject)obj;
		}
		else
		{
			LuaStatic.traceback(L, "Lua traceback:");
			LuaDLL.lua_error(L);
			return 1;
		}

		ECObjectComponent oc = go.GetComponent<ECObjectComponent>();
		if(oc == null)
		{
			LuaStatic.traceback(L, "Lua traceback:");
			LuaDLL.lua_error(L);
			return 1;
		}

		// The table in slot 2 was type-checked before the object lookup but is only converted
		// here.
		Vector3 vecNewChargePos = LuaStatic.ReadVector3FromLua(L, 2);

		int nRes = oc.ChangeChargeTargetPos(vecNewChargePos);
		// Pushing the result and returning 1 is what makes the integer the call's single Lua
		// return value.
		LuaDLL.lua_pushinteger(L, nRes);
		return 1;
	}

	/// <summary>
	/// Matches AddHPMoveBehavior up to speed, but there is no bSkillMove slot. The slots are 1
	/// object, 2 bReUse, 3 eSubType, 4 freefallDur, 5 nFlyUpDown, 6 destPos and 7 speed, all
	/// required. Slots 8 to 13 are optional: SpecJumpSpeedV, SpecJumpUpG, SpecJumpDownG,
	/// SpecJumpMaxTime, JumpVertSpeed and JumpCount. Slot 14 is the optional bAutoGliding and slot
	/// 15 an optional function.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	public static int AddHPAutoMoveBehavior(System.IntPtr L)
	{
		int index = 1;
		if (!LuaDLL.lua_isuserdata(L, index))
		{
			LuaDLL.lua_pushstring(L, String.Format("AddHPAutoMoveBehavior: param {0} must be gameobject", index));
			// This callback also adds a traceback for more of its type errors than the other move
			// callbacks do.
			LuaStatic.traceback(L, "Lua traceback:");
			LuaDLL.lua_error(L);
			return 1;
		}
		IntPtr pObj = LuaDLL.lua_touserdata(L, index);
		GameObject go = null;
		object obj = null;
		if (LuaStatic.GetObj(pObj, out obj))
		{
			go = (GameObject)obj;
		}
		else
		{
			LuaStatic.traceback(L, "Lua traceback:");
			LuaDLL.lua_error(L);
			return 1;
		}

		ECObjectComponent oc = go.GetComponent<ECObjectComponent>();
		if(oc == null)
		{
			LuaStatic.traceback(L, "Lua traceback:");
			LuaDLL.lua_error(L);
			return 1;
		}

		index++;
		if (!LuaDLL.lua_isboolean(L, index))
		{
			LuaDLL.lua_pushstring(L, String.Format("AddHPAutoMoveBehavior: param {0} must be boolean(bReUse)", index));
			LuaStatic.traceback(L, "Lua traceback:");
			LuaDLL.lua_error(L);
			return 1;
		}
		bool bReUse = LuaDLL.lua_toboolean(L, index);

		index++;
		if (!LuaDLL.lua_isnumber(L, index))
		{
			LuaDLL.lua_pushstring(L, String.Format("AddHPAutoMoveBehavior: param {0} must be number(eSubType)", index));
			LuaStatic.traceback(L, "Lua traceback:");
			LuaDLL.lua_error(L);
			return 1;
		}
		BehaviorSubType eSubType = (BehaviorSubType)LuaDLL.lua_tonumber(L, index);

		index++;
		if (!LuaDLL.lua_isnumber(L, index))
		{
			LuaDLL.lua_pushstring(L, String.Format("AddHPAutoMoveBehavior: param {0} must be number(freefallDur)", index));
			LuaDLL.lua_error(L);
			return 1;
		}
		float freefallDur = LuaDLL.lua_tofloat(L, index);

		index++;
		if (!LuaDLL.lua_isnumber(L, index))
		{
			LuaDLL.lua_pushstring(L, String.Format("AddHPAutoMoveBehavior: param {0} must be number(nFlyUpDown)", index));
			LuaDLL.lua_error(L);
			return 1;
		}
		FlyUpDown nFlyUpDown = (FlyUpDown)LuaDLL.lua_tonumber(L, index);

		index++;
		if (!LuaDLL.lua_istable(L, index))
		{
			LuaDLL.lua_pushstring(L, String.Format("AddHPAutoMoveBehavior: param {0} must be vector3", index));
			LuaStatic.traceback(L, "Lua traceback:");
			LuaDLL.lua_error(L);
			return 1;
		}
		Vector3 destPos = LuaStatic.ReadVector3FromLua(L, index);

		index++;
		if (!LuaDLL.lua_isnumber(L, index))
		{
			LuaDLL.lua_pushstring(L, String.Format("AddHPAutoMoveBehavior: param {0} must be float", index));
			LuaStatic.traceback(L, "Lua traceback:");
			LuaDLL.lua_error(L);
			return 1;
		}
		float speed = LuaDLL.lua_tofloat(L, index);

		index++;
		float SpecJumpSpeedV = 0f;
		if (LuaDLL.lua_gettop(L) >= index)
		{
			if (!LuaDLL.lua_isnumber(L, index))
			{
				LuaDLL.lua_pushstring(L, String.Format("AddHPAutoMoveBehavior: param {0} must be float(SpecJumpSpeedV)", index));
				LuaDLL.lua_error(L);
				return 1;
			}
			SpecJumpSpeedV = LuaDLL.lua_tofloat(L, index);
		}

		index++;
		float SpecJumpUpG = 0f;
		if (LuaDLL.lua_gettop(L) >= index)
		{
			if (!LuaDLL.lua_isnumber(L, index))
			{
				LuaDLL.lua_pushstring(L, String.Format("AddHPAutoMoveBehavior: param {0} must be float(SpecJumpUpG)", index));
				LuaDLL.lua_error(L);
				return 1;
			}
			SpecJumpUpG = LuaDLL.lua_tofloat(L, index);
		}

		index++;
		float SpecJumpDownG = 0f;
		if (LuaDLL.lua_gettop(L) >= index)
		{
			if (!LuaDLL.lua_isnumber(L, index))
			{
				LuaDLL.lua_pushstring(L, String.Format("AddHPAutoMoveBehavior: param {0} must be float(SpecJumpDownG)", index));
				LuaDLL.lua_error(L);
				return 1;
			}
			SpecJumpDownG = LuaDLL.lua_tofloat(L, index);
		}

		index++;
		float SpecJumpMaxTime = 0f;
		if (LuaDLL.lua_gettop(L) >= index)
		{
			if (!LuaDLL.lua_isnumber(L, index))
			{
				LuaDLL.lua_pushstring(L, String.Format("AddHPAutoMoveBehavior: param {0} must be float(SpecJumpMaxTime)", index));
				LuaDLL.lua_error(L);
				return 1;
			}
			SpecJumpMaxTime = LuaDLL.lua_tofloat(L, index);
		}

		index++;
		float JumpVertSpeed = 0f;
		if (LuaDLL.lua_gettop(L) >= index)
		{
			if (!LuaDLL.lua_isnumber(L, index))
			{
				LuaDLL.lua_pushstring(L, String.Format("AddHPAutoMoveBehavior: param {0} must be float(JumpVertSpeed)", index));
				LuaDLL.lua_error(L);
				return 1;
			}
			JumpVertSpeed = LuaDLL.lua_tofloat(L, index);
		}

		index++;
		int JumpCount = 0;
		if (LuaDLL.lua_gettop(L) >= index)
		{
			if (!LuaDLL.lua_isnumber(L, index))
			{
				LuaDLL.lua_pushstring(L, String.Format("AddHPAutoMoveBehavior: param {0} must be int(JumpCount)", index));
				LuaDLL.lua_error(L);
				return 1;
			}
			JumpCount = LuaDLL.lua_tointeger(L, index);
		}

		index++;
		// bAutoGliding defaults to false and is the last optional value before the callback, so
		// setting it means passing all six jump values first.
		bool bAutoGliding = false;
		if (LuaDLL.lua_gettop(L) >= index)
		{
			if (!LuaDLL.lua_isboolean(L, index))
			{
				LuaDLL.lua_pushstring(L, String.Format("AddHPAutoMoveBehavior: param {0} must be boolean(bAutoGliding)", index));
				LuaDLL.lua_error(L);
				return 1;
			}
			bAutoGliding = LuaDLL.lua_toboolean(L, index);
		}

		index ++;
		// The callback slot is 15 here, so a function passed at slot 14 fails the boolean check
		// for bAutoGliding.
		bool IsParamCallbackValid = LuaDLL.lua_gettop(L) >= index;
		if (IsParamCallbackValid && !LuaDLL.lua_isfunction(L, index))
		{
			LuaDLL.lua_pushstring(L, String.Format("AddHPAutoMoveBehavior: param {0} must be function", index));
			LuaStatic.traceback(L, "Lua traceback:");
			LuaDLL.lua_error(L);
			return 1;
		}
		OnBehaviorFinsh OnFinish = null;
		if (IsParamCallbackValid)
		{
			OnFinish = SetBehaviorOnFinishCallback(L, index);
		}
		// OnFinish is passed right after speed, and bAutoGliding goes last, after JumpCount.
		oc.AddHPAutoMoveBehavior(bReUse, eSubType, freefallDur, nFlyUpDown, destPos,
			speed, OnFinish, SpecJumpSpeedV, SpecJumpUpG, SpecJumpDownG, SpecJumpMaxTime,
			JumpVertSpeed, JumpCount, bAutoGliding);

		return 0;
	}
};
