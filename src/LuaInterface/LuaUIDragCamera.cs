/*
 * Binds UIDragCamera's draggableCamera field to Lua as a getter and setter pair, plus get_isnil,
 * unbind and a __towatch dump. Each callback takes the component from stack slot 1 and raises a
 * Lua error when it is absent. Register stores the callbacks in mtUIDragCamera and makes that
 * table the __index of mtpUIDragCamera. SetMtLink is called after Register: it links the table to
 * mtpMonoBehaviour and publishes the global UIDragCamera.
 */
using System;
using UnityEngine;


namespace LuaInterface
{
	 public class LuaUIDragCamera
	{
		/// <summary>
		/// This is the same dictionary instance as LuaStatic.objs, keyed by userdata address.
		/// </summary>
		public static readonly System.Collections.Generic.Dictionary<long, object> objs = LuaInterface.LuaStatic.objs;

		#region methods

		#endregion

		#region properties

		[MonoPInvokeCallback(typeof(LuaCSFunction))]
		static public int get_draggableCamera(IntPtr L)
		{
			
			
			UIDragCamera obj = LuaInterface.Funcs.GetObj(L,1) as UIDragCamera;
			if (null == obj)
			{
				LuaInterface.LuaStatic.traceback(L,"nullobj call");
				LuaDLL.lua_error(L);
				return 1;
			}
		

			// A null field is still pushed, with an empty type name, so the getter always returns
			// one value.
			if (null == obj.draggableCamera)
			{
				LuaInterface.LuaStatic.addGameObject2Lua(L, null,string.Empty);
			}
			else
			{
				// The value is pushed under the UIDraggableCamera binding name.
				LuaInterface.LuaStatic.addGameObject2Lua(L, obj.draggableCamera,"UIDraggableCamera");
			}

			return 1;
		}

		[MonoPInvokeCallback(typeof(LuaCSFunction))]
		static public int set_draggableCamera(IntPtr L)
		{

			UIDragCamera obj = LuaInterface.Funcs.GetObj(L,1) as UIDragCamera;
			if (null == obj)
			{
				LuaInterface.LuaStatic.traceback(L,"nullobj call");
				LuaDLL.lua_error(L);
				return 1;
			}
		
		
			// nil or a missing argument clears the field. Any other value is cast directly, so
			// passing something that is not a UIDraggableCamera throws InvalidCastException.
			if( !LuaDLL.lua_isnoneornil(L,2) )
			{			
				obj.draggableCamera = (UIDraggableCamera)LuaInterface.Funcs.GetObj(L, 2);
			}
			else
			{
				obj.draggableCamera = null;
            }

			// The setter returns no values to Lua.
			return 0;
		}

		#endregion

		#region extends

		#endregion

		#region luametatable

		[MonoPInvokeCallback(typeof(LuaCSFunction))]
		static public int __towatch(System.IntPtr L)
		{
			UIDragCamera obj=LuaInterface.Funcs.GetObj(L,1) as UIDragCamera;
			if(null==obj)
			{
				LuaInterface.LuaStatic.traceback(L,"nullobj call");
				LuaDLL.lua_error(L);
				return 1;
			}
			// A fresh dictionary is made for each dump, so no state carries between calls.
			System.Collections.Generic.Dictionary<object,bool> dict=new System.Collections.Generic.Dictionary<object,bool>();
			LuaDLL.lua_newtable(L);
			LuaInterface.LuaDump.DumpValue(L, obj,"UIDragCamera",0,dict);
			return 1;
			
		}

		/// <summary>
		/// judge whether obj null
		/// </summary>
		[MonoPInvokeCallback(typeof(LuaCSFunction))]
		static public int get_isnil(System.IntPtr L)
		{
			System.IntPtr f = LuaDLL.lua_touserdata(L, 1);
			UIDragCamera obj = null;
			object o;
			// An address with no entry counts as nil, the same as a stored null.
			if (objs.TryGetValue(f.ToInt64(), out o))
			{
				obj = (UIDragCamera)o;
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
			
			LuaDLL.lua_pushstdcallcfunction(L, get_draggableCamera);
			LuaDLL.lua_setfield(L, -2, "get_draggableCamera");
			LuaDLL.lua_pushstdcallcfunction(L, set_draggableCamera);
			LuaDLL.lua_setfield(L, -2, "set_draggableCamera");
			LuaDLL.lua_pushstdcallcfunction(L, get_isnil);
			LuaDLL.lua_setfield(L, -2, "get_isnil");
			LuaDLL.lua_pushstdcallcfunction(L, LuaInterface.LuaStatic.removeGameObjectFrameCache);
			LuaDLL.lua_setfield(L, -2, "unbind");
			// Stores the method table globally through a copy, then makes it the __index of a new
			// proxy table. The final pop leaves the stack as it was on entry.
			LuaDLL.lua_pushvalue(L, -1);
			LuaDLL.lua_setglobal(L, "mtUIDragCamera");
			LuaDLL.lua_newtable(L);
			LuaDLL.lua_pushvalue(L, -2);
			LuaDLL.lua_setfield(L, -2, "__index");
			LuaDLL.lua_setglobal(L, "mtpUIDragCamera");
			LuaDLL.lua_pop(L, 1);
		}
		
		static public void SetMtLink(System.IntPtr L)
		{
		   	LuaDLL.lua_getglobal(L, "mtUIDragCamera");
			LuaDLL.lua_getglobal(L, "mtpMonoBehaviour");
			LuaDLL.lua_setmetatable(L, -2);
			
			LuaDLL.lua_newtable(L);
			LuaDLL.lua_pushstring(L, "UIDragCamera");
			LuaDLL.lua_setfield(L, -2, "name");
			LuaDLL.lua_pushstdcallcfunction(L, LuaInterface.LuaStatic.GameObjectGC);
			LuaDLL.lua_setfield(L, -2, "__gc");
			LuaDLL.lua_pushstdcallcfunction(L,__towatch);
			LuaDLL.lua_setfield(L, -2, "__towatch");
			LuaDLL.lua_newtable(L);
			
			LuaDLL.lua_getglobal(L,"createcstable");
			// Each pushvalue(-4) reaches one slot further after the previous push, copying T, N
			// and C. createcstable(T, N, C) is then called, keeping no results.
			LuaDLL.lua_pushvalue(L,-4);LuaDLL.lua_pushvalue(L,-4);LuaDLL.lua_pushvalue(L,-4);
			LuaDLL.lua_pcall(L, 3, 0, 0);
			// C becomes N's metatable; N is published as UIDragCamera and T is popped.
			LuaDLL.lua_setmetatable(L, -2);
			LuaDLL.lua_setglobal(L, "UIDragCamera");
			LuaDLL.lua_pop(L, 1);
		}
	}
}
