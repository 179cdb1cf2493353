/*
 * Exposes the pic field of RTT objects to Lua through get_pic and set_pic, plus get_isnil and
 * __towatch. Register puts the accessors in a table published as global mtRTT and creates mtpRTT
 * with __index pointing at it. SetMtLink must run after Register, since it reads mtRTT back,
 * chains it to mtpMonoBehaviour and publishes a global RTT table carrying the name, __gc and
 * __towatch entries.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using LuaInterface;



namespace LuaInterface
{
	public class LuaRTT
	{
		public LuaRTT() { }
		
		/// <summary>
		/// Refers to the same dictionary instance as LuaStatic.objs, so entries added there are
		/// visible here.
		/// </summary>
		public static readonly Dictionary<Int64, object> objs = LuaStatic.objs;

		[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
		public static int get_pic(IntPtr L)
		{
			RTT obj = Funcs.GetObj(L, 1) as RTT;
			
			if (obj == null)
			{
				LuaStatic.traceback(L, "nullobj call");
				LuaDLL.lua_error(L);
				return 1;
			}
			
			if (obj.pic == null)
			{
				LuaStatic.addGameObject2Lua(L, null, string.Empty);
			}
			else
			{
				LuaStatic.addGameObject2Lua(L, obj.pic, "RenderTexture");
			}
			
			return 1;
		}
		[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
		public static int set_pic(IntPtr L)
		{
			RTT obj = Funcs.GetObj(L, 1) as RTT;
			
			if (obj == null)
			{
				LuaStatic.traceback(L, "nullobj call");
				LuaDLL.lua_error(L);
				return 1;
			}
			
			if (!LuaDLL.lua_isnoneornil(L, 2))
			{
				// Direct cast: a non-nil argument that is not a RenderTexture throws
				// InvalidCastException instead of clearing the field.
				obj.pic = (RenderTexture)Funcs.GetObj(L, 2);
			}
			else
			{
				obj.pic = null;
			}
			
			return 0;
		}
		
		[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
		public static int __towatch(IntPtr L)
		{
			RTT obj = Funcs.GetObj(L, 1) as RTT;

			if (obj == null)
			{
				LuaStatic.traceback(L, "nullobj call");
				LuaDLL.lua_error(L);
				return 1;
			}
			
			Dictionary<object, bool> temp = new Dictionary<object, bool>();
			LuaDLL.lua_newtable(L);
			
			LuaDump.DumpValue(L, obj, "RTT", 0, temp);
			
			return 1;
		}
		
		[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
		public static int get_isnil(IntPtr L)
		{
			IntPtr parameter0 = LuaDLL.lua_touserdata(L, 1);
			RTT obj = null;
			object reference = null;

			if (objs.TryGetValue(parameter0.ToInt64(), out reference))
			{
				obj = (RTT)reference;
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
	        LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(get_pic));
			LuaDLL.lua_setfield(L, -2, "get_pic");
	        LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(set_pic));
			LuaDLL.lua_setfield(L, -2, "set_pic");
	        LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(get_isnil));
			LuaDLL.lua_setfield(L, -2, "get_isnil");
	        LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(LuaStatic.removeGameObjectFrameCache));
			LuaDLL.lua_setfield(L, -2, "unbind");
			// The stack now holds [methods, methods], so setglobal can consume one copy while the
			// other stays for the __index link below; the final pop leaves the stack as it was on
			// entry.
			LuaDLL.lua_pushvalue(L, -1);
			LuaDLL.lua_setglobal(L, "mtRTT");
			LuaDLL.lua_newtable(L);
			LuaDLL.lua_pushvalue(L, -2);
			LuaDLL.lua_setfield(L, -2, "__index");
			LuaDLL.lua_setglobal(L, "mtpRTT");
			LuaDLL.lua_pop(L, 1);
		}
		
		public static void SetMtLink(IntPtr L)
		{
			LuaDLL.lua_getglobal(L, "mtRTT");
			LuaDLL.lua_getglobal(L, "mtpMonoBehaviour");
			LuaDLL.lua_setmetatable(L, -2);
			LuaDLL.lua_newtable(L);
			LuaDLL.lua_pushstring(L, "RTT");
			LuaDLL.lua_setfield(L, -2, "name");
	        LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(LuaStatic.GameObjectGC));
			LuaDLL.lua_setfield(L, -2, "__gc");
	        LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(__towatch));
			LuaDLL.lua_setfield(L, -2, "__towatch");
			LuaDLL.lua_newtable(L);
			LuaDLL.lua_getglobal(L, "createcstable");
			// The stack is [mtRTT, name table, new table, createcstable]; each pushvalue -4 copies
			// the next of the first three, so createcstable receives them as arguments in that
			// order.
			LuaDLL.lua_pushvalue(L, -4);
	        LuaDLL.lua_pushvalue(L, -4);
	        LuaDLL.lua_pushvalue(L, -4);
	        LuaDLL.lua_pcall(L, 3, 0, 0);
			// Makes the new table the name table's metatable; setglobal then publishes the name
			// table as RTT, and the pop removes mtRTT.
			LuaDLL.lua_setmetatable(L, -2);
			LuaDLL.lua_setglobal(L, "RTT");
			LuaDLL.lua_pop(L, 1);
		}
	}
}
