/*
 * Exposes r_gamesession to Lua as native callbacks that read their arguments from the Lua stack
 * and return how many results they pushed. Register publishes a method table as the global
 * mtr_gamesession and as the __index of the global mtpr_gamesession. SetMtLink reads
 * mtr_gamesession back, so it must run after Register, and it builds the global r_gamesession.
 */
using System;
using LuaInterface;
using System.Collections.Generic;

namespace LuaInterface
{
public class Luar_gamesession
{
	public Luar_gamesession()
	{
    }

    public static readonly Dictionary<Int64, object> objs = LuaStatic.objs;

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	public static int create_session(IntPtr L)
	{
		Int32 iguid = 0;
		iguid = LuaDLL.lua_tointeger(L, 1);
		r_gamesession retv = r_gamesession.create_session(iguid);
		// A string second argument overrides the runtime type name, e.g. create_session(5, "X")
		// binds the result under "X".
		string clsName = retv == null ? string.Empty : retv.GetType().Name;
		if (LuaDLL.lua_isstring(L, 2))
		{
			clsName = LuaDLL.lua_tostring(L, 2);
		}
		// A null result is still pushed, with an empty class name, so one value is always
		// returned.
		if (retv == null)
		{		
			LuaStatic.addGameObject2Lua(L, null, string.Empty);		
		}
		else
		{
			LuaStatic.addGameObject2Lua(L, retv, clsName);		
		}

		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	public static int OnPrtc_Challenge(IntPtr L)
	{
		r_gamesession self = Funcs.GetObj(L, 1) as r_gamesession;		
		// A wrong or missing self raises a Lua error with a traceback instead of making the call.
		if (self == null)
		{
			LuaStatic.traceback(L, "nullobj call");
			LuaDLL.lua_error(L);
			return 1;        
		}
		LANRAREL.Common.OctetsStream octs = null;
		// A missing or nil second argument passes a null stream.
		if (false == LuaDLL.lua_isnoneornil(L, 2))
		{
			octs = (LANRAREL.Common.OctetsStream)Funcs.GetObj(L, 2);
		}
		else
		{
			octs = null;
		}
		bool retv = self.OnPrtc_Challenge(octs);
		LuaDLL.lua_pushboolean(L, retv);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	public static int __towatch(IntPtr L)
	{
		r_gamesession self = Funcs.GetObj(L, 1) as r_gamesession;		
		if (self == null)
		{
			LuaStatic.traceback(L, "nullobj call");
			LuaDLL.lua_error(L);
			return 1;        
		}
        var visited = new Dictionary<object, bool>();
        LuaDLL.lua_newtable(L);
        LuaDump.DumpValue(L, self, "r_gamesession", 0, visited);
        return 1;
	}

    public static void Register(IntPtr L)
    {
        LuaDLL.lua_newtable(L);
        LuaDLL.lua_pushstdcallcfunction(L, create_session);
        LuaDLL.lua_setfield(L, -2, "create_session");
        LuaDLL.lua_pushstdcallcfunction(L, OnPrtc_Challenge);
        LuaDLL.lua_setfield(L, -2, "OnPrtc_Challenge");
        LuaDLL.lua_pushstdcallcfunction(L, LuaStatic.removeGameObjectFrameCache);
        LuaDLL.lua_setfield(L, -2, "unbind");
		// lua_setglobal consumes this copy, which leaves the method table on the stack for the
		// __index step and the final pop.
		LuaDLL.lua_pushvalue(L, -1);
        LuaDLL.lua_setglobal(L, "mtr_gamesession");
        
        LuaDLL.lua_newtable(L);
		LuaDLL.lua_pushvalue(L, -2);
        LuaDLL.lua_setfield(L, -2, "__index"); 
        LuaDLL.lua_setglobal(L, "mtpr_gamesession");

		LuaDLL.lua_pop(L, 1);
    }

    public static void SetMtLink(IntPtr L)
    {		
        // The method table gets the global mtpGameSession as its metatable, and nothing in this
        // file sets that global.
        LuaDLL.lua_getglobal(L, "mtr_gamesession");
        LuaDLL.lua_getglobal(L, "mtpGameSession");
        LuaDLL.lua_setmetatable(L, -2);      
        LuaDLL.lua_newtable(L);       
        LuaDLL.lua_pushstring(L, "r_gamesession");
        LuaDLL.lua_setfield(L, -2, "name");
        LuaDLL.lua_pushstdcallcfunction(L, LuaStatic.GameObjectGC);  
        LuaDLL.lua_setfield(L, -2, "__gc");   
        LuaDLL.lua_pushstdcallcfunction(L, __towatch);
        LuaDLL.lua_setfield(L, -2, "__towatch");
        LuaDLL.lua_newtable(L);
        // Calls createcstable with the method table, the name/__gc/__towatch table and a fresh
        // table, then makes that fresh table the metatable of the global r_gamesession.
        LuaDLL.lua_getglobal(L, "createcstable");
        LuaDLL.lua_pushvalue(L, -4);
        LuaDLL.lua_pushvalue(L, -4);   
        LuaDLL.lua_pushvalue(L, -4);   
        LuaDLL.lua_pcall(L, 3, 0, 0);
        LuaDLL.lua_setmetatable(L, -2);
        LuaDLL.lua_setglobal(L, "r_gamesession");
        LuaDLL.lua_pop(L, 1);
    }
}
}
