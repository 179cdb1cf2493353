/*
 * Exposes PostProcessPhaseDistort to Lua through static callbacks that read and write distortMat
 * and distortTime, report whether a wrapped instance is gone, and dump an instance for watching.
 * Register gathers these callbacks into a method table, published as mtPostProcessPhaseDistort,
 * plus a wrapper mtpPostProcessPhaseDistort whose __index is that table. SetMtLink must run after
 * Register and after mtpPostProcessBase exists, so that lookups not found here fall through to the
 * base class. Each accessor takes its instance from stack slot 1.
 */
using System;
using LuaInterface;
using Object = UnityEngine.Object;

namespace LuaInterface
{
public class LuaPostProcessPhaseDistort
{
	/// <summary>
	/// Shares LuaStatic.objs, which get_isnil reads with a userdata address as the key.
	/// </summary>
	public readonly static System.Collections.Generic.Dictionary<long, object> objs = LuaStatic.objs;
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	public static int get_distortMat(IntPtr L)
	{
		PostProcessPhaseDistort obj = Funcs.GetObj(L, 1) as PostProcessPhaseDistort;
		if (obj == null)
		{
			LuaStatic.traceback(L,"nullobj call");
			LuaDLL.lua_error(L);
		    return 1;
		}
		// The cast makes the comparison use UnityEngine.Object equality, so a destroyed material
		// also takes the null branch.
		if((UnityEngine.Object)obj.distortMat == null)
		{
			LuaStatic.addGameObject2Lua(L, null, string.Empty);
		}
		else
		{
			LuaStatic.addGameObject2Lua(L, obj.distortMat, "Material");
		}
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	public static int set_distortMat(IntPtr L)
	{
		PostProcessPhaseDistort obj = Funcs.GetObj(L, 1) as PostProcessPhaseDistort;
		if (obj == null)
		{
			LuaStatic.traceback(L,"nullobj call");
			LuaDLL.lua_error(L);
		    return 1;
		}
		// A nil or missing second argument clears the material. Any other argument is cast, and a
		// non-Material throws InvalidCastException.
		if(!LuaDLL.lua_isnoneornil(L,2))
		{
			obj.distortMat = (UnityEngine.Material)Funcs.GetObj(L, 2);
		}
		else
		{
			obj.distortMat = null;
		}
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	public static int get_distortTime(IntPtr L)
	{
		PostProcessPhaseDistort obj = Funcs.GetObj(L, 1) as PostProcessPhaseDistort;
		if (obj == null)
		{
			LuaStatic.traceback(L,"nullobj call");
			LuaDLL.lua_error(L);
		    return 1;
		}
		LuaDLL.lua_pushnumber(L, obj.distortTime);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	public static int set_distortTime(IntPtr L)
	{
		PostProcessPhaseDistort obj = Funcs.GetObj(L, 1) as PostProcessPhaseDistort;
		if (obj == null)
		{
			LuaStatic.traceback(L,"nullobj call");
			LuaDLL.lua_error(L);
		    return 1;
		}
		// lua_tonumber yields 0 for a non-numeric argument, so a bad value sets the time to 0
		// without an error.
		obj.distortTime = (float)LuaDLL.lua_tonumber(L, 2);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	public static int __towatch(IntPtr L)
	{
		PostProcessPhaseDistort obj = Funcs.GetObj(L, 1) as PostProcessPhaseDistort;
		if (obj == null)
		{
			LuaStatic.traceback(L,"nullobj call");
			LuaDLL.lua_error(L);
		    return 1;
		}
		System.Collections.Generic.Dictionary<object, bool> TableDict = new System.Collections.Generic.Dictionary<object, bool>();
		LuaDLL.lua_newtable(L);
		LuaDump.DumpValue(L, obj, "PostProcessPhaseDistort", 0, TableDict);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	public static int get_isnil(IntPtr L)
	{
		IntPtr udata = LuaDLL.lua_touserdata(L, 1);
		PostProcessPhaseDistort obj = null;
		object monobj = null;
		// An address missing from objs is reported as nil (true).
		if(objs.TryGetValue(udata.ToInt64(), out monobj))
		{
			obj = (PostProcessPhaseDistort)monobj;
			LuaDLL.lua_pushboolean(L, obj == null);
		}
		else
		{
			LuaDLL.lua_pushboolean(L, true);
		}
		return 1;
	}

	public static void Register(IntPtr L)
	{
		LuaDLL.lua_newtable(L);
		LuaDLL.lua_pushstdcallcfunction(L, get_distortMat);
		LuaDLL.lua_setfield(L, -2, "get_distortMat");
		LuaDLL.lua_pushstdcallcfunction(L, set_distortMat);
		LuaDLL.lua_setfield(L, -2, "set_distortMat");
		LuaDLL.lua_pushstdcallcfunction(L, get_distortTime);
		LuaDLL.lua_setfield(L, -2, "get_distortTime");
		LuaDLL.lua_pushstdcallcfunction(L, set_distortTime);
		LuaDLL.lua_setfield(L, -2, "set_distortTime");
		LuaDLL.lua_pushstdcallcfunction(L, get_isnil);
		LuaDLL.lua_setfield(L, -2, "get_isnil");
		LuaDLL.lua_pushstdcallcfunction(L, LuaStatic.removeGameObjectFrameCache);
		LuaDLL.lua_setfield(L, -2, "unbind");
		// The method table is duplicated so that one copy stays on the stack after setglobal pops
		// the other, for the wrapper's __index below.
		LuaDLL.lua_pushvalue(L, -1);
		LuaDLL.lua_setglobal(L, "mtPostProcessPhaseDistort");

		LuaDLL.lua_newtable(L);
		LuaDLL.lua_pushvalue(L, -2);
		LuaDLL.lua_setfield(L, -2, "__index");
		LuaDLL.lua_setglobal(L, "mtpPostProcessPhaseDistort");
		// This pops the original method table, leaving the stack as it was on entry.
		LuaDLL.lua_pop(L, 1);
	}

	public static void SetMtLink(IntPtr L)
	{
		LuaDLL.lua_getglobal(L, "mtPostProcessPhaseDistort");
		LuaDLL.lua_getglobal(L, "mtpPostProcessBase");
		// The base wrapper becomes the metatable of this method table, so inherited accessors
		// resolve through it.
		LuaDLL.lua_setmetatable(L, -2);
		LuaDLL.lua_newtable(L);
		LuaDLL.lua_pushstring(L, "PostProcessPhaseDistort");
		LuaDLL.lua_setfield(L, -2, "name");
		LuaDLL.lua_pushstdcallcfunction(L, LuaStatic.GameObjectGC);
		LuaDLL.lua_setfield(L, -2, "__gc");
		LuaDLL.lua_pushstdcallcfunction(L, __towatch);
		LuaDLL.lua_setfield(L, -2, "__towatch");
		LuaDLL.lua_newtable(L);
		// The stack is now method table, metatable T, class table C and the function. Each
		// pushvalue -4 re-pushes one of the three, in that order, and pcall consumes the call and
		// discards its result.
		LuaDLL.lua_getglobal(L, "createcstable");
		LuaDLL.lua_pushvalue(L, -4);
		LuaDLL.lua_pushvalue(L, -4);
		LuaDLL.lua_pushvalue(L, -4);
		LuaDLL.lua_pcall(L, 3, 0, 0);
		// T becomes the metatable of C. C is then published, and the leftover method table is
		// popped.
		LuaDLL.lua_setmetatable(L, -2);
		LuaDLL.lua_setglobal(L, "PostProcessPhaseDistort");
		LuaDLL.lua_pop(L, 1);
	}
}
}
