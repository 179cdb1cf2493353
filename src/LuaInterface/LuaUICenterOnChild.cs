/*
 * Exposes UICenterOnChild to Lua. Each static function is a Lua C callback that takes the
 * component from stack slot 1 and raises a Lua error if it is missing. It then reads or writes one
 * member, or calls one method. Register puts these callbacks in a method table, saves it as the
 * global mtUICenterOnChild, and makes it the __index of mtpUICenterOnChild. SetMtLink reads
 * globals that Register created, so it runs afterwards. It links the method table to
 * mtpMonoBehaviour and publishes the global UICenterOnChild class table.
 */
using System;
using UnityEngine;


namespace LuaInterface
{
	 public class LuaUICenterOnChild
	{
		/// <summary>
		/// This is the same dictionary instance as LuaStatic.objs, keyed by the address of a Lua
		/// userdata block; get_isnil looks objects up here.
		/// </summary>
		public static readonly System.Collections.Generic.Dictionary<long, object> objs = LuaInterface.LuaStatic.objs;

		#region methods

		#endregion

		#region properties

		[MonoPInvokeCallback(typeof(LuaCSFunction))]
		static public int get_centeredObject(IntPtr L)
		{
			
			
			// Slot 1 holds the first Lua argument, the object the call is made on. The as cast
			// yields null both when nothing is found and when the object has another type.
			UICenterOnChild obj = LuaInterface.Funcs.GetObj(L,1) as UICenterOnChild;
			if (null == obj)
			{
				// lua_error raises the value on top of the Lua stack as a Lua error. The same
				// guard opens every callback below.
				LuaInterface.LuaStatic.traceback(L,"nullobj call");
				LuaDLL.lua_error(L);
				return 1;
			}
		

			// A null field is still pushed through addGameObject2Lua, with an empty type name, so
			// Lua always gets exactly one value, matching the return 1.
			if (null == obj.centeredObject)
			{
				LuaInterface.LuaStatic.addGameObject2Lua(L, null,string.Empty);
			}
			else
			{
				// The string names the binding type the pushed value is wrapped as.
				LuaInterface.LuaStatic.addGameObject2Lua(L, obj.centeredObject,"GameObject");
			}

			return 1;
		}

		[MonoPInvokeCallback(typeof(LuaCSFunction))]
		static public int get_springStrength(IntPtr L)
		{
			
			
			UICenterOnChild obj = LuaInterface.Funcs.GetObj(L,1) as UICenterOnChild;
			if (null == obj)
			{
				LuaInterface.LuaStatic.traceback(L,"nullobj call");
				LuaDLL.lua_error(L);
				return 1;
			}

			// The float is widened to a Lua number, so 0.25f arrives in Lua as 0.25.
			LuaDLL.lua_pushnumber(L, obj.springStrength);
			return 1;
		}

		[MonoPInvokeCallback(typeof(LuaCSFunction))]
		static public int set_springStrength(IntPtr L)
		{

			UICenterOnChild obj = LuaInterface.Funcs.GetObj(L,1) as UICenterOnChild;
			if (null == obj)
			{
				LuaInterface.LuaStatic.traceback(L,"nullobj call");
				LuaDLL.lua_error(L);
				return 1;
			}
		

			// lua_tonumber gives 0 for a value that is neither a number nor a numeric string, so
			// passing "x" stores 0. The double is narrowed to float. Returning 0 means the setter
			// yields no values.
			obj.springStrength = (float)LuaDLL.lua_tonumber(L, 2);
			return 0;
		}

		[MonoPInvokeCallback(typeof(LuaCSFunction))]
		static public int get_nextPageThreshold(IntPtr L)
		{
			
			
			UICenterOnChild obj = LuaInterface.Funcs.GetObj(L,1) as UICenterOnChild;
			if (null == obj)
			{
				LuaInterface.LuaStatic.traceback(L,"nullobj call");
				LuaDLL.lua_error(L);
				return 1;
			}

			LuaDLL.lua_pushnumber(L, obj.nextPageThreshold);
			return 1;
		}

		[MonoPInvokeCallback(typeof(LuaCSFunction))]
		static public int set_nextPageThreshold(IntPtr L)
		{

			UICenterOnChild obj = LuaInterface.Funcs.GetObj(L,1) as UICenterOnChild;
			if (null == obj)
			{
				LuaInterface.LuaStatic.traceback(L,"nullobj call");
				LuaDLL.lua_error(L);
				return 1;
			}
		

			// Same conversion as set_springStrength: "0.5" becomes 0.5f and a non-numeric value
			// becomes 0.
			obj.nextPageThreshold = (float)LuaDLL.lua_tonumber(L, 2);
			return 0;
		}

		[MonoPInvokeCallback(typeof(LuaCSFunction))]
		static public int get_enableAutoRecenter(IntPtr L)
		{
			
			
			UICenterOnChild obj = LuaInterface.Funcs.GetObj(L,1) as UICenterOnChild;
			if (null == obj)
			{
				LuaInterface.LuaStatic.traceback(L,"nullobj call");
				LuaDLL.lua_error(L);
				return 1;
			}

			LuaDLL.lua_pushboolean(L, obj.enableAutoRecenter);
			return 1;
		}

		[MonoPInvokeCallback(typeof(LuaCSFunction))]
		static public int set_enableAutoRecenter(IntPtr L)
		{

			UICenterOnChild obj = LuaInterface.Funcs.GetObj(L,1) as UICenterOnChild;
			if (null == obj)
			{
				LuaInterface.LuaStatic.traceback(L,"nullobj call");
				LuaDLL.lua_error(L);
				return 1;
			}
		

			// lua_toboolean follows Lua truth, where only nil and false are false, so passing 0
			// from Lua turns auto recenter on.
			obj.enableAutoRecenter = LuaDLL.lua_toboolean(L, 2);
			return 0;
		}

		#endregion

		#region extends

		[MonoPInvokeCallback(typeof(LuaCSFunction))]
		static public int Recenter(IntPtr L)
		{
			UICenterOnChild obj=LuaInterface.Funcs.GetObj(L,1) as UICenterOnChild;
			if (null == obj)
			{
				LuaInterface.LuaStatic.traceback(L,"nullobj call");
				LuaDLL.lua_error(L);
				return 1;
			}
			
			// Arguments after slot 1 are ignored, and nothing is returned to Lua.
			obj.Recenter(); 

			return 0; 
		}

		[MonoPInvokeCallback(typeof(LuaCSFunction))]
		static public int SendCenterChildMessage(IntPtr L)
		{
			UICenterOnChild obj=LuaInterface.Funcs.GetObj(L,1) as UICenterOnChild;
			if (null == obj)
			{
				LuaInterface.LuaStatic.traceback(L,"nullobj call");
				LuaDLL.lua_error(L);
				return 1;
			}
			
			obj.SendCenterChildMessage(); 

			return 0; 
		}

		[MonoPInvokeCallback(typeof(LuaCSFunction))]
		static public int CenterOn(IntPtr L)
		{
			UICenterOnChild obj=LuaInterface.Funcs.GetObj(L,1) as UICenterOnChild;
			if (null == obj)
			{
				LuaInterface.LuaStatic.traceback(L,"nullobj call");
				LuaDLL.lua_error(L);
				return 1;
			}
			
			Transform target;
			// A missing or nil second argument calls CenterOn(null). Any other value is cast
			// directly, so a non-Transform object makes the cast throw InvalidCastException.
			if( !LuaDLL.lua_isnoneornil(L,2) )
				target = (Transform)LuaInterface.Funcs.GetObj(L, 2);
			else
				target = null;

			obj.CenterOn(target); 

			return 0; 
		}
		#endregion

		#region luametatable

		[MonoPInvokeCallback(typeof(LuaCSFunction))]
		static public int __towatch(System.IntPtr L)
		{
			UICenterOnChild obj=LuaInterface.Funcs.GetObj(L,1) as UICenterOnChild;
			if(null==obj)
			{
				LuaInterface.LuaStatic.traceback(L,"nullobj call");
				LuaDLL.lua_error(L);
				return 1;
			}
			// A fresh dictionary is made on each call, so nothing recorded by one dump carries
			// into the next.
			System.Collections.Generic.Dictionary<object,bool> dict=new System.Collections.Generic.Dictionary<object,bool>();
			// The new table sits on the stack before DumpValue runs; return 1 hands Lua the top
			// stack value.
			LuaDLL.lua_newtable(L);
			LuaInterface.LuaDump.DumpValue(L, obj,"UICenterOnChild",0,dict);
			return 1;
			
		}

		/// <summary>
		/// judge whether obj null
		/// </summary>
		[MonoPInvokeCallback(typeof(LuaCSFunction))]
		static public int get_isnil(System.IntPtr L)
		{
			// Reads slot 1 as raw userdata; its address, widened to long, is the key into the
			// shared objs dictionary.
			System.IntPtr f = LuaDLL.lua_touserdata(L, 1);
			UICenterOnChild obj = null;
			object o;
			if (objs.TryGetValue(f.ToInt64(), out o))
			{
				// The direct cast throws if the stored object has another type; a stored null
				// reports true.
				obj = (UICenterOnChild)o;
				LuaDLL.lua_pushboolean(L, null == obj);
			}
			else
			{
				// An address with no entry also counts as nil.
				LuaDLL.lua_pushboolean(L, true);
			}
			return 1;
		}

		#endregion

		static public void Register(System.IntPtr L)
		{
			
			// Builds method table T. Each pushstdcallcfunction/setfield pair stores one callback
			// under its Lua name and pops it, so T is back at -2 after the next push.
			LuaDLL.lua_newtable(L);
			
			LuaDLL.lua_pushstdcallcfunction(L, get_centeredObject);
			LuaDLL.lua_setfield(L, -2, "get_centeredObject");
			LuaDLL.lua_pushstdcallcfunction(L, get_springStrength);
			LuaDLL.lua_setfield(L, -2, "get_springStrength");
			LuaDLL.lua_pushstdcallcfunction(L, set_springStrength);
			LuaDLL.lua_setfield(L, -2, "set_springStrength");
			LuaDLL.lua_pushstdcallcfunction(L, get_nextPageThreshold);
			LuaDLL.lua_setfield(L, -2, "get_nextPageThreshold");
			LuaDLL.lua_pushstdcallcfunction(L, set_nextPageThreshold);
			LuaDLL.lua_setfield(L, -2, "set_nextPageThreshold");
			LuaDLL.lua_pushstdcallcfunction(L, get_enableAutoRecenter);
			LuaDLL.lua_setfield(L, -2, "get_enableAutoRecenter");
			LuaDLL.lua_pushstdcallcfunction(L, set_enableAutoRecenter);
			LuaDLL.lua_setfield(L, -2, "set_enableAutoRecenter");
		    LuaDLL.lua_pushstdcallcfunction(L, Recenter);
            LuaDLL.lua_setfield(L, -2, "Recenter");            
		    LuaDLL.lua_pushstdcallcfunction(L, SendCenterChildMessage);
            LuaDLL.lua_setfield(L, -2, "SendCenterChildMessage");            
		    LuaDLL.lua_pushstdcallcfunction(L, CenterOn);
            LuaDLL.lua_setfield(L, -2, "CenterOn");            
			LuaDLL.lua_pushstdcallcfunction(L, get_isnil);
			LuaDLL.lua_setfield(L, -2, "get_isnil");
			// unbind maps to the shared removeGameObjectFrameCache callback, not to a function of
			// this class.
			LuaDLL.lua_pushstdcallcfunction(L, LuaInterface.LuaStatic.removeGameObjectFrameCache);
			LuaDLL.lua_setfield(L, -2, "unbind");
			// Duplicates T so that setglobal consumes the copy and T stays on the stack.
			LuaDLL.lua_pushvalue(L, -1);
			LuaDLL.lua_setglobal(L, "mtUICenterOnChild");
			// Creates proxy table P with __index set to T and stores P as mtpUICenterOnChild. The
			// final pop removes T, leaving the stack as it was on entry.
			LuaDLL.lua_newtable(L);
			LuaDLL.lua_pushvalue(L, -2);
			LuaDLL.lua_setfield(L, -2, "__index");
			LuaDLL.lua_setglobal(L, "mtpUICenterOnChild");
			LuaDLL.lua_pop(L, 1);
		}
		
		static public void SetMtLink(System.IntPtr L)
		{
		   	// T is pushed, then mtpMonoBehaviour becomes T's metatable and is popped, so keys
		   	// missing from T go to that table's __index.
		   	LuaDLL.lua_getglobal(L, "mtUICenterOnChild");
			LuaDLL.lua_getglobal(L, "mtpMonoBehaviour");
			LuaDLL.lua_setmetatable(L, -2);
			
			// Class table N gets the type name, the shared GameObjectGC as __gc, and __towatch;
			// the stack is now T, N.
			LuaDLL.lua_newtable(L);
			LuaDLL.lua_pushstring(L, "UICenterOnChild");
			LuaDLL.lua_setfield(L, -2, "name");
			LuaDLL.lua_pushstdcallcfunction(L, LuaInterface.LuaStatic.GameObjectGC);
			LuaDLL.lua_setfield(L, -2, "__gc");
			LuaDLL.lua_pushstdcallcfunction(L,__towatch);
			LuaDLL.lua_setfield(L, -2, "__towatch");
			// After createcstable is fetched, the stack is T, N, C, createcstable. Each
			// pushvalue(-4) reaches one slot further down after the previous push, copying T, then
			// N, then C. The call is therefore createcstable(T, N, C), with no results kept.
			LuaDLL.lua_newtable(L);
			
			LuaDLL.lua_getglobal(L,"createcstable");
			LuaDLL.lua_pushvalue(L,-4);LuaDLL.lua_pushvalue(L,-4);LuaDLL.lua_pushvalue(L,-4);
			LuaDLL.lua_pcall(L, 3, 0, 0);
			// C becomes N's metatable and is popped. N is then published as the global
			// UICenterOnChild, and the last pop drops T, balancing the stack.
			LuaDLL.lua_setmetatable(L, -2);
			LuaDLL.lua_setglobal(L, "UICenterOnChild");
			LuaDLL.lua_pop(L, 1);
		}
	}
}
