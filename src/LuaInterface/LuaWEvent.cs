/*
 * Binds WEvent to Lua with a single Finish forward, besides isnil, unbind and __towatch. Register
 * publishes mtWEvent and its proxy mtpWEvent, and SetMtLink links mtWEvent under mtpMonoBehaviour
 * and sets the WEvent global. mtpWEvent is also the parent that LuaWEventMove.SetMtLink attaches
 * to, so this Register must run before that SetMtLink.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using LuaInterface;
using WDE;
namespace LuaInterface
{
public class LuaWEvent
{
	static public readonly Dictionary<long , object> objs = LuaStatic.objs;
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static public int Finish(IntPtr L)
	{
		// Argument 1 is the receiver; Finish takes no further arguments.
		WEvent obj = Funcs.GetObj(L, 1)as WEvent;
		if(obj==null)
		{
			LuaStatic.traceback(L,"nullobj call");
			LuaDLL.lua_error(L);
			return 1;
		}
		obj.Finish();
		return 0;
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static public int __towatch(IntPtr L)
	{
		WEvent obj = Funcs.GetObj(L, 1)as WEvent;
		if(obj==null)
		{
			LuaStatic.traceback(L,"nullobj call");
			LuaDLL.lua_error(L);
			return 1;
		}
		// The dictionary is created on each call and not kept, so each watch starts from an empty
		// map.
		Dictionary<object,bool> dump = new Dictionary<object, bool>();
		LuaDLL.lua_newtable(L);
		LuaDump.DumpValue (L, obj, "WEvent", 0, dump);
		return 1;
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static public int get_isnil(IntPtr L)
	{
		long ud=LuaDLL.lua_touserdata(L,1).ToInt64();
		WEvent obj=null;
		object o=null;
		if(objs.TryGetValue(ud, out o))
		{
			obj= (WEvent)o;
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
		LuaDLL.lua_pushstdcallcfunction(L, Finish);
		LuaDLL.lua_setfield(L, -2, "Finish");
		LuaDLL.lua_pushstdcallcfunction(L, get_isnil);
		LuaDLL.lua_setfield(L, -2, "get_isnil");
		LuaDLL.lua_pushstdcallcfunction(L, LuaStatic.removeGameObjectFrameCache);
		LuaDLL.lua_setfield(L, -2, "unbind");
		LuaDLL.lua_pushvalue (L, -1);LuaDLL.lua_setglobal (L, "mtWEvent");
		LuaDLL.lua_newtable(L);
		LuaDLL.lua_pushvalue(L, -2);
		LuaDLL.lua_setfield(L, -2, "__index");
		// mtpWEvent is the proxy that other bindings use as a parent metatable; its __index leads
		// to this method table, Finish included.
		LuaDLL.lua_setglobal (L, "mtpWEvent");
		LuaDLL.lua_pop(L,1);
	}
	static public void SetMtLink(IntPtr L)
	{
		LuaDLL.lua_getglobal(L,"mtWEvent");
		LuaDLL.lua_getglobal (L, "mtpMonoBehaviour");
		LuaDLL.lua_setmetatable(L,-2);

		LuaDLL.lua_newtable(L);
		LuaDLL.lua_pushstring(L, "WEvent");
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
		LuaDLL.lua_pcall(L,3,0,0);
		LuaDLL.lua_setmetatable(L,-2);
		LuaDLL.lua_setglobal(L,"WEvent");
		// Leaves the stack as it was on entry.
		LuaDLL.lua_pop(L,1);
	}
}
}
