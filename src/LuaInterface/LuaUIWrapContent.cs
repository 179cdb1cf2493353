/*
 * Binds UIWrapContent to Lua: itemSize and cullContent as get_/set_ pairs, the three sorting and
 * wrapping calls as plain forwards, plus isnil, unbind and a debug __towatch. Every callback takes
 * the wrapped object as argument 1 and raises a Lua error with a traceback when it cannot be
 * resolved. Register collects the functions into the global mtUIWrapContent with a proxy
 * mtpUIWrapContent. SetMtLink runs after Register, links that table under mtpMonoBehaviour and
 * publishes the UIWrapContent global.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using LuaInterface;
namespace LuaInterface
{
public class LuaUIWrapContent
{
	static public readonly Dictionary<long , object> objs = LuaStatic.objs;
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static public int get_itemSize(IntPtr L)
	{
		// The as-cast also yields null when argument 1 resolves to an object of another type, so a
		// wrong-type receiver takes the same error path.
		UIWrapContent obj = Funcs.GetObj(L, 1)as UIWrapContent;
		if(obj==null)
		{
			LuaStatic.traceback(L,"nullobj call");
			// lua_error raises the error, so control normally does not reach the return below.
			LuaDLL.lua_error(L);
			return 1;
		}
		LuaDLL.lua_pushinteger(L,obj.itemSize);
		return 1;
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static public int set_itemSize(IntPtr L)
	{
		UIWrapContent obj = Funcs.GetObj(L, 1)as UIWrapContent;
		if(obj==null)
		{
			LuaStatic.traceback(L,"nullobj call");
			LuaDLL.lua_error(L);
			return 1;
		}
		// The value comes from argument 2; in the standard Lua API a non-numeric value converts to
		// 0.
		obj.itemSize = LuaDLL.lua_tointeger(L,2);
		return 0;
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static public int get_cullContent(IntPtr L)
	{
		UIWrapContent obj = Funcs.GetObj(L, 1)as UIWrapContent;
		if(obj==null)
		{
			LuaStatic.traceback(L,"nullobj call");
			LuaDLL.lua_error(L);
			return 1;
		}
		LuaDLL.lua_pushboolean(L,obj.cullContent);
		return 1;
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static public int set_cullContent(IntPtr L)
	{
		UIWrapContent obj = Funcs.GetObj(L, 1)as UIWrapContent;
		if(obj==null)
		{
			LuaStatic.traceback(L,"nullobj call");
			LuaDLL.lua_error(L);
			return 1;
		}
		// Lua truthiness applies: only nil and false give false, so a 0 passed from Lua turns
		// culling on.
		obj.cullContent = LuaDLL.lua_toboolean(L,2);
		return 0;
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static public int SortBasedOnScrollMovement(IntPtr L)
	{
		UIWrapContent obj = Funcs.GetObj(L, 1)as UIWrapContent;
		if(obj==null)
		{
			LuaStatic.traceback(L,"nullobj call");
			LuaDLL.lua_error(L);
			return 1;
		}
		obj.SortBasedOnScrollMovement();
		return 0;
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static public int SortAlphabetically(IntPtr L)
	{
		UIWrapContent obj = Funcs.GetObj(L, 1)as UIWrapContent;
		if(obj==null)
		{
			LuaStatic.traceback(L,"nullobj call");
			LuaDLL.lua_error(L);
			return 1;
		}
		obj.SortAlphabetically();
		return 0;
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static public int WrapContent(IntPtr L)
	{
		UIWrapContent obj = Funcs.GetObj(L, 1)as UIWrapContent;
		if(obj==null)
		{
			LuaStatic.traceback(L,"nullobj call");
			LuaDLL.lua_error(L);
			return 1;
		}
		obj.WrapContent();
		return 0;
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static public int __towatch(IntPtr L)
	{
		UIWrapContent obj = Funcs.GetObj(L, 1)as UIWrapContent;
		if(obj==null)
		{
			LuaStatic.traceback(L,"nullobj call");
			LuaDLL.lua_error(L);
			return 1;
		}
		// A fresh, empty dictionary is created on each call and handed to the dumper together with
		// the new table and a depth of 0.
		Dictionary<object,bool> dump = new Dictionary<object, bool>();
		LuaDLL.lua_newtable(L);
		LuaDump.DumpValue (L, obj, "UIWrapContent", 0, dump);
		return 1;
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static public int get_isnil(IntPtr L)
	{
		long ud=LuaDLL.lua_touserdata(L,1).ToInt64();
		UIWrapContent obj=null;
		object o=null;
		if(objs.TryGetValue(ud, out o))
		{
			// The explicit cast throws InvalidCastException if the shared map holds another type
			// under this address.
			obj= (UIWrapContent)o;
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
		LuaDLL.lua_pushstdcallcfunction(L, get_itemSize);
		LuaDLL.lua_setfield(L, -2, "get_itemSize");
		LuaDLL.lua_pushstdcallcfunction(L, set_itemSize);
		LuaDLL.lua_setfield(L, -2, "set_itemSize");
		LuaDLL.lua_pushstdcallcfunction(L, get_cullContent);
		LuaDLL.lua_setfield(L, -2, "get_cullContent");
		LuaDLL.lua_pushstdcallcfunction(L, set_cullContent);
		LuaDLL.lua_setfield(L, -2, "set_cullContent");
		LuaDLL.lua_pushstdcallcfunction(L, SortBasedOnScrollMovement);
		LuaDLL.lua_setfield(L, -2, "SortBasedOnScrollMovement");
		LuaDLL.lua_pushstdcallcfunction(L, SortAlphabetically);
		LuaDLL.lua_setfield(L, -2, "SortAlphabetically");
		LuaDLL.lua_pushstdcallcfunction(L, WrapContent);
		LuaDLL.lua_setfield(L, -2, "WrapContent");
		LuaDLL.lua_pushstdcallcfunction(L, get_isnil);
		LuaDLL.lua_setfield(L, -2, "get_isnil");
		LuaDLL.lua_pushstdcallcfunction(L, LuaStatic.removeGameObjectFrameCache);
		LuaDLL.lua_setfield(L, -2, "unbind");
		// Publishes a second reference to the method table while keeping the original on the
		// stack, because the proxy built next needs it.
		LuaDLL.lua_pushvalue (L, -1);LuaDLL.lua_setglobal (L, "mtUIWrapContent");
		LuaDLL.lua_newtable(L);
		// Sets proxy.__index to the method table, so field lookups through mtpUIWrapContent land
		// on the functions above.
		LuaDLL.lua_pushvalue(L, -2);
		LuaDLL.lua_setfield(L, -2, "__index");
		LuaDLL.lua_setglobal (L, "mtpUIWrapContent");
		LuaDLL.lua_pop(L,1);
	}
	static public void SetMtLink(IntPtr L)
	{
		LuaDLL.lua_getglobal(L,"mtUIWrapContent");
		LuaDLL.lua_getglobal (L, "mtpMonoBehaviour");
		LuaDLL.lua_setmetatable(L,-2);

		LuaDLL.lua_newtable(L);
		LuaDLL.lua_pushstring(L, "UIWrapContent");
		LuaDLL.lua_setfield(L, -2, "name");
		LuaDLL.lua_pushstdcallcfunction(L, LuaStatic.GameObjectGC);
		LuaDLL.lua_setfield(L, -2, "__gc");
		LuaDLL.lua_pushstdcallcfunction(L, __towatch);
		LuaDLL.lua_setfield(L, -2, "__towatch");
		LuaDLL.lua_newtable(L);
		LuaDLL.lua_getglobal(L,"createcstable");
		// The three -4 copies pass the method table, the new global table and the fresh table to
		// createcstable, in that order.
		LuaDLL.lua_pushvalue(L, -4);
		LuaDLL.lua_pushvalue(L, -4);
		LuaDLL.lua_pushvalue(L, -4);
		LuaDLL.lua_pcall(L,3,0,0);
		// Makes the fresh table the metatable of the new global table, which setglobal then pops
		// and names UIWrapContent.
		LuaDLL.lua_setmetatable(L,-2);
		LuaDLL.lua_setglobal(L,"UIWrapContent");
		LuaDLL.lua_pop(L,1);
	}
}
}
