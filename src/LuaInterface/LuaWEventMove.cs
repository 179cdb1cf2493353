/*
 * Binds WEventMove to Lua: the Transform fields mTarget and mDriver and the Vector3 mPosOffset as
 * get_/set_ pairs, plus isnil, unbind and __towatch. Transforms cross the boundary through
 * LuaStatic.addGameObject2Lua and Funcs.GetObj, and vectors through LuaStatic's Vector3 reader and
 * writer. Unlike the other bindings, SetMtLink parents mtWEventMove under mtpWEvent, so Lua
 * lookups that miss here reach WEvent's functions such as Finish. LuaWEvent.Register must
 * therefore run before this SetMtLink.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using LuaInterface;
using WDE;
namespace LuaInterface
{
public class LuaWEventMove
{
	static public readonly Dictionary<long , object> objs = LuaStatic.objs;
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static public int get_mTarget(IntPtr L)
	{
		WEventMove obj = Funcs.GetObj(L, 1)as WEventMove;
		if(obj==null)
		{
			LuaStatic.traceback(L,"nullobj call");
			LuaDLL.lua_error(L);
			return 1;
		}
		// A null field still goes through addGameObject2Lua, with an empty type name instead of
		// Transform.
		if(obj.mTarget==null)
		{
			LuaStatic.addGameObject2Lua(L,null,string.Empty);
		}
		else
		{
			LuaStatic.addGameObject2Lua(L,obj.mTarget,"Transform");
		}
		return 1;
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static public int set_mTarget(IntPtr L)
	{
		WEventMove obj = Funcs.GetObj(L, 1)as WEventMove;
		if(obj==null)
		{
			LuaStatic.traceback(L,"nullobj call");
			LuaDLL.lua_error(L);
			return 1;
		}
		// lua_isnoneornil covers both a missing argument 2 and an explicit nil; either one clears
		// the field.
		if(!LuaDLL.lua_isnoneornil(L,2))
		{
			// The explicit cast throws InvalidCastException when argument 2 resolves to something
			// other than a Transform.
			obj.mTarget = (UnityEngine.Transform)Funcs.GetObj (L, 2);
		}
		else
		{
			obj.mTarget = null;
		}
		return 0;
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static public int get_mDriver(IntPtr L)
	{
		WEventMove obj = Funcs.GetObj(L, 1)as WEventMove;
		if(obj==null)
		{
			LuaStatic.traceback(L,"nullobj call");
			LuaDLL.lua_error(L);
			return 1;
		}
		// Same null handling as get_mTarget.
		if(obj.mDriver==null)
		{
			LuaStatic.addGameObject2Lua(L,null,string.Empty);
		}
		else
		{
			LuaStatic.addGameObject2Lua(L,obj.mDriver,"Transform");
		}
		return 1;
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static public int set_mDriver(IntPtr L)
	{
		WEventMove obj = Funcs.GetObj(L, 1)as WEventMove;
		if(obj==null)
		{
			LuaStatic.traceback(L,"nullobj call");
			LuaDLL.lua_error(L);
			return 1;
		}
		if(!LuaDLL.lua_isnoneornil(L,2))
		{
			// Same conversion as set_mTarget; a non-Transform argument makes the cast throw.
			obj.mDriver = (UnityEngine.Transform)Funcs.GetObj (L, 2);
		}
		else
		{
			obj.mDriver = null;
		}
		return 0;
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static public int get_mPosOffset(IntPtr L)
	{
		WEventMove obj = Funcs.GetObj(L, 1)as WEventMove;
		if(obj==null)
		{
			LuaStatic.traceback(L,"nullobj call");
			LuaDLL.lua_error(L);
			return 1;
		}
		// Vector3 is a struct, so Lua receives the field's value at this moment, not a live link
		// to it.
		LuaStatic.WriteVector3ToLua(L,obj.mPosOffset);
		return 1;
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static public int set_mPosOffset(IntPtr L)
	{
		WEventMove obj = Funcs.GetObj(L, 1)as WEventMove;
		if(obj==null)
		{
			LuaStatic.traceback(L,"nullobj call");
			LuaDLL.lua_error(L);
			return 1;
		}
		UnityEngine.Vector3 v2=new UnityEngine.Vector3();
		// The default vector built above is overwritten by the value read from argument 2; being a
		// struct, it is stored by copy.
		v2 = LuaStatic.ReadVector3FromLua(L,2);
		obj.mPosOffset = v2;
		return 0;
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static public int __towatch(IntPtr L)
	{
		WEventMove obj = Funcs.GetObj(L, 1)as WEventMove;
		if(obj==null)
		{
			LuaStatic.traceback(L,"nullobj call");
			LuaDLL.lua_error(L);
			return 1;
		}
		Dictionary<object,bool> dump = new Dictionary<object, bool>();
		LuaDLL.lua_newtable(L);
		LuaDump.DumpValue (L, obj, "WEventMove", 0, dump);
		return 1;
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static public int get_isnil(IntPtr L)
	{
		long ud=LuaDLL.lua_touserdata(L,1).ToInt64();
		WEventMove obj=null;
		object o=null;
		if(objs.TryGetValue(ud, out o))
		{
			// The cast throws if the shared map stores another type under this address.
			obj= (WEventMove)o;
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
		LuaDLL.lua_pushstdcallcfunction(L, get_mTarget);
		LuaDLL.lua_setfield(L, -2, "get_mTarget");
		LuaDLL.lua_pushstdcallcfunction(L, set_mTarget);
		LuaDLL.lua_setfield(L, -2, "set_mTarget");
		LuaDLL.lua_pushstdcallcfunction(L, get_mDriver);
		LuaDLL.lua_setfield(L, -2, "get_mDriver");
		LuaDLL.lua_pushstdcallcfunction(L, set_mDriver);
		LuaDLL.lua_setfield(L, -2, "set_mDriver");
		LuaDLL.lua_pushstdcallcfunction(L, get_mPosOffset);
		LuaDLL.lua_setfield(L, -2, "get_mPosOffset");
		LuaDLL.lua_pushstdcallcfunction(L, set_mPosOffset);
		LuaDLL.lua_setfield(L, -2, "set_mPosOffset");
		LuaDLL.lua_pushstdcallcfunction(L, get_isnil);
		LuaDLL.lua_setfield(L, -2, "get_isnil");
		LuaDLL.lua_pushstdcallcfunction(L, LuaStatic.removeGameObjectFrameCache);
		LuaDLL.lua_setfield(L, -2, "unbind");
		// Keeps the method table on the stack after publishing it, because the proxy built next
		// needs it for __index.
		LuaDLL.lua_pushvalue (L, -1);LuaDLL.lua_setglobal (L, "mtWEventMove");
		LuaDLL.lua_newtable(L);
		LuaDLL.lua_pushvalue(L, -2);
		LuaDLL.lua_setfield(L, -2, "__index");
		LuaDLL.lua_setglobal (L, "mtpWEventMove");
		LuaDLL.lua_pop(L,1);
	}
	static public void SetMtLink(IntPtr L)
	{
		LuaDLL.lua_getglobal(L,"mtWEventMove");
		// The parent is the WEvent proxy, not mtpMonoBehaviour; the setmetatable below pops it.
		LuaDLL.lua_getglobal (L, "mtpWEvent");
		LuaDLL.lua_setmetatable(L,-2);

		LuaDLL.lua_newtable(L);
		LuaDLL.lua_pushstring(L, "WEventMove");
		LuaDLL.lua_setfield(L, -2, "name");
		LuaDLL.lua_pushstdcallcfunction(L, LuaStatic.GameObjectGC);
		LuaDLL.lua_setfield(L, -2, "__gc");
		LuaDLL.lua_pushstdcallcfunction(L, __towatch);
		LuaDLL.lua_setfield(L, -2, "__towatch");
		LuaDLL.lua_newtable(L);
		// createcstable is called with the method table, the new global table and that table's
		// fresh metatable, and its results are discarded.
		LuaDLL.lua_getglobal(L,"createcstable");
		LuaDLL.lua_pushvalue(L, -4);
		LuaDLL.lua_pushvalue(L, -4);
		LuaDLL.lua_pushvalue(L, -4);
		LuaDLL.lua_pcall(L,3,0,0);
		LuaDLL.lua_setmetatable(L,-2);
		LuaDLL.lua_setglobal(L,"WEventMove");
		LuaDLL.lua_pop(L,1);
	}
}
}
