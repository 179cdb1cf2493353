/*
 * Binds the WDE type WDrama to Lua: identity as a get_/set_ pair and ReleaseResource as a forward,
 * plus isnil, unbind and __towatch. Register publishes the method table as mtWDrama and a proxy
 * mtpWDrama whose __index is that table. SetMtLink then links mtWDrama under mtpMonoBehaviour and
 * installs the WDrama global, so it depends on the MonoBehaviour registration having already run.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using LuaInterface;
using WDE;
namespace LuaInterface
{
public class LuaWDrama
{
	static public readonly Dictionary<long , object> objs = LuaStatic.objs;
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static public int get_identity(IntPtr L)
	{
		WDrama obj = Funcs.GetObj(L, 1)as WDrama;
		if(obj==null)
		{
			LuaStatic.traceback(L,"nullobj call");
			LuaDLL.lua_error(L);
			return 1;
		}
		LuaDLL.lua_pushstring(L,obj.identity);
		return 1;
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static public int set_identity(IntPtr L)
	{
		WDrama obj = Funcs.GetObj(L, 1)as WDrama;
		if(obj==null)
		{
			LuaStatic.traceback(L,"nullobj call");
			LuaDLL.lua_error(L);
			return 1;
		}
		// Argument 2 goes through lua_tostring, so in the standard Lua API a Lua number arrives as
		// its string form.
		obj.identity = LuaDLL.lua_tostring(L,2);
		return 0;
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static public int ReleaseResource(IntPtr L)
	{
		WDrama obj = Funcs.GetObj(L, 1)as WDrama;
		if(obj==null)
		{
			LuaStatic.traceback(L,"nullobj call");
			LuaDLL.lua_error(L);
			return 1;
		}
		// Only forwards the call; nothing is pushed back to Lua, hence the 0 results.
		obj.ReleaseResource();
		return 0;
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static public int __towatch(IntPtr L)
	{
		WDrama obj = Funcs.GetObj(L, 1)as WDrama;
		if(obj==null)
		{
			LuaStatic.traceback(L,"nullobj call");
			LuaDLL.lua_error(L);
			return 1;
		}
		Dictionary<object,bool> dump = new Dictionary<object, bool>();
		LuaDLL.lua_newtable(L);
		LuaDump.DumpValue (L, obj, "WDrama", 0, dump);
		return 1;
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static public int get_isnil(IntPtr L)
	{
		long ud=LuaDLL.lua_touserdata(L,1).ToInt64();
		WDrama obj=null;
		object o=null;
		// An address absent from the shared map reads as nil, and so does a stored null.
		if(objs.TryGetValue(ud, out o))
		{
			obj= (WDrama)o;
			LuaDLL.lua_pushboolean(L,obj==null);
		}
		else
		{
			LuaDLL.lua_pushboolean(L,true);
		}
		return 1;
	}
	static public void Register(IntPtr L){
		LuaDLL.lua_newtable(L);
		LuaDLL.lua_pushstdcallcfunction(L, get_identity);
		LuaDLL.lua_setfield(L, -2, "get_identity");
		LuaDLL.lua_pushstdcallcfunction(L, set_identity);
		LuaDLL.lua_setfield(L, -2, "set_identity");
		LuaDLL.lua_pushstdcallcfunction(L, ReleaseResource);
		LuaDLL.lua_setfield(L, -2, "ReleaseResource");
		LuaDLL.lua_pushstdcallcfunction(L, get_isnil);
		LuaDLL.lua_setfield(L, -2, "get_isnil");
		LuaDLL.lua_pushstdcallcfunction(L, LuaStatic.removeGameObjectFrameCache);
		LuaDLL.lua_setfield(L, -2, "unbind");
		LuaDLL.lua_pushvalue (L, -1);LuaDLL.lua_setglobal (L, "mtWDrama");
		LuaDLL.lua_newtable(L);
		LuaDLL.lua_pushvalue(L, -2);
		LuaDLL.lua_setfield(L, -2, "__index");
		LuaDLL.lua_setglobal (L, "mtpWDrama");
		LuaDLL.lua_pop(L,1);
	}
	static public void SetMtLink(IntPtr L)
	{
		LuaDLL.lua_getglobal(L,"mtWDrama");
		LuaDLL.lua_getglobal (L, "mtpMonoBehaviour");
		// Pops the MonoBehaviour proxy and makes it mtWDrama's metatable, so lookups that miss
		// here fall through to whatever __index that proxy holds; if the global is still nil, no
		// link is set.
		LuaDLL.lua_setmetatable(L,-2);

		LuaDLL.lua_newtable(L);
		LuaDLL.lua_pushstring(L, "WDrama");
		LuaDLL.lua_setfield(L, -2, "name");
		LuaDLL.lua_pushstdcallcfunction(L, LuaStatic.GameObjectGC);
		LuaDLL.lua_setfield(L, -2, "__gc");
		LuaDLL.lua_pushstdcallcfunction(L, __towatch);
		LuaDLL.lua_setfield(L, -2, "__towatch");
		LuaDLL.lua_newtable(L);
		LuaDLL.lua_getglobal(L,"createcstable");
		LuaDLL.lua_pushvalue(L, -4);
		LuaDLL.lua_pushvalue(L, -4);
		LuaDLL.lua_pushvalue(L, -4);
		// Three arguments and no results kept; after the call the three tables built earlier are
		// again the top of the stack, so the next two lines can pair them.
		LuaDLL.lua_pcall(L,3,0,0);
		LuaDLL.lua_setmetatable(L,-2);
		LuaDLL.lua_setglobal(L,"WDrama");
		// Pops the method table left by the first getglobal, so the stack ends as it was on entry.
		LuaDLL.lua_pop(L,1);
	}
}
}
