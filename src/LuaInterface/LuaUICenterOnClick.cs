/*
 * Gives Lua a handle type for UICenterOnClick that binds none of its members. Register builds a
 * method table holding get_isnil and unbind, stores it as mtUICenterOnClick, and makes it the
 * __index of mtpUICenterOnClick. SetMtLink runs afterwards: it makes mtpMonoBehaviour that table's
 * metatable and publishes the UICenterOnClick class table through createcstable.
 */
using UnityEngine;


namespace LuaInterface
{
	 public class LuaUICenterOnClick
	{
		/// <summary>
		/// This is the LuaStatic.objs instance itself; get_isnil keys it by userdata address.
		/// </summary>
		public static readonly System.Collections.Generic.Dictionary<long, object> objs = LuaInterface.LuaStatic.objs;

		#region methods

		#endregion

		#region properties

		#endregion

		#region extends

		#endregion

		#region luametatable

		[MonoPInvokeCallback(typeof(LuaCSFunction))]
		static public int __towatch(System.IntPtr L)
		{
			UICenterOnClick obj=LuaInterface.Funcs.GetObj(L,1) as UICenterOnClick;
			if(null==obj)
			{
				LuaInterface.LuaStatic.traceback(L,"nullobj call");
				LuaDLL.lua_error(L);
				return 1;
			}
			// A new dictionary is made per call, so each dump starts with nothing recorded.
			System.Collections.Generic.Dictionary<object,bool> dict=new System.Collections.Generic.Dictionary<object,bool>();
			LuaDLL.lua_newtable(L);
			LuaInterface.LuaDump.DumpValue(L, obj,"UICenterOnClick",0,dict);
			return 1;
			
		}

		/// <summary>
		/// judge whether obj null
		/// </summary>
		[MonoPInvokeCallback(typeof(LuaCSFunction))]
		static public int get_isnil(System.IntPtr L)
		{
			System.IntPtr f = LuaDLL.lua_touserdata(L, 1);
			UICenterOnClick obj = null;
			object o;
			// If the address is found, this pushes whether the stored object is null; the cast
			// throws for another type. If it is not found, it pushes true.
			if (objs.TryGetValue(f.ToInt64(), out o))
			{
				obj = (UICenterOnClick)o;
				LuaDLL.lua_pushboolean(L, null == obj);
			}
			else
			{
				LuaDLL.lua_pushboolean(L, true);
			}
			return 1;
		}

		#endregion

		static public void Register(System.IntPtr L)
		{
			
			LuaDLL.lua_newtable(L);
			
			LuaDLL.lua_pushstdcallcfunction(L, get_isnil);
			LuaDLL.lua_setfield(L, -2, "get_isnil");
			LuaDLL.lua_pushstdcallcfunction(L, LuaInterface.LuaStatic.removeGameObjectFrameCache);
			LuaDLL.lua_setfield(L, -2, "unbind");
			// Saves the method table globally through a copy, then wraps it as the __index of a
			// new proxy table; the final pop restores the stack.
			LuaDLL.lua_pushvalue(L, -1);
			LuaDLL.lua_setglobal(L, "mtUICenterOnClick");
			LuaDLL.lua_newtable(L);
			LuaDLL.lua_pushvalue(L, -2);
			LuaDLL.lua_setfield(L, -2, "__index");
			LuaDLL.lua_setglobal(L, "mtpUICenterOnClick");
			LuaDLL.lua_pop(L, 1);
		}
		
		static public void SetMtLink(System.IntPtr L)
		{
		   	LuaDLL.lua_getglobal(L, "mtUICenterOnClick");
			LuaDLL.lua_getglobal(L, "mtpMonoBehaviour");
			LuaDLL.lua_setmetatable(L, -2);
			
			LuaDLL.lua_newtable(L);
			LuaDLL.lua_pushstring(L, "UICenterOnClick");
			LuaDLL.lua_setfield(L, -2, "name");
			LuaDLL.lua_pushstdcallcfunction(L, LuaInterface.LuaStatic.GameObjectGC);
			LuaDLL.lua_setfield(L, -2, "__gc");
			LuaDLL.lua_pushstdcallcfunction(L,__towatch);
			LuaDLL.lua_setfield(L, -2, "__towatch");
			LuaDLL.lua_newtable(L);
			
			LuaDLL.lua_getglobal(L,"createcstable");
			// The three pushvalue(-4) calls copy T, N and C in that order, so createcstable(T, N,
			// C) runs and its results are discarded.
			LuaDLL.lua_pushvalue(L,-4);LuaDLL.lua_pushvalue(L,-4);LuaDLL.lua_pushvalue(L,-4);
			LuaDLL.lua_pcall(L, 3, 0, 0);
			LuaDLL.lua_setmetatable(L, -2);
			LuaDLL.lua_setglobal(L, "UICenterOnClick");
			LuaDLL.lua_pop(L, 1);
		}
	}
}
