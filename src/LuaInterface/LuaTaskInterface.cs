/*
 * Exposes TaskInterface's static Init, OnCmd_TaskData and OnCmd_HostTaskData to Lua as functions
 * that forward their single Lua argument, if any, and return no values. Register publishes them in
 * global mtTaskInterface with the proxy mtpTaskInterface. SetMtLink reads mtTaskInterface back, so
 * it must follow Register, and builds global TaskInterface with __gc and __towatch entries.
 */
using System;
using System.Collections.Generic;
namespace LuaInterface
{
	public class LuaTaskInterface
	{
		public LuaTaskInterface() {}
		public static readonly Dictionary<long,object> objs=LuaStatic.objs;
		[MonoPInvokeCallback(typeof(LuaCSFunction))]
		public static int Init(IntPtr L)
		{
			TaskInterface.Init();
			return 0;
		}
		[MonoPInvokeCallback(typeof(LuaCSFunction))]
		public static int OnCmd_TaskData(IntPtr L)
		{
			System.IO.BinaryReader arg0=null;
			if(LuaDLL.lua_isnoneornil(L, 1)){
				arg0=null;
			}else{
				// The object Funcs.GetObj returns for argument 1 must be a BinaryReader; nil
				// passes null on, and any other type throws InvalidCastException.
				arg0=(System.IO.BinaryReader)Funcs.GetObj(L, 1);
			}
			TaskInterface.OnCmd_TaskData(arg0);
			return 0;
		}
		[MonoPInvokeCallback(typeof(LuaCSFunction))]
		public static int OnCmd_HostTaskData(IntPtr L)
		{
			System.IO.BinaryReader arg0=null;
			if(LuaDLL.lua_isnoneornil(L, 1)){
				arg0=null;
			}else{
				// Same conversion as OnCmd_TaskData, routed to OnCmd_HostTaskData.
				arg0=(System.IO.BinaryReader)Funcs.GetObj(L, 1);
			}
			TaskInterface.OnCmd_HostTaskData(arg0);
			return 0;
		}
		[MonoPInvokeCallback(typeof(LuaCSFunction))]
		public static int __towatch(IntPtr L)
		{
			// as yields null for a missing or wrongly typed argument, which raises a Lua error
			// with a traceback instead of dumping.
			TaskInterface metamodel=Funcs.GetObj(L, 1) as TaskInterface;
			if(metamodel==null){
				LuaStatic.traceback(L,"nullobj call");
				LuaDLL.lua_error(L);
				return 1;
			}
			Dictionary<object,bool> look=new Dictionary<object,bool>();
			LuaDLL.lua_newtable(L);
			LuaDump.DumpValue(L,metamodel,"TaskInterface",0,look);
			return 1;
		}
		
		public static void Register(IntPtr L)
		{
			LuaDLL.lua_newtable(L);
			LuaDLL.lua_pushstdcallcfunction(L,Init);LuaDLL.lua_setfield(L, -2, "Init");
			LuaDLL.lua_pushstdcallcfunction(L,OnCmd_TaskData);LuaDLL.lua_setfield(L, -2, "OnCmd_TaskData");
			LuaDLL.lua_pushstdcallcfunction(L,OnCmd_HostTaskData);LuaDLL.lua_setfield(L, -2, "OnCmd_HostTaskData");
			LuaDLL.lua_pushstdcallcfunction(L,LuaStatic.removeGameObjectFrameCache);LuaDLL.lua_setfield(L, -2, "unbind");
			LuaDLL.lua_pushvalue(L, -1);LuaDLL.lua_setglobal(L, "mtTaskInterface");
			LuaDLL.lua_newtable(L);
			LuaDLL.lua_pushvalue(L, -2);LuaDLL.lua_setfield(L, -2, "__index");
			LuaDLL.lua_setglobal(L, "mtpTaskInterface");
			LuaDLL.lua_pop(L, 1);
		}
		
		public static void SetMtLink(IntPtr L)
		{
			LuaDLL.lua_getglobal(L, "mtTaskInterface");
			LuaDLL.lua_newtable(L);
			LuaDLL.lua_pushstring(L, "TaskInterface");LuaDLL.lua_setfield(L, -2, "name");
			LuaDLL.lua_pushstdcallcfunction(L, LuaStatic.GameObjectGC);LuaDLL.lua_setfield(L, -2, "__gc");
			LuaDLL.lua_pushstdcallcfunction(L, __towatch);LuaDLL.lua_setfield(L, -2, "__towatch");
			LuaDLL.lua_newtable(L);
			// createcstable receives mtTaskInterface, the named table and a fresh table, in that
			// order; the fresh table then becomes the named table's metatable.
			LuaDLL.lua_getglobal(L, "createcstable");LuaDLL.lua_pushvalue(L, -4);LuaDLL.lua_pushvalue(L, -4);LuaDLL.lua_pushvalue(L, -4);LuaDLL.lua_pcall(L, 3, 0, 0);
			LuaDLL.lua_setmetatable(L, -2);
			LuaDLL.lua_setglobal(L, "TaskInterface");
			LuaDLL.lua_pop(L, 1);
		}
	}
}
