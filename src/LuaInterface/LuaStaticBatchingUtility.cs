/*
 * Binds Unity's StaticBatchingUtility.Combine overloads for Lua. Combine takes one root
 * GameObject, and CombineEx takes an array-style table of GameObjects plus a root; both turn nil
 * into null and return no values to Lua. Register publishes the functions in the global
 * mtStaticBatchingUtility and adds an empty proxy global mtpStaticBatchingUtility whose __index
 * falls back to it. SetMtLink reads mtStaticBatchingUtility back, so it must run after Register on
 * the same state, and it builds the global StaticBatchingUtility.
 */
using System;
using System.Collections.Generic;
namespace LuaInterface
{
	public class LuaStaticBatchingUtility
	{
		public LuaStaticBatchingUtility() {}
		/// <summary>
		/// Holds the same dictionary reference as LuaStatic.objs, not a copy.
		/// </summary>
		public static readonly Dictionary<long,object> objs=LuaStatic.objs;
		[MonoPInvokeCallback(typeof(LuaCSFunction))]
		public static int Combine(IntPtr L)
		{
			UnityEngine.GameObject arg0=null;
			if(LuaDLL.lua_isnoneornil(L, 1)){
				arg0=null;
			}else{
				// A non-nil argument that is not a GameObject makes this cast throw
				// InvalidCastException.
				arg0=(UnityEngine.GameObject)Funcs.GetObj(L, 1);
			}
			UnityEngine.StaticBatchingUtility.Combine(arg0);
			return 0;
		}
		[MonoPInvokeCallback(typeof(LuaCSFunction))]
		public static int CombineEx(IntPtr L)
		{
			UnityEngine.GameObject[] arg0=null;
			{
				List<UnityEngine.GameObject> dummyarg0=new List<UnityEngine.GameObject>();
				// For a table {go1, go2} the length is 2, so keys 1 and 2 are fetched and the
				// array gets two entries; nil slots inside that range become null entries, keeping
				// the array length equal to this count.
				int numElements=LuaDLL.lua_objlen (L, 1);
				for (int i = 0; i < numElements; i++) {
					UnityEngine.GameObject temparg0=null;
					{
					// Each element is popped after use, so the table stays at index 1 and -1
					// always names the element just fetched.
					LuaDLL.lua_pushinteger (L, i + 1);LuaDLL.lua_gettable(L, 1);
					if (LuaDLL.lua_isnoneornil(L, -1)){
						temparg0=null;
					}else{
						temparg0=(UnityEngine.GameObject)Funcs.GetObj(L, -1);
						
					}LuaDLL.lua_pop(L, 1);
					}
					dummyarg0.Add(temparg0);
				}
				arg0=dummyarg0.ToArray();
			}
			UnityEngine.GameObject arg1=null;
			// The second argument is the root passed to Unity; nil or a missing argument becomes
			// null.
			if(LuaDLL.lua_isnoneornil(L, 2)){
				arg1=null;
			}else{
				arg1=(UnityEngine.GameObject)Funcs.GetObj(L, 2);
			}
			UnityEngine.StaticBatchingUtility.Combine(arg0,arg1);
			return 0;
		}
		[MonoPInvokeCallback(typeof(LuaCSFunction))]
		public static int __towatch(IntPtr L)
		{
			UnityEngine.StaticBatchingUtility metamodel=Funcs.GetObj(L, 1) as UnityEngine.StaticBatchingUtility;
			if(metamodel==null){
				LuaStatic.traceback(L,"nullobj call");
				LuaDLL.lua_error(L);
				return 1;
			}
			Dictionary<object,bool> look=new Dictionary<object,bool>();
			LuaDLL.lua_newtable(L);
			LuaDump.DumpValue(L,metamodel,"StaticBatchingUtility",0,look);
			return 1;
		}
		
		public static void Register(IntPtr L)
		{
			LuaDLL.lua_newtable(L);
			LuaDLL.lua_pushstdcallcfunction(L,Combine);LuaDLL.lua_setfield(L, -2, "Combine");
			LuaDLL.lua_pushstdcallcfunction(L,CombineEx);LuaDLL.lua_setfield(L, -2, "CombineEx");
			LuaDLL.lua_pushstdcallcfunction(L,LuaStatic.removeGameObjectFrameCache);LuaDLL.lua_setfield(L, -2, "unbind");
			// lua_setglobal consumes only the copy, so the method table is still on top for the
			// proxy step and the final pop.
			LuaDLL.lua_pushvalue(L, -1);LuaDLL.lua_setglobal(L, "mtStaticBatchingUtility");
			LuaDLL.lua_newtable(L);
			LuaDLL.lua_pushvalue(L, -2);LuaDLL.lua_setfield(L, -2, "__index");
			LuaDLL.lua_setglobal(L, "mtpStaticBatchingUtility");
			LuaDLL.lua_pop(L, 1);
		}
		
		public static void SetMtLink(IntPtr L)
		{
			LuaDLL.lua_getglobal(L, "mtStaticBatchingUtility");
			LuaDLL.lua_newtable(L);
			LuaDLL.lua_pushstring(L, "StaticBatchingUtility");LuaDLL.lua_setfield(L, -2, "name");
			LuaDLL.lua_pushstdcallcfunction(L, LuaStatic.GameObjectGC);LuaDLL.lua_setfield(L, -2, "__gc");
			LuaDLL.lua_pushstdcallcfunction(L, __towatch);LuaDLL.lua_setfield(L, -2, "__towatch");
			LuaDLL.lua_newtable(L);
			LuaDLL.lua_getglobal(L, "createcstable");LuaDLL.lua_pushvalue(L, -4);LuaDLL.lua_pushvalue(L, -4);LuaDLL.lua_pushvalue(L, -4);LuaDLL.lua_pcall(L, 3, 0, 0);
			// Pops the third table given to createcstable and makes it the metatable of the table
			// holding name, __gc and __towatch, which then becomes global StaticBatchingUtility.
			LuaDLL.lua_setmetatable(L, -2);
			LuaDLL.lua_setglobal(L, "StaticBatchingUtility");
			LuaDLL.lua_pop(L, 1);
		}
	}
}
