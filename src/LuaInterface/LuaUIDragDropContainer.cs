/*
 * Exposes UIDragDropContainer's reparentTarget Transform to Lua through a getter and setter,
 * alongside get_isnil, unbind and a __towatch dump. Every callback takes the component from slot 1
 * and raises a Lua error if it cannot. Register builds the method table mtUIDragDropContainer and
 * the proxy mtpUIDragDropContainer, whose __index is that table. SetMtLink then links the method
 * table to mtpMonoBehaviour and creates the global UIDragDropContainer class table through
 * createcstable.
 */
using System;
using UnityEngine;


namespace LuaInterface
{
	 public class LuaUIDragDropContainer
	{
		/// <summary>
		/// Shared with LuaStatic.objs as the same instance; keys are userdata addresses.
		/// </summary>
		public static readonly System.Collections.Generic.Dictionary<long, object> objs = LuaInterface.LuaStatic.objs;

		#region methods

		#endregion

		#region properties

		[MonoPInvokeCallback(typeof(LuaCSFunction))]
		static public int get_reparentTarget(IntPtr L)
		{
			
			
			UIDragDropContainer obj = LuaInterface.Funcs.GetObj(L,1) as UIDragDropContainer;
			if (null == obj)
			{
				LuaInterface.LuaStatic.traceback(L,"nullobj call");
				LuaDLL.lua_error(L);
				return 1;
			}
		

			// null is still pushed, with an empty type name, so exactly one value returns to Lua.
			if (null == obj.reparentTarget)
			{
				LuaInterface.LuaStatic.addGameObject2Lua(L, null,string.Empty);
			}
			else
			{
				// The value is wrapped under the Transform binding name.
				LuaInterface.LuaStatic.addGameObject2Lua(L, obj.reparentTarget,"Transform");
			}

			return 1;
		}

		[MonoPInvokeCallback(typeof(LuaCSFunction))]
		static public int set_reparentTarget(IntPtr L)
		{

			UIDragDropContainer obj = LuaInterface.Funcs.GetObj(L,1) as UIDragDropContainer;
			if (null == obj)
			{
				LuaInterface.LuaStatic.traceback(L,"nullobj call");
				LuaDLL.lua_error(L);
				return 1;
			}
		
		
			// nil or no second argument clears reparentTarget. Other values are cast to Transform
			// directly, and a value of the wrong type throws InvalidCastException.
			if( !LuaDLL.lua_isnoneornil(L,2) )
			{			
				obj.reparentTarget = (UnityEngine.Transform)LuaInterface.Funcs.GetObj(L, 2);
			}
			else
			{
				obj.reparentTarget = null;
            }

			return 0;
		}

		#endregion

		#region extends

		#endregion

		#region luametatable

		[MonoPInvokeCallback(typeof(LuaCSFunction))]
		static public int __towatch(System.IntPtr L)
		{
			UIDragDropContainer obj=LuaInterface.Funcs.GetObj(L,1) as UIDragDropContainer;
			if(null==obj)
			{
				LuaInterface.LuaStatic.traceback(L,"nullobj call");
				LuaDLL.lua_error(L);
				return 1;
			}
			// A fresh dictionary is made per call, so no dump state carries over.
			System.Collections.Generic.Dictionary<object,bool> dict=new System.Collections.Generic.Dictionary<object,bool>();
			LuaDLL.lua_newtable(L);
			LuaInterface.LuaDump.DumpValue(L, obj,"UIDragDropContainer",0,dict);
			return 1;
			
		}

		/// <summary>
		/// judge whether obj null
		/// </summary>
		[MonoPInvokeCallback(typeof(LuaCSFunction))]
		static public int get_isnil(System.IntPtr L)
		{
			System.IntPtr f = LuaDLL.lua_touserdata(L, 1);
			UIDragDropContainer obj = null;
			object o;
			// An unknown address pushes true. A known address pushes whether the stored reference
			// is null, and the cast throws if it holds another type.
			if (objs.TryGetValue(f.ToInt64(), out o))
			{
				obj = (UIDragDropContainer)o;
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
			
			LuaDLL.lua_pushstdcallcfunction(L, get_reparentTarget);
			LuaDLL.lua_setfield(L, -2, "get_reparentTarget");
			LuaDLL.lua_pushstdcallcfunction(L, set_reparentTarget);
			LuaDLL.lua_setfield(L, -2, "set_reparentTarget");
			LuaDLL.lua_pushstdcallcfunction(L, get_isnil);
			LuaDLL.lua_setfield(L, -2, "get_isnil");
			LuaDLL.lua_pushstdcallcfunction(L, LuaInterface.LuaStatic.removeGameObjectFrameCache);
			LuaDLL.lua_setfield(L, -2, "unbind");
			// A copy of T goes to the global. The proxy P gets __index set to T and becomes
			// mtpUIDragDropContainer, and the last pop removes T.
			LuaDLL.lua_pushvalue(L, -1);
			LuaDLL.lua_setglobal(L, "mtUIDragDropContainer");
			LuaDLL.lua_newtable(L);
			LuaDLL.lua_pushvalue(L, -2);
			LuaDLL.lua_setfield(L, -2, "__index");
			LuaDLL.lua_setglobal(L, "mtpUIDragDropContainer");
			LuaDLL.lua_pop(L, 1);
		}
		
		static public void SetMtLink(System.IntPtr L)
		{
		   	// T's metatable becomes whatever the global mtpMonoBehaviour holds, so the link only
		   	// works if that global was set before this runs.
		   	LuaDLL.lua_getglobal(L, "mtUIDragDropContainer");
			LuaDLL.lua_getglobal(L, "mtpMonoBehaviour");
			LuaDLL.lua_setmetatable(L, -2);
			
			LuaDLL.lua_newtable(L);
			LuaDLL.lua_pushstring(L, "UIDragDropContainer");
			LuaDLL.lua_setfield(L, -2, "name");
			LuaDLL.lua_pushstdcallcfunction(L, LuaInterface.LuaStatic.GameObjectGC);
			LuaDLL.lua_setfield(L, -2, "__gc");
			LuaDLL.lua_pushstdcallcfunction(L,__towatch);
			LuaDLL.lua_setfield(L, -2, "__towatch");
			LuaDLL.lua_newtable(L);
			
			LuaDLL.lua_getglobal(L,"createcstable");
			// The three pushvalue(-4) copies make the call createcstable(T, N, C); pcall keeps no
			// results.
			LuaDLL.lua_pushvalue(L,-4);LuaDLL.lua_pushvalue(L,-4);LuaDLL.lua_pushvalue(L,-4);
			LuaDLL.lua_pcall(L, 3, 0, 0);
			// C becomes N's metatable and N becomes the global UIDragDropContainer; then T is
			// popped.
			LuaDLL.lua_setmetatable(L, -2);
			LuaDLL.lua_setglobal(L, "UIDragDropContainer");
			LuaDLL.lua_pop(L, 1);
		}
	}
}
