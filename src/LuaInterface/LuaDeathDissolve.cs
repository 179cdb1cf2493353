/*
 * Exposes a DeathDissolve object to Lua. Each callback takes its target from stack slot 1 and
 * raises a Lua error when that value is not a DeathDissolve. Otherwise it reads or writes
 * duringTime or deathMat, or calls GetIsDead. Register builds the function table, publishes it as
 * mtDeathDissolve and creates mtpDeathDissolve to index it. SetMtLink must run after Register: it
 * chains that table to another metatable and publishes the global DeathDissolve.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using LuaInterface;

namespace LuaInterface
{
public class LuaDeathDissolve
{
	/// <summary>
	/// Same dictionary instance as LuaStatic.objs, keyed by a userdata address stored as a long.
	/// </summary>
	public static readonly Dictionary<long, object> objs = LuaStatic.objs;

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static public int get_duringTime(IntPtr L)
	{
		DeathDissolve obj = Funcs.GetObj(L, 1) as DeathDissolve;
		if (obj == null)
		{
			// Reports the null target, then raises a Lua error, which in standard Lua unwinds out
			// of the callback.
			LuaStatic.traceback(L, "nullobj call");
			LuaDLL.lua_error(L);
			return 1;
		}

		LuaDLL.lua_pushnumber(L, (double)obj.duringTime);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static public int set_duringTime(IntPtr L)
	{
		DeathDissolve obj = Funcs.GetObj(L, 1) as DeathDissolve;
		if (obj == null)
		{
			LuaStatic.traceback(L, "nullobj call");
			LuaDLL.lua_error(L);
			return 1;
		}

		// lua_tonumber yields 0 for a value that is not a number or a numeric string, so a bad
		// argument sets duringTime to 0; the double is then narrowed to float.
		obj.duringTime = (float)LuaDLL.lua_tonumber(L, 2);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static public int get_deathMat(IntPtr L)
	{
		DeathDissolve obj = Funcs.GetObj(L, 1) as DeathDissolve;
		if (obj == null)
		{
			LuaStatic.traceback(L, "nullobj call");
			LuaDLL.lua_error(L);
			return 1;
		}

        if (obj.deathMat == null)
        {
            // A missing material is still pushed, with an empty type name, so the getter still
            // hands Lua a result.
            LuaStatic.addGameObject2Lua(L, null, string.Empty);
        }
        else
        {
            LuaStatic.addGameObject2Lua(L, obj.deathMat, "Material");
        }
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static public int set_deathMat(IntPtr L)
	{
		DeathDissolve obj = Funcs.GetObj(L, 1) as DeathDissolve;
		if (obj == null)
		{
			LuaStatic.traceback(L, "nullobj call");
			LuaDLL.lua_error(L);
			return 1;
		}

        // nil or an absent argument clears the material; any other object must be a Material, or
        // the cast throws InvalidCastException.
        if(!LuaDLL.lua_isnoneornil(L, 2))
        {
		    obj.deathMat = (Material)Funcs.GetObj(L, 2);
        }
        else
        {
            obj.deathMat = null;
        } 
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static public int GetIsDead(IntPtr L)
	{
		DeathDissolve obj = Funcs.GetObj(L, 1) as DeathDissolve;
		if (obj == null)
		{
			LuaStatic.traceback(L, "nullobj call");
			LuaDLL.lua_error(L);
			return 1;
		}

		bool retVal = obj.GetIsDead();
		LuaDLL.lua_pushboolean(L, retVal);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static public int __towatch(IntPtr L)
	{
		DeathDissolve obj = Funcs.GetObj(L, 1) as DeathDissolve;
		if (obj == null)
		{
			LuaStatic.traceback(L, "nullobj call");
			LuaDLL.lua_error(L);
			return 1;
		}

		// A new dictionary is made on each call and passed to LuaDump.DumpValue, along with the
		// new table pushed just before it.
		Dictionary<object, bool> table = new Dictionary<object, bool>();
		LuaDLL.lua_newtable(L);
		LuaDump.DumpValue(L, obj, "DeathDissolve", 0, table);

		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static public int get_isnil(IntPtr L)
	{

		IntPtr ptr =LuaDLL.lua_touserdata(L, 1);
		
		DeathDissolve returnObj = null;
		object luaObj = null;
		// Looks the userdata address up in objs. A non-userdata argument gives a null pointer,
		// which is looked up as key 0. An address that is not found reports nil as true.
		if (objs.TryGetValue(ptr.ToInt64(), out luaObj))
		{
			returnObj = (DeathDissolve)luaObj;

			LuaDLL.lua_pushboolean(L, returnObj == null);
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
		LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(get_duringTime));
		LuaDLL.lua_setfield(L, -2, "get_duringTime");
		LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(set_duringTime));
		LuaDLL.lua_setfield(L, -2, "set_duringTime");
		LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(get_deathMat));
		LuaDLL.lua_setfield(L, -2, "get_deathMat");
		LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(set_deathMat));
		LuaDLL.lua_setfield(L, -2, "set_deathMat");
		LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(GetIsDead));
		LuaDLL.lua_setfield(L, -2, "GetIsDead");
		LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(get_isnil));
		LuaDLL.lua_setfield(L, -2, "get_isnil");
		LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(LuaStatic.removeGameObjectFrameCache));
		LuaDLL.lua_setfield(L, -2, "unbind");

		// The copy is consumed by setglobal. The method table stays on the stack for
		// mtpDeathDissolve's __index, and the final pop removes it.
		LuaDLL.lua_pushvalue(L, -1);
		LuaDLL.lua_setglobal(L, "mtDeathDissolve");

		LuaDLL.lua_newtable(L);
		LuaDLL.lua_pushvalue(L, -2);
		LuaDLL.lua_setfield(L, -2, "__index");
		LuaDLL.lua_setglobal(L, "mtpDeathDissolve");

		LuaDLL.lua_pop(L, 1);
	}

	public static void SetMtLink(IntPtr L) 
	{
		LuaDLL.lua_getglobal(L, "mtDeathDissolve");
        // mtpMatChanging becomes the metatable of mtDeathDissolve, so a name missing here is
        // looked up through it; that global must already exist when this runs.
        LuaDLL.lua_getglobal(L, "mtpMatChanging");
        LuaDLL.lua_setmetatable(L, -2);

		LuaDLL.lua_newtable(L);

		LuaDLL.lua_pushstring(L, "DeathDissolve");
		LuaDLL.lua_setfield(L, -2, "name");

		LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(LuaStatic.GameObjectGC));
		LuaDLL.lua_setfield(L, -2, "__gc");
		LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(__towatch));
		LuaDLL.lua_setfield(L, -2, "__towatch");

		LuaDLL.lua_newtable(L);

		LuaDLL.lua_getglobal(L, "createcstable");
		// The stack is [mtDeathDissolve, named table, empty table, createcstable]. Each
		// pushvalue(-4) copies the next of the three tables, so createcstable receives them in
		// that order, and pcall leaves no results.
		LuaDLL.lua_pushvalue(L, -4);
		LuaDLL.lua_pushvalue(L, -4);
		LuaDLL.lua_pushvalue(L, -4);
		LuaDLL.lua_pcall(L, 3, 0, 0);
		// The named table, which holds name, __gc and __towatch, becomes the metatable of the
		// empty one. The empty table is published as the global DeathDissolve, and the pop drops
		// mtDeathDissolve.
		LuaDLL.lua_setmetatable(L, -2);
		LuaDLL.lua_setglobal(L, "DeathDissolve");
		LuaDLL.lua_pop(L, 1);
	}
}
}
