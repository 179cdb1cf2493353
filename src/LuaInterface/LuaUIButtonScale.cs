/*
 * Exposes a UIButtonScale component's tweenTarget, hover, pressed and duration fields to Lua as
 * getter and setter callbacks, along with a nil check and a debug dump. Each getter, setter and
 * __towatch reads the component from stack slot 1 and raises a Lua error if it is missing or
 * destroyed. Register builds the method table and publishes it as mtUIButtonScale, plus a proxy
 * table mtpUIButtonScale whose __index points at it. SetMtLink must run after Register and after
 * mtpMonoBehaviour exists. It chains the methods to MonoBehaviour's proxy and builds the global
 * UIButtonScale class table through the Lua function createcstable.
 */
namespace LuaInterface {
	using System;
	using System.Collections.Generic;
	using UnityEngine;

	public class LuaUIButtonScale {
		/// <summary>
		/// Shares LuaStatic's map from userdata address to wrapped object; only get_isnil reads it
		/// here.
		/// </summary>
		public static readonly System.Collections.Generic.Dictionary<long, object> objs = LuaStatic.objs;
		[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
		public static int get_tweenTarget(IntPtr L) {
			UIButtonScale obj = Funcs.GetObj(L, 1) as UIButtonScale;;
			// Casting to UnityEngine.Object uses Unity's overloaded equality, so a destroyed
			// component fails this check as well as a missing one.
			if ((UnityEngine.Object) obj == (UnityEngine.Object) null) {
				LuaStatic.traceback(L, "nullobj call");
				LuaDLL.lua_error(L);
				return 1;
			}
			// A missing or destroyed target is pushed as null with an empty type name rather than
			// tagged as Transform.
			if ((UnityEngine.Object) obj.tweenTarget == (UnityEngine.Object) null) {
				LuaStatic.addGameObject2Lua(L, null, string.Empty);
			}
			else {
				LuaStatic.addGameObject2Lua(L, obj.tweenTarget, "Transform");
			}
			return 1;
		}
		[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
		public static int set_tweenTarget(IntPtr L) {
			UIButtonScale obj = Funcs.GetObj(L, 1) as UIButtonScale;;
			if ((UnityEngine.Object) obj == (UnityEngine.Object) null) {
				LuaStatic.traceback(L, "nullobj call");
				LuaDLL.lua_error(L);
				return 1;
			}
			// An absent or nil second argument clears the target; anything else is cast straight
			// to Transform, so a non-Transform value throws InvalidCastException.
			if (LuaDLL.lua_isnoneornil(L, 2) == false) {
				obj.tweenTarget = (Transform) Funcs.GetObj(L, 2);
			}
			else {
				obj.tweenTarget = null;
			}
			return 0;
		}
		[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
		public static int get_hover(IntPtr L) {
			UIButtonScale obj = Funcs.GetObj(L, 1) as UIButtonScale;;
			if ((UnityEngine.Object) obj == (UnityEngine.Object) null) {
				LuaStatic.traceback(L, "nullobj call");
				LuaDLL.lua_error(L);
				return 1;
			}
			LuaStatic.WriteVector3ToLua(L, obj.hover);
			return 1;
		}
		[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
		public static int set_hover(IntPtr L) {
			UIButtonScale obj = Funcs.GetObj(L, 1) as UIButtonScale;;
			if ((UnityEngine.Object) obj == (UnityEngine.Object) null) {
				LuaStatic.traceback(L, "nullobj call");
				LuaDLL.lua_error(L);
				return 1;
			}
			UnityEngine.Vector3 v3;
			v3 = LuaStatic.ReadVector3FromLua(L, 2);
			obj.hover = v3;
			return 0;
		}
		[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
		public static int get_pressed(IntPtr L) {
			UIButtonScale obj = Funcs.GetObj(L, 1) as UIButtonScale;;
			if ((UnityEngine.Object) obj == (UnityEngine.Object) null) {
				LuaStatic.traceback(L, "nullobj call");
				LuaDLL.lua_error(L);
				return 1;
			}
			LuaStatic.WriteVector3ToLua(L, obj.pressed);
			return 1;
		}
		[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
		public static int set_pressed(IntPtr L) {
			UIButtonScale obj = Funcs.GetObj(L, 1) as UIButtonScale;;
			if ((UnityEngine.Object) obj == (UnityEngine.Object) null) {
				LuaStatic.traceback(L, "nullobj call");
				LuaDLL.lua_error(L);
				return 1;
			}
			UnityEngine.Vector3 v3;
			v3 = LuaStatic.ReadVector3FromLua(L, 2);
			obj.pressed = v3;
			return 0;
		}
		[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
		public static int get_duration(IntPtr L) {
			UIButtonScale obj = Funcs.GetObj(L, 1) as UIButtonScale;;
			if ((UnityEngine.Object) obj == (UnityEngine.Object) null) {
				LuaStatic.traceback(L, "nullobj call");
				LuaDLL.lua_error(L);
				return 1;
			}
			LuaDLL.lua_pushnumber(L, obj.duration);
			return 1;
		}
		[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
		public static int set_duration(IntPtr L) {
			UIButtonScale obj = Funcs.GetObj(L, 1) as UIButtonScale;;
			if ((UnityEngine.Object) obj == (UnityEngine.Object) null) {
				LuaStatic.traceback(L, "nullobj call");
				LuaDLL.lua_error(L);
				return 1;
			}
			// lua_tonumber yields a double that is narrowed to float; a non-numeric argument reads
			// as 0 under the standard Lua API, setting the duration to zero.
			obj.duration = (float) LuaDLL.lua_tonumber(L, 2);
			return 0;
		}
		[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
		public static int __towatch(IntPtr L) {
			UIButtonScale obj = Funcs.GetObj(L, 1) as UIButtonScale;;
			if ((UnityEngine.Object) obj == (UnityEngine.Object) null) {
				LuaStatic.traceback(L, "nullobj call");
				LuaDLL.lua_error(L);
				return 1;
			}
			// A fresh dictionary per call, so nothing carries over between dumps.
			System.Collections.Generic.Dictionary<object, bool> tables = new System.Collections.Generic.Dictionary<object, bool>();
			// This new table is the single value the return of 1 hands back to Lua.
			LuaDLL.lua_newtable(L);
			LuaDump.DumpValue(L, obj, "UIButtonScale", 0, tables);
			return 1;
		}
		[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
		public static int get_isnil(IntPtr L){
			// Unlike the accessors, this never raises; it keys objs by the userdata address. An
			// unknown address reports true, and a known one reports whether the Unity object is
			// destroyed.
			IntPtr userId = LuaDLL.lua_touserdata(L, 1);
			UIButtonScale obj = null;
			object o = null;
			if( objs.TryGetValue(userId.ToInt64(), out o)) {
				obj = (UIButtonScale) o;
				LuaDLL.lua_pushboolean(L, (UnityEngine.Object)obj == (UnityEngine.Object)null );
			} else {
				LuaDLL.lua_pushboolean(L, true);
			}
			return 1;
		}
		public static void Register(IntPtr L) {
			// Every field set below pops its pushed function and stores it in this table at index
			// -2.
			LuaDLL.lua_newtable(L);
			LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(get_tweenTarget));
			LuaDLL.lua_setfield(L, -2, "get_tweenTarget");
			LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(set_tweenTarget));
			LuaDLL.lua_setfield(L, -2, "set_tweenTarget");
			LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(get_hover));
			LuaDLL.lua_setfield(L, -2, "get_hover");
			LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(set_hover));
			LuaDLL.lua_setfield(L, -2, "set_hover");
			LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(get_pressed));
			LuaDLL.lua_setfield(L, -2, "get_pressed");
			LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(set_pressed));
			LuaDLL.lua_setfield(L, -2, "set_pressed");
			LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(get_duration));
			LuaDLL.lua_setfield(L, -2, "get_duration");
			LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(set_duration));
			LuaDLL.lua_setfield(L, -2, "set_duration");
			LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(get_isnil));
			LuaDLL.lua_setfield(L, -2, "get_isnil");
			// unbind is served by the shared LuaStatic frame-cache removal rather than a
			// type-specific callback.
			LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(LuaStatic.removeGameObjectFrameCache));
			LuaDLL.lua_setfield(L, -2, "unbind");
			// The copy is consumed by lua_setglobal, leaving the method table on the stack for the
			// proxy's __index.
			LuaDLL.lua_pushvalue(L, -1);
			LuaDLL.lua_setglobal(L, "mtUIButtonScale");
			LuaDLL.lua_newtable(L);
			LuaDLL.lua_pushvalue(L, -2);
			LuaDLL.lua_setfield(L, -2, "__index");
			LuaDLL.lua_setglobal(L, "mtpUIButtonScale");
			// Pops the method table, returning the stack to its height before Register.
			LuaDLL.lua_pop(L, 1);
		}
		public static void SetMtLink(IntPtr L){
			LuaDLL.lua_getglobal(L, "mtUIButtonScale");
			LuaDLL.lua_getglobal(L, "mtpMonoBehaviour");
			// Makes MonoBehaviour's proxy the metatable of these methods, so names not found here
			// resolve to inherited ones.
			LuaDLL.lua_setmetatable(L, -2);
			LuaDLL.lua_newtable(L);
			LuaDLL.lua_pushstring(L, "UIButtonScale");
			LuaDLL.lua_setfield(L, -2, "name");
			LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(LuaStatic.GameObjectGC));
			LuaDLL.lua_setfield(L, -2, "__gc");
			LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(__towatch));
			LuaDLL.lua_setfield(L, -2, "__towatch");
			LuaDLL.lua_newtable(L);
			LuaDLL.lua_getglobal(L, "createcstable");
			// With the stack as methods, metatable, new table, createcstable, each -4 copies the
			// next of the three tables in turn. createcstable receives methods, metatable and
			// class table, and pcall consumes all four values.
			LuaDLL.lua_pushvalue(L, -4);
			LuaDLL.lua_pushvalue(L, -4);
			LuaDLL.lua_pushvalue(L, -4);
			LuaDLL.lua_pcall(L, 3, 0, 0);
			LuaDLL.lua_setmetatable(L, -2);
			LuaDLL.lua_setglobal(L, "UIButtonScale");
			LuaDLL.lua_pop(L, 1);
		}
	}
}
