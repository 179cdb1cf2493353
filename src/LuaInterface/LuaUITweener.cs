/*
 * Exposes the members of a UITweener to Lua scripts through static callbacks that work on a raw
 * Lua state. Each callback takes the target tweener from stack slot 1 and raises a Lua error if it
 * can't be resolved. Getters then push one value and return 1; setters and actions read slot 2
 * onward into a field or method call and return 0. Register must run first: it gathers the
 * callbacks into a method table, published as the global mtUITweener, plus a proxy table
 * mtpUITweener whose __index points at it. SetMtLink then chains that table to mtpMonoBehaviour
 * and builds the UITweener global through the Lua function createcstable.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using LuaInterface;

namespace LuaInterface
{
	public class LuaUITweener
	{
		public LuaUITweener ()
		{
		}

		/// <summary>
		/// The same dictionary instance as LuaStatic.objs, keyed by a userdata address as a long.
		/// get_isnil reads it directly instead of going through Funcs.GetObj.
		/// </summary>
		public static readonly Dictionary<long, System.Object> objs = LuaStatic.objs;

		[MonoPInvokeCallback(typeof(LuaCSFunction))]
		public static int get_method(IntPtr L)
		{
			// Slot 1 is the receiver (the self of a Lua colon call). Any value that doesn't
			// resolve to a UITweener, including nil, takes the error path. Every callback below
			// repeats this guard, and the return after lua_error only matters if that call
			// returns.
			UITweener o = Funcs.GetObj(L, 1) as UITweener;
			if (o == null) {
				LuaStatic.traceback (L, "nullobj call");
				LuaDLL.lua_error (L);
				return 1;
			}
			// The enum is pushed as its underlying integer, so Lua sees plain numbers rather than
			// names.
			LuaDLL.lua_pushinteger(L, (int)o.method);
			return 1;
		}

		[MonoPInvokeCallback(typeof(LuaCSFunction))]
		public static int set_method(IntPtr L)
		{
			UITweener o = Funcs.GetObj(L, 1) as UITweener;
			if (o == null) {
				LuaStatic.traceback (L, "nullobj call");
				LuaDLL.lua_error (L);
				return 1;
			}
			// The integer is cast to the enum without a range check, so the caller must pass one
			// of the enum's underlying values. If slot 2 is not a number, lua_tonumber-style
			// conversion yields 0, which becomes the member with value 0.
			o.method = (UITweener.Method)LuaDLL.lua_tointeger(L, 2);
			return 0;
		}

		[MonoPInvokeCallback(typeof(LuaCSFunction))]
		public static int get_style(IntPtr L)
		{
			UITweener o = Funcs.GetObj(L, 1) as UITweener;
			if (o == null) {
				LuaStatic.traceback (L, "nullobj call");
				LuaDLL.lua_error (L);
				return 1;
			}
			LuaDLL.lua_pushinteger(L, (int)o.style);
			return 1;
		}

		[MonoPInvokeCallback(typeof(LuaCSFunction))]
		public static int set_style(IntPtr L)
		{
			UITweener o = Funcs.GetObj(L, 1) as UITweener;
			if (o == null) {
				LuaStatic.traceback (L, "nullobj call");
				LuaDLL.lua_error (L);
				return 1;
			}
			// Same enum round trip as method: the integer read here must be a value that get_style
			// could have produced.
			o.style = (UITweener.Style)LuaDLL.lua_tointeger(L, 2);
			return 0;
		}

		[MonoPInvokeCallback(typeof(LuaCSFunction))]
		public static int get_animationCurve(IntPtr L)
		{
			UITweener o = Funcs.GetObj(L, 1) as UITweener;
			if (o == null) {
				LuaStatic.traceback (L, "nullobj call");
				LuaDLL.lua_error (L);
				return 1;
			}
			// A null curve is still handed to addGameObject2Lua, but without the AnimationCurve
			// type name, so Lua receives a value in either case and the getter always returns one
			// result.
			if (o.animationCurve == null) {
				LuaStatic.addGameObject2Lua (L, null, string.Empty);
			} else {
				LuaStatic.addGameObject2Lua (L, o.animationCurve, "AnimationCurve");
			}
			return 1;
		}

		[MonoPInvokeCallback(typeof(LuaCSFunction))]
		public static int set_animationCurve(IntPtr L)
		{
			UITweener o = Funcs.GetObj(L, 1) as UITweener;
			if (o == null) {
				LuaStatic.traceback (L, "nullobj call");
				LuaDLL.lua_error (L);
				return 1;
			}
			// A missing argument and an explicit nil both clear the curve. Any other value goes
			// through a direct cast, which throws InvalidCastException if the resolved object is
			// not an AnimationCurve.
			if(!LuaDLL.lua_isnoneornil(L,2))
				o.animationCurve = (AnimationCurve)Funcs.GetObj(L, 2);
			else
				o.animationCurve = null;
			return 0;
		}

		[MonoPInvokeCallback(typeof(LuaCSFunction))]
		public static int get_ignoreTimeScale(IntPtr L)
		{
			UITweener o = Funcs.GetObj(L, 1) as UITweener;
			if (o == null) {
				LuaStatic.traceback (L, "nullobj call");
				LuaDLL.lua_error (L);
				return 1;
			}
			LuaDLL.lua_pushboolean(L, o.ignoreTimeScale);
			return 1;
		}

		[MonoPInvokeCallback(typeof(LuaCSFunction))]
		public static int set_ignoreTimeScale(IntPtr L)
		{
			UITweener o = Funcs.GetObj(L, 1) as UITweener;
			if (o == null) {
				LuaStatic.traceback (L, "nullobj call");
				LuaDLL.lua_error (L);
				return 1;
			}
			// Lua truthiness applies: only nil and false give false, so passing 0 or an empty
			// string sets the flag to true.
			o.ignoreTimeScale = LuaDLL.lua_toboolean(L, 2);
			return 0;
		}

		[MonoPInvokeCallback(typeof(LuaCSFunction))]
		public static int get_delay(IntPtr L)
		{
			UITweener o = Funcs.GetObj(L, 1) as UITweener;
			if (o == null) {
				LuaStatic.traceback (L, "nullobj call");
				LuaDLL.lua_error (L);
				return 1;
			}
			// The float widens to a Lua number (a double) without loss.
			LuaDLL.lua_pushnumber(L, o.delay);
			return 1;
		}

		[MonoPInvokeCallback(typeof(LuaCSFunction))]
		public static int set_delay(IntPtr L)
		{
			UITweener o = Funcs.GetObj(L, 1) as UITweener;
			if (o == null) {
				LuaStatic.traceback (L, "nullobj call");
				LuaDLL.lua_error (L);
				return 1;
			}
			// The double from Lua is narrowed to float. For example, 0.1 is stored as the nearest
			// float, about 0.100000001, so reading delay back may not compare equal to the value
			// sent.
			o.delay = (float)LuaDLL.lua_tonumber(L, 2);
			return 0;
		}

		[MonoPInvokeCallback(typeof(LuaCSFunction))]
		public static int get_duration(IntPtr L)
		{
			UITweener o = Funcs.GetObj(L, 1) as UITweener;
			if (o == null) {
				LuaStatic.traceback (L, "nullobj call");
				LuaDLL.lua_error (L);
				return 1;
			}
			LuaDLL.lua_pushnumber(L, o.duration);
			return 1;
		}

		[MonoPInvokeCallback(typeof(LuaCSFunction))]
		public static int set_duration(IntPtr L)
		{
			UITweener o = Funcs.GetObj(L, 1) as UITweener;
			if (o == null) {
				LuaStatic.traceback (L, "nullobj call");
				LuaDLL.lua_error (L);
				return 1;
			}
			// Same narrowing as delay; a non-numeric argument sets duration to 0.
			o.duration = (float)LuaDLL.lua_tonumber(L, 2);
			return 0;
		}

		[MonoPInvokeCallback(typeof(LuaCSFunction))]
		public static int get_steeperCurves(IntPtr L)
		{
			UITweener o = Funcs.GetObj(L, 1) as UITweener;
			if (o == null) {
				LuaStatic.traceback (L, "nullobj call");
				LuaDLL.lua_error (L);
				return 1;
			}
			LuaDLL.lua_pushboolean(L, o.steeperCurves);
			return 1;
		}

		[MonoPInvokeCallback(typeof(LuaCSFunction))]
		public static int set_steeperCurves(IntPtr L)
		{
			UITweener o = Funcs.GetObj(L, 1) as UITweener;
			if (o == null) {
				LuaStatic.traceback (L, "nullobj call");
				LuaDLL.lua_error (L);
				return 1;
			}
			// Same truthiness rule as ignoreTimeScale: anything but nil or false turns steeper
			// curves on.
			o.steeperCurves = LuaDLL.lua_toboolean(L, 2);
			return 0;
		}

		[MonoPInvokeCallback(typeof(LuaCSFunction))]
		public static int get_tweenGroup(IntPtr L)
		{
			UITweener o = Funcs.GetObj(L, 1) as UITweener;
			if (o == null) {
				LuaStatic.traceback (L, "nullobj call");
				LuaDLL.lua_error (L);
				return 1;
			}
			// tweenGroup is already an int, so it is pushed and read back with no cast in either
			// direction.
			LuaDLL.lua_pushinteger(L, o.tweenGroup);
			return 1;
		}

		[MonoPInvokeCallback(typeof(LuaCSFunction))]
		public static int set_tweenGroup(IntPtr L)
		{
			UITweener o = Funcs.GetObj(L, 1) as UITweener;
			if (o == null) {
				LuaStatic.traceback (L, "nullobj call");
				LuaDLL.lua_error (L);
				return 1;
			}
			o.tweenGroup = LuaDLL.lua_tointeger(L, 2);
			return 0;
		}

		[MonoPInvokeCallback(typeof(LuaCSFunction))]
		public static int get_amountPerDelta(IntPtr L)
		{
			UITweener o = Funcs.GetObj(L, 1) as UITweener;
			if (o == null) {
				LuaStatic.traceback (L, "nullobj call");
				LuaDLL.lua_error (L);
				return 1;
			}
			LuaDLL.lua_pushnumber(L, o.amountPerDelta);
			return 1;
		}

		[MonoPInvokeCallback(typeof(LuaCSFunction))]
		public static int set_amountPerDelta(IntPtr L)
		{
			UITweener o = Funcs.GetObj(L, 1) as UITweener;
			if (o == null) {
				LuaStatic.traceback (L, "nullobj call");
				LuaDLL.lua_error (L);
				return 1;
			}
			// The value is assigned straight to the amountPerDelta member. Whatever it does with a
			// given number is decided by UITweener itself.
			o.amountPerDelta = (float)LuaDLL.lua_tonumber(L, 2);
			return 0;
		}

		[MonoPInvokeCallback(typeof(LuaCSFunction))]
		public static int get_tweenFactor(IntPtr L)
		{
			UITweener o = Funcs.GetObj(L, 1) as UITweener;
			if (o == null) {
				LuaStatic.traceback (L, "nullobj call");
				LuaDLL.lua_error (L);
				return 1;
			}
			LuaDLL.lua_pushnumber(L, o.tweenFactor);
			return 1;
		}

		[MonoPInvokeCallback(typeof(LuaCSFunction))]
		public static int set_tweenFactor(IntPtr L)
		{
			UITweener o = Funcs.GetObj(L, 1) as UITweener;
			if (o == null) {
				LuaStatic.traceback (L, "nullobj call");
				LuaDLL.lua_error (L);
				return 1;
			}
			// Assigns the tweenFactor member from a narrowed Lua number, as with the other float
			// setters.
			o.tweenFactor = (float)LuaDLL.lua_tonumber(L, 2);
			return 0;
		}

		[MonoPInvokeCallback(typeof(LuaCSFunction))]
		public static int get_direction(IntPtr L)
		{
			UITweener o = Funcs.GetObj(L, 1) as UITweener;
			if (o == null) {
				LuaStatic.traceback (L, "nullobj call");
				LuaDLL.lua_error (L);
				return 1;
			}
			// direction is exposed only as a getter; Register adds no set_direction, so Lua can't
			// assign it.
			LuaDLL.lua_pushinteger(L, (int)o.direction);
			return 1;
		}

		[MonoPInvokeCallback(typeof(LuaCSFunction))]
		public static int Sample(IntPtr L)
		{
			UITweener o = Funcs.GetObj(L, 1) as UITweener;
			if (o == null) {
				LuaStatic.traceback (L, "nullobj call");
				LuaDLL.lua_error (L);
				return 1;
			}
			// Both arguments fall back when absent: a missing factor reads as 0 and a missing slot
			// 3 reads as false. Sample(t) therefore samples without the finished flag.
			float factor = 0;
			factor = (float)LuaDLL.lua_tonumber(L, 2);
			bool isFinished = false;
			isFinished = LuaDLL.lua_toboolean(L, 3);
			o.Sample((float)factor,isFinished);
			return 0;
		}

		[MonoPInvokeCallback(typeof(LuaCSFunction))]
		public static int PlayEx(IntPtr L)
		{
			UITweener o = Funcs.GetObj(L, 1) as UITweener;
			if (o == null) {
				LuaStatic.traceback (L, "nullobj call");
				LuaDLL.lua_error (L);
				return 1;
			}
			// Lua has no overloading, so Play(bool) gets its own name. A missing slot 2 reads as
			// false, so PlayEx with no argument is not the same call as Play.
			bool forward = false;
			forward = LuaDLL.lua_toboolean(L, 2);
			o.Play(forward);
			return 0;
		}

		[MonoPInvokeCallback(typeof(LuaCSFunction))]
		public static int Play(IntPtr L)
		{
			UITweener o = Funcs.GetObj(L, 1) as UITweener;
			if (o == null) {
				LuaStatic.traceback (L, "nullobj call");
				LuaDLL.lua_error (L);
				return 1;
			}
			// Calls the parameterless Play overload, so any direction choice is left to UITweener.
			o.Play();
			return 0;
		}

		[MonoPInvokeCallback(typeof(LuaCSFunction))]
		public static int PlayForward(IntPtr L)
		{
			UITweener o = Funcs.GetObj(L, 1) as UITweener;
			if (o == null) {
				LuaStatic.traceback (L, "nullobj call");
				LuaDLL.lua_error (L);
				return 1;
			}
			o.PlayForward();
			return 0;
		}

		[MonoPInvokeCallback(typeof(LuaCSFunction))]
		public static int PlayReverse(IntPtr L)
		{
			UITweener o = Funcs.GetObj(L, 1) as UITweener;
			if (o == null) {
				LuaStatic.traceback (L, "nullobj call");
				LuaDLL.lua_error (L);
				return 1;
			}
			o.PlayReverse();
			return 0;
		}

		[MonoPInvokeCallback(typeof(LuaCSFunction))]
		public static int ResetToBeginning(IntPtr L)
		{
			UITweener o = Funcs.GetObj(L, 1) as UITweener;
			if (o == null) {
				LuaStatic.traceback (L, "nullobj call");
				LuaDLL.lua_error (L);
				return 1;
			}
			o.ResetToBeginning();
			return 0;
		}

		[MonoPInvokeCallback(typeof(LuaCSFunction))]
		public static int Toggle(IntPtr L)
		{
			UITweener o = Funcs.GetObj(L, 1) as UITweener;
			if (o == null) {
				LuaStatic.traceback (L, "nullobj call");
				LuaDLL.lua_error (L);
				return 1;
			}
			o.Toggle();
			return 0;
		}

		[MonoPInvokeCallback(typeof(LuaCSFunction))]
		public static int __towatch(IntPtr L)
		{
			UITweener o = Funcs.GetObj(L, 1) as UITweener;
			if (o == null) {
				LuaStatic.traceback (L, "nullobj call");
				LuaDLL.lua_error (L);
				return 1;
			}
			// Each call gets a fresh dictionary, so no state from an earlier dump carries over.
			// The new table is pushed before DumpValue so that the dump writes into it, and it is
			// the single value returned.
			Dictionary<System.Object, bool> dict = new Dictionary<System.Object, bool>();
			LuaDLL.lua_newtable(L);
			LuaDump.DumpValue(L, o, "UITweener", 0, dict);
			return 1;
		}


		[MonoPInvokeCallback(typeof(LuaCSFunction))]
		public static int get_isnil(IntPtr L)
		{
			// Unlike the other callbacks, this one never raises an error: it looks up the raw
			// userdata address in objs.
			IntPtr p = LuaDLL.lua_touserdata(L, 1);
			UITweener o = null;
			System.Object obj = null;
			// An address missing from objs reports nil (true). If the address is found, the result
			// comes from comparing the UITweener-typed variable with null, so any equality
			// operator that type inherits applies.
			if (objs.TryGetValue(p.ToInt64(), out obj)) {
				// A direct cast: an entry stored under this address that is not a UITweener would
				// throw here.
				o = (UITweener)obj;
				LuaDLL.lua_pushboolean(L, o == null);
			} else {
				LuaDLL.lua_pushboolean(L, true);
			}
			return 1;
		}

		public static void Register(IntPtr L)
		{
			// Stack trace: the method table T is created here, and each push/setfield pair below
			// stores one callback in T while leaving T on top.
			LuaDLL.lua_newtable(L);
			LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(get_method));
			LuaDLL.lua_setfield(L, -2, "get_method");
			LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(set_method));
			LuaDLL.lua_setfield(L, -2, "set_method");
			LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(get_style));
			LuaDLL.lua_setfield(L, -2, "get_style");
			LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(set_style));
			LuaDLL.lua_setfield(L, -2, "set_style");
			LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(get_animationCurve));
			LuaDLL.lua_setfield(L, -2, "get_animationCurve");
			LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(set_animationCurve));
			LuaDLL.lua_setfield(L, -2, "set_animationCurve");
			LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(get_ignoreTimeScale));
			LuaDLL.lua_setfield(L, -2, "get_ignoreTimeScale");
			LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(set_ignoreTimeScale));
			LuaDLL.lua_setfield(L, -2, "set_ignoreTimeScale");
			LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(get_delay));
			LuaDLL.lua_setfield(L, -2, "get_delay");
			LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(set_delay));
			LuaDLL.lua_setfield(L, -2, "set_delay");
			LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(get_duration));
			LuaDLL.lua_setfield(L, -2, "get_duration");
			LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(set_duration));
			LuaDLL.lua_setfield(L, -2, "set_duration");
			LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(get_steeperCurves));
			LuaDLL.lua_setfield(L, -2, "get_steeperCurves");
			LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(set_steeperCurves));
			LuaDLL.lua_setfield(L, -2, "set_steeperCurves");
			LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(get_tweenGroup));
			LuaDLL.lua_setfield(L, -2, "get_tweenGroup");
			LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(set_tweenGroup));
			LuaDLL.lua_setfield(L, -2, "set_tweenGroup");
			LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(get_amountPerDelta));
			LuaDLL.lua_setfield(L, -2, "get_amountPerDelta");
			LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(set_amountPerDelta));
			LuaDLL.lua_setfield(L, -2, "set_amountPerDelta");
			LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(get_tweenFactor));
			LuaDLL.lua_setfield(L, -2, "get_tweenFactor");
			LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(set_tweenFactor));
			LuaDLL.lua_setfield(L, -2, "set_tweenFactor");
			LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(get_direction));
			LuaDLL.lua_setfield(L, -2, "get_direction");
			LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(Sample));
			LuaDLL.lua_setfield(L, -2, "Sample");
			LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(PlayEx));
			LuaDLL.lua_setfield(L, -2, "PlayEx");
			LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(Play));
			LuaDLL.lua_setfield(L, -2, "Play");
			LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(PlayForward));
			LuaDLL.lua_setfield(L, -2, "PlayForward");
			LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(PlayReverse));
			LuaDLL.lua_setfield(L, -2, "PlayReverse");
			LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(ResetToBeginning));
			LuaDLL.lua_setfield(L, -2, "ResetToBeginning");
			LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(Toggle));
			LuaDLL.lua_setfield(L, -2, "Toggle");
			LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(get_isnil));
			LuaDLL.lua_setfield(L, -2, "get_isnil");
			// unbind and AddLuaCallBack are the only entries not named after a getter, setter or
			// UITweener method; unbind reuses the shared LuaStatic handler.
			LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(LuaStatic.removeGameObjectFrameCache));
			LuaDLL.lua_setfield(L, -2, "unbind");
			LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(AddLuaCallBack));
			LuaDLL.lua_setfield(L, -2, "AddLuaCallBack");
			// T is duplicated so that storing it as mtUITweener leaves a copy on the stack. That
			// copy becomes the __index of a second table P, which is stored as mtpUITweener.
			LuaDLL.lua_pushvalue(L, -1);
			LuaDLL.lua_setglobal(L, "mtUITweener");
			LuaDLL.lua_newtable(L);
			LuaDLL.lua_pushvalue(L, -2);
			LuaDLL.lua_setfield(L, -2, "__index");
			LuaDLL.lua_setglobal(L, "mtpUITweener");
			// Removes the remaining copy of T, so the stack is as it was before Register.
			LuaDLL.lua_pop(L, 1);
		}

		public static void SetMtLink(IntPtr L)
		{
			// Needs Register to have run, so that mtUITweener exists. mtpMonoBehaviour becomes T's
			// metatable, so names missing from T are looked up through the MonoBehaviour proxy. If
			// that global is not yet set, nil is pushed and T ends up with no metatable.
			LuaDLL.lua_getglobal(L, "mtUITweener");
			LuaDLL.lua_getglobal(L, "mtpMonoBehaviour");
			LuaDLL.lua_setmetatable(L, -2);
			// A second table N is built with name, __gc and __towatch entries. Below it, an empty
			// table C is also pushed.
			LuaDLL.lua_newtable(L);
			LuaDLL.lua_pushstring(L, "UITweener");
			LuaDLL.lua_setfield(L, -2, "name");
			LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(LuaStatic.GameObjectGC));
			LuaDLL.lua_setfield(L, -2, "__gc");
			LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(__towatch));
			LuaDLL.lua_setfield(L, -2, "__towatch");
			LuaDLL.lua_newtable(L);
			LuaDLL.lua_getglobal(L, "createcstable");
			// Each pushvalue -4 copies one of T, N and C in turn, because every push shifts the
			// stack by one: the stack becomes T N C f T N C.
			LuaDLL.lua_pushvalue(L, -4);
			LuaDLL.lua_pushvalue(L, -4);
			LuaDLL.lua_pushvalue(L, -4);
			// Runs createcstable with those three tables and discards any results, leaving T N C.
			// setmetatable then makes C the metatable of N and pops C.
			LuaDLL.lua_pcall(L, 3, 0, 0);
			LuaDLL.lua_setmetatable(L, -2);
			// N is published as the global UITweener, and the final pop drops T, leaving the stack
			// balanced.
			LuaDLL.lua_setglobal(L, "UITweener");
			LuaDLL.lua_pop(L, 1);
		}

		[MonoPInvokeCallback(typeof(LuaCSFunction))]
		public static int AddLuaCallBack(IntPtr L)
		{
			UITweener o = Funcs.GetObj(L, 1) as UITweener;
			if (o == null) {
				LuaStatic.traceback (L, "nullobj call");
				LuaDLL.lua_error (L);
				return 1;
			}
			// The callback in slot 2 is copied to the top of the stack before a registry reference
			// is taken. The tweener receives only the resulting integer handle, not the Lua value.
			LuaDLL.lua_pushvalue(L, 2);
			int cb = LuaStatic.lua_ref(L,LuaIndexes.LUA_REGISTRYINDEX,3);
			o.AddLuaCallBack(cb);
			return 0;
		}
	}
}
