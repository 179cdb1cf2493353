/*
 * Exposes UIWidgetContainer to Lua through a method table that holds only the isnil probe and an
 * unbind entry. Register builds that table and publishes it as the global mtUIWidgetContainer,
 * plus a proxy mtpUIWidgetContainer whose __index points back at it. SetMtLink later chains the
 * table under mtpMonoBehaviour and installs the global UIWidgetContainer with name, __gc and
 * __towatch fields. SetMtLink reads globals that Register calls create, so those Register calls
 * must run first.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using LuaInterface;
namespace LuaInterface
{
public class LuaUIWidgetContainer
{
	/// <summary>
	/// Same dictionary instance as LuaStatic.objs, keyed by a Lua userdata address converted to a
	/// long.
	/// </summary>
	static public readonly Dictionary<long , object> objs = LuaStatic.objs;
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static public int __towatch(IntPtr L)
	{
		UIWidgetContainer obj = Funcs.GetObj(L, 1)as UIWidgetContainer;
		if(obj==null)
		{
			LuaStatic.traceback(L,"nullobj call");
			LuaDLL.lua_error(L);
			return 1;
		}
		Dictionary<object,bool> dump = new Dictionary<object, bool>();
		LuaDLL.lua_newtable(L);
		LuaDump.DumpValue (L, obj, "UIWidgetContainer", 0, dump);
		return 1;
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static public int get_isnil(IntPtr L)
	{
		// The userdata address is the lookup key; a missing key and a stored null both report
		// true.
		long ud=LuaDLL.lua_touserdata(L,1).ToInt64();
		UIWidgetContainer obj=null;
		object o=null;
		if(objs.TryGetValue(ud, out o))
		{
			obj= (UIWidgetContainer)o;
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
		LuaDLL.lua_pushstdcallcfunction(L, get_isnil);
		LuaDLL.lua_setfield(L, -2, "get_isnil");
		LuaDLL.lua_pushstdcallcfunction(L, LuaStatic.removeGameObjectFrameCache);
		LuaDLL.lua_setfield(L, -2, "unbind");
		LuaDLL.lua_pushvalue (L, -1);LuaDLL.lua_setglobal (L, "mtUIWidgetContainer");
		LuaDLL.lua_newtable(L);
		LuaDLL.lua_pushvalue(L, -2);
		LuaDLL.lua_setfield(L, -2, "__index");
		LuaDLL.lua_setglobal (L, "mtpUIWidgetContainer");
		LuaDLL.lua_pop(L,1);
	}
	static public void SetMtLink(IntPtr L)
	{
		LuaDLL.lua_getglobal(L,"mtUIWidgetContainer");
		LuaDLL.lua_getglobal (L, "mtpMonoBehaviour");
		LuaDLL.lua_setmetatable(L,-2);

		LuaDLL.lua_newtable(L);
		LuaDLL.lua_pushstring(L, "UIWidgetContainer");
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
		LuaDLL.lua_setglobal(L,"UIWidgetContainer");
		LuaDLL.lua_pop(L,1);
	}
}
}
