/*
 * Exposes GameSession instances to Lua: each callback takes the session from stack slot 1, reads
 * further arguments from the following slots, calls the matching GameSession member and pushes any
 * result. Register builds the method table and publishes it as mtGameSession, plus mtpGameSession
 * whose __index points at it. SetMtLink must run after Register because it reads mtGameSession
 * back to build the GameSession global. The GetProtocols pair move received protocol data into
 * flat Lua arrays. Sessions are found either through Funcs.GetObj or by using the userdata pointer
 * as a key into the shared objs map.
 */
namespace LuaInterface {
	using System;
	using System.Collections.Generic;
	using UnityEngine;
	using LANRAREL;
	using LANRAREL.Common;
	
	public class LuaGameSession {
		/// <summary>
		/// Same dictionary instance as LuaStatic.objs, keyed by a userdata address widened to long;
		/// Tick, SendLuaProtocol and the GetProtocols pair look sessions up here.
		/// </summary>
		public static readonly Dictionary<long, System.Object> objs = LuaStatic.objs;

		/// <summary>
		/// Called from Lua as session:ConnectToServer(s, n, s, s), with the arguments in slots 2 to
		/// 5; nothing is pushed, so it reports 0 results.
		/// </summary>
		[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
		public static int ConnectToServer(IntPtr L) {
			GameSession arg0 = null;
			string arg1;
			int arg2;
			string arg3;
			string arg4;
			
			// A missing or non-GameSession self gives null from the as cast, which is reported
			// with a traceback and raised as a Lua error instead of calling into the session.
			arg0 = (Funcs.GetObj(L,1) as GameSession);
			if (arg0 == null) {
				LuaStatic.traceback(L,"nullobj call");
				LuaDLL.lua_error(L);
				return 1;
			}
			
			arg1 = null;
			arg1 = LuaDLL.lua_tostring(L, 2);
			
			arg2 = 0;
			arg2 = LuaDLL.lua_tointeger(L, 3);
			
			arg3 = null;
			arg3 = LuaDLL.lua_tostring(L, 4);
			
			arg4 = null;
			arg4 = LuaDLL.lua_tostring(L, 5);
			
			arg0.ConnectToServer(arg1,arg2,arg3,arg4);
			return 0;
		}
		
		[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
		public static int Close(IntPtr L) {
			GameSession arg0 = null;
			
			arg0 = (Funcs.GetObj(L,1) as GameSession);
			if (arg0 == null) {
				LuaStatic.traceback(L,"nullobj call");
				LuaDLL.lua_error(L);
				return 1;
			}
			
			arg0.Close();
			return 0;
		}
		
		[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
		public static int OnPrtc_KeyExchange(IntPtr L) {
			GameSession arg0 = null;
			LANRAREL.Common.OctetsStream arg1;
			bool ret;
			
			arg0 = (Funcs.GetObj(L,1) as GameSession);
			if (arg0 == null) {
				LuaStatic.traceback(L,"nullobj call");
				LuaDLL.lua_error(L);
				return 1;
			}
			
			arg1 = null;
			// A nil or absent slot 2 passes null; any other value must be an OctetsStream or the
			// cast fails.
			if (!LuaDLL.lua_isnoneornil(L,2)) {
				arg1 = (LANRAREL.Common.OctetsStream)Funcs.GetObj(L, 2);
			} else {
				arg1 = null;
			}
			
			ret = arg0.OnPrtc_KeyExchange(arg1);
			// The boolean result is the single value returned to Lua.
			LuaDLL.lua_pushboolean(L, ret);
			
			return 1;
		}
		
		[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
		public static int SetDeviceInfo(IntPtr L) {
			GameSession arg0 = null;
			string arg1;
			string arg2;
			string arg3;
			string arg4;
			string arg5;
			string arg6;
			string arg7;
			
			arg0 = (Funcs.GetObj(L,1) as GameSession);
			if (arg0 == null) {
				LuaStatic.traceback(L,"nullobj call");
				LuaDLL.lua_error(L);
				return 1;
			}
			
			arg1 = null;
			arg1 = LuaDLL.lua_tostring(L, 2);
			
			arg2 = null;
			arg2 = LuaDLL.lua_tostring(L, 3);
			
			arg3 = null;
			arg3 = LuaDLL.lua_tostring(L, 4);
			
			arg4 = null;
			arg4 = LuaDLL.lua_tostring(L, 5);
			
			arg5 = null;
			arg5 = LuaDLL.lua_tostring(L, 6);
			
			arg6 = null;
			arg6 = LuaDLL.lua_tostring(L, 7);
			
			arg7 = null;
			arg7 = LuaDLL.lua_tostring(L, 8);
			
			arg0.SetDeviceInfo(arg1,arg2,arg3,arg4,arg5,arg6,arg7);
			return 0;
		}
		
		[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
		public static int __towatch(IntPtr L) {
			GameSession arg0 = null;
			
			arg0 = (Funcs.GetObj(L,1) as GameSession);
			if (arg0 == null) {
				LuaStatic.traceback(L,"nullobj call");
				LuaDLL.lua_error(L);
				return 1;
			}
			
			// A fresh local dictionary, shadowing the static objs map, is handed to
			// LuaDump.DumpValue, which fills the new table from the session at depth 0; that table
			// is the one result.
			System.Collections.Generic.Dictionary<object,bool> objs = new System.Collections.Generic.Dictionary<object,bool>();
			LuaDLL.lua_newtable(L);
			LuaDump.DumpValue(L, arg0, "GameSession", 0, objs);
			return 1;
		}
		
		/// <summary>
		/// Leaves the stack as it found it: the method table is filled while on top, copied into
		/// global mtGameSession, set as __index of a second table stored as mtpGameSession, then
		/// popped.
		/// </summary>
		public static void Register(IntPtr L) {
			LuaDLL.lua_newtable(L);
			LuaDLL.lua_pushstdcallcfunction(L, ConnectToServer);
			LuaDLL.lua_setfield(L, -2, "ConnectToServer");
			LuaDLL.lua_pushstdcallcfunction(L, Close);
			LuaDLL.lua_setfield(L, -2, "Close");
			LuaDLL.lua_pushstdcallcfunction(L, OnPrtc_KeyExchange);
			LuaDLL.lua_setfield(L, -2, "OnPrtc_KeyExchange");
			LuaDLL.lua_pushstdcallcfunction(L, SetDeviceInfo);
			LuaDLL.lua_setfield(L, -2, "SetDeviceInfo");
			LuaDLL.lua_pushstdcallcfunction(L, LuaStatic.removeGameObjectFrameCache);
			LuaDLL.lua_setfield(L, -2, "unbind");
			LuaDLL.lua_pushstdcallcfunction(L, Tick);
			LuaDLL.lua_setfield(L, -2, "Tick");
			LuaDLL.lua_pushstdcallcfunction(L, SendLuaProtocol);
			LuaDLL.lua_setfield(L, -2, "SendLuaProtocol");
			LuaDLL.lua_pushstdcallcfunction(L, GetProtocols);
			LuaDLL.lua_setfield(L, -2, "GetProtocols");
			LuaDLL.lua_pushstdcallcfunction(L, GetProtocolsIntoTable);
			LuaDLL.lua_setfield(L, -2, "GetProtocolsIntoTable");
			
			LuaDLL.lua_pushvalue(L,-1);
			LuaDLL.lua_setglobal(L, "mtGameSession");
			
			LuaDLL.lua_newtable(L);
			LuaDLL.lua_pushvalue(L,-2);
			LuaDLL.lua_setfield(L, -2, "__index");
			LuaDLL.lua_setglobal(L,"mtpGameSession");
			
			LuaDLL.lua_pop(L, 1);
		}
		
		/// <summary>
		/// With the stack holding T (mtGameSession), M (name, __gc, __towatch) and an empty C, each
		/// pushvalue -4 copies T, M, then C, so createcstable(T, M, C) runs under pcall with no
		/// results kept; C then becomes M's metatable, M is stored as global GameSession and T is
		/// popped.
		/// </summary>
		public static void SetMtLink(IntPtr L) {
			LuaDLL.lua_getglobal(L,"mtGameSession");
			LuaDLL.lua_newtable(L);
			LuaDLL.lua_pushstring(L, "GameSession");
			LuaDLL.lua_setfield(L, -2, "name");
			LuaDLL.lua_pushstdcallcfunction(L, LuaStatic.GameObjectGC);
			LuaDLL.lua_setfield(L, -2, "__gc");
			LuaDLL.lua_pushstdcallcfunction(L, __towatch);
			LuaDLL.lua_setfield(L, -2, "__towatch");
			LuaDLL.lua_newtable(L);
			LuaDLL.lua_getglobal(L, "createcstable");
			LuaDLL.lua_pushvalue(L,-4);
			LuaDLL.lua_pushvalue(L,-4);
			LuaDLL.lua_pushvalue(L,-4);
			LuaDLL.lua_pcall(L, 3, 0, 0);
			LuaDLL.lua_setmetatable(L, -2);
			LuaDLL.lua_setglobal(L,"GameSession");
			LuaDLL.lua_pop(L, 1);
		}
		
		[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
		public static int Tick(IntPtr L) {
			// Unlike the callbacks above, self is resolved by using the raw userdata pointer in
			// slot 1 as the objs key; an unknown key raises a Lua error.
			IntPtr num = LuaDLL.lua_touserdata(L, 1);
			GameSession obj = null;
			System.Object objLua = null;
			float arg1 = 0.0f;
			
			if (objs.TryGetValue(num.ToInt64(), out objLua)) {
				obj = (GameSession)objLua;
			} else {
				LuaStatic.traceback(L,"Lua traceback:");
				LuaDLL.lua_error(L);
				return 1;
			}
			
			// The Lua number arrives as a double and is narrowed to float.
			arg1 = (float)LuaDLL.lua_tonumber(L, 2);
			obj.Tick(arg1);
			
			return 0;
		}
		
		[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
		public static int SendLuaProtocol(IntPtr L) {
			IntPtr num = LuaDLL.lua_touserdata(L, 1);
			GameSession obj = null;
			System.Object objLua = null;
			int arg1;
			LANRAREL.Common.OctetsStream arg2;
			LANRAREL.CommonData arg3;
			
			if (objs.TryGetValue(num.ToInt64(), out objLua)) {
				obj = (GameSession)objLua;
			} else {
				LuaStatic.traceback(L,"Lua traceback:");
				LuaDLL.lua_error(L);
				return 1;
			}
			
			arg1 = 0;
			arg1 = LuaDLL.lua_tointeger(L, 2);
			
			arg2 = null;
			arg2 = (LANRAREL.Common.OctetsStream)Funcs.GetObj(L, 3);
			
			// Wraps the integer protocol type from slot 2 and the stream from slot 3 into one
			// CommonData for SendNetData.
			arg3 = new LANRAREL.CommonData(arg1,arg2);
			obj.SendNetData(arg3);
			return 0;
		}
		
		[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
		public static int GetProtocols(IntPtr L) {
			IntPtr num = LuaDLL.lua_touserdata(L, 1);
			GameSession obj = (objs[num.ToInt64()] as GameSession);
			// A key whose value is not a GameSession gives null, and the call then returns no
			// results.
			if (obj == null) {
				return 0;
			}
			
			List<LANRAREL.CommonData> arg0 = obj.GetProtocols();
			// Entries are stored as flat pairs: for two items of types 5 and 9 the table becomes
			// {5, item1, 9, item2}, so pos advances by two per item and Lua finds each type at an
			// odd index and its data at the next even one.
			LuaDLL.lua_newtable(L);
			int pos = 1;
			foreach (LANRAREL.CommonData each in arg0) {
				LuaDLL.lua_pushinteger(L, each.getProtocolType());
				LuaDLL.lua_rawseti(L, -2, pos);
				pos++;
		
				LuaStatic.addGameObject2Lua(L, each, "userdata");
				LuaDLL.lua_rawseti(L, -2, pos);
				pos++;
			}
			
			// The returned list is emptied once its entries have been copied into the table.
			arg0.Clear();
			
			return 1;
		}
		
		[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
		public static int GetProtocolsIntoTable(IntPtr L) {
			IntPtr num = LuaDLL.lua_touserdata(L, 1);
			GameSession obj = (objs[num.ToInt64()] as GameSession);
			if (obj == null) {
				return 0;
			}
			
			List<LANRAREL.CommonData> arg0 = obj.GetProtocols();
			int pos = 1;
			foreach (LANRAREL.CommonData each in arg0) {
				LuaDLL.lua_pushinteger(L, each.getProtocolType());
				LuaDLL.lua_rawseti(L, 2, pos);
				pos++;
		
				LuaStatic.addGameObject2Lua(L, each, "userdata");
				LuaDLL.lua_rawseti(L, 2, pos);
				pos++;
			}
			
			arg0.Clear();
			
			return 0;
		}
	}
}
