/*
 * Binds r_mover to Lua. Each getter, setter and method fetches the object from userdata argument 1
 * through Funcs.GetObj, raises a Lua error with a traceback when that gives no r_mover, and reads
 * its arguments through LuaStatic. Register builds the method table mt, published as the global
 * mtr_mover, plus a global mtpr_mover whose __index is mt. SetMtLink must run after Register and
 * after mtpMonoBehaviour exists: it makes mt inherit from that table and publishes the class table
 * r_mover, with metamethods from createcstable. objs is the dictionary instance shared with
 * LuaStatic.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using AOT;


namespace LuaInterface
{
	public class Luar_mover
	{
		/// <summary>
		/// The same instance as LuaStatic.objs, so mappings added by addGameObject2Lua are visible
		/// to get_isnil.
		/// </summary>
		public static readonly Dictionary<long, System.Object> objs = LuaStatic.objs;

		[MonoPInvokeCallback(typeof(LuaCSFunction))]
		public static int get_robot_id(IntPtr L)
		{
			// Argument 1 is the userdata. A null or non-r_mover result raises a Lua error with
			// "nullobj call" and a traceback, a check every method here repeats.
			r_mover obj = Funcs.GetObj(L, 1) as r_mover;
			if (obj == null)
			{
				LuaStatic.traceback(L, "nullobj call");
				LuaDLL.lua_error(L);
				return 1;
			}
			LuaDLL.lua_pushinteger(L, obj.robot_id);
			return 1;
		}

		[MonoPInvokeCallback(typeof(LuaCSFunction))]
		public static int set_robot_id(IntPtr L)
		{
			r_mover obj = Funcs.GetObj(L, 1) as r_mover;
			if (obj == null)
			{
				LuaStatic.traceback(L, "nullobj call");
				LuaDLL.lua_error(L);
				return 1;
			}
			obj.robot_id = (int)LuaDLL.lua_tointeger(L, 2);
			return 0;
		}

		[MonoPInvokeCallback(typeof(LuaCSFunction))]
		public static int get_move_stamp(IntPtr L)
		{
			r_mover obj = Funcs.GetObj(L, 1) as r_mover;
			if (obj == null)
			{
				LuaStatic.traceback(L, "nullobj call");
				LuaDLL.lua_error(L);
				return 1;
			}
			LuaDLL.lua_pushinteger(L, obj.move_stamp);
			return 1;
		}

		[MonoPInvokeCallback(typeof(LuaCSFunction))]
		public static int set_move_stamp(IntPtr L)
		{
			r_mover obj = Funcs.GetObj(L, 1) as r_mover;
			if (obj == null)
			{
				LuaStatic.traceback(L, "nullobj call");
				LuaDLL.lua_error(L);
				return 1;
			}
			// The value is truncated to a byte, so 257 is stored as 1.
			obj.move_stamp = (byte)LuaDLL.lua_tointeger(L, 2);
			return 0;
		}

		[MonoPInvokeCallback(typeof(LuaCSFunction))]
		public static int move_to(IntPtr L)
		{
			r_mover obj = Funcs.GetObj(L, 1) as r_mover;
			if (obj == null)
			{
				LuaStatic.traceback(L, "nullobj call");
				LuaDLL.lua_error(L);
				return 1;
			}
			UnityEngine.Vector3 value0;
			UnityEngine.Vector3 value1 = new UnityEngine.Vector3();
			 // Argument 2 is a table with x, y and z. Argument 3 is read as a number, and nil or a
			 // non-number gives 0.
			 value1 = LuaStatic.ReadVector3FromLua(L, 2);
			 value0 = value1;
			float value2;
			value2 = (float)0;
			
			{
			 value2 = (float)LuaDLL.lua_tonumber(L, 3);

			}
			obj.move_to(value0, value2);
			return 0;
		}

		[MonoPInvokeCallback(typeof(LuaCSFunction))]
		public static int stop_move(IntPtr L)
		{
			r_mover obj = Funcs.GetObj(L, 1) as r_mover;
			if (obj == null)
			{
				LuaStatic.traceback(L, "nullobj call");
				LuaDLL.lua_error(L);
				return 1;
			}
			obj.stop_move();
			return 0;
		}

		[MonoPInvokeCallback(typeof(LuaCSFunction))]
		public static int __towatch(IntPtr L)
		{
			r_mover obj = Funcs.GetObj(L, 1) as r_mover;
			if (obj == null)
			{
				LuaStatic.traceback(L, "nullobj call");
				LuaDLL.lua_error(L);
				return 1;
			}
			// A fresh visited dictionary is created for each call. The table pushed before
			// DumpValue runs is what Lua gets back.
			Dictionary<System.Object, bool> visited = new Dictionary<System.Object, bool>();
			LuaDLL.lua_newtable(L);
			LuaDump.DumpValue(L, obj, "r_mover", 0, visited);
			return 1;
		}
	
		[MonoPInvokeCallback(typeof(LuaCSFunction))]
		public static int get_isnil(IntPtr L)
		{
			// Reports true when the userdata has no entry (after unbind or __gc) or maps to null.
			// An entry of another type makes the cast throw.
			IntPtr ptr = LuaDLL.lua_touserdata(L, 1);
			r_mover obj = null;
			System.Object obj1 = null;
			if (objs.TryGetValue(ptr.ToInt64(), out obj1))
			{
				obj = (r_mover)obj1;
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
			// Builds mt with the methods and "unbind". A copy is stored as the global mtr_mover,
			// then a new table with __index = mt becomes the global mtpr_mover. The final pop
			// leaves the stack as it was.
			LuaDLL.lua_newtable(L);  //push mt
			LuaDLL.lua_pushstdcallcfunction(L, get_robot_id);
			LuaDLL.lua_setfield(L, -2, "get_robot_id");
			LuaDLL.lua_pushstdcallcfunction(L, set_robot_id);
			LuaDLL.lua_setfield(L, -2, "set_robot_id");
			LuaDLL.lua_pushstdcallcfunction(L, get_move_stamp);
			LuaDLL.lua_setfield(L, -2, "get_move_stamp");
			LuaDLL.lua_pushstdcallcfunction(L, set_move_stamp);
			LuaDLL.lua_setfield(L, -2, "set_move_stamp");
			LuaDLL.lua_pushstdcallcfunction(L, move_to);
			LuaDLL.lua_setfield(L, -2, "move_to");
			LuaDLL.lua_pushstdcallcfunction(L, stop_move);
			LuaDLL.lua_setfield(L, -2, "stop_move");

			LuaDLL.lua_pushstdcallcfunction(L, get_isnil);
      LuaDLL.lua_setfield(L, -2, "get_isnil");
			LuaDLL.lua_pushstdcallcfunction(L, LuaStatic.removeGameObjectFrameCache);
			LuaDLL.lua_setfield(L, -2, "unbind");
			LuaDLL.lua_pushstdcallcfunction(L, set_move_path);
			LuaDLL.lua_setfield(L, -2, "set_move_path");
			LuaDLL.lua_pushvalue(L, -1);  //dup mt
			LuaDLL.lua_setglobal(L, "mtr_mover");  //global mt
			LuaDLL.lua_newtable(L);
			LuaDLL.lua_pushvalue(L, -2); //dup mt
			LuaDLL.lua_setfield(L, -2, "__index");
			LuaDLL.lua_setglobal(L, "mtpr_mover");
			LuaDLL.lua_pop(L, 1);  //pop mt
		}
		
		public static void SetMtLink(IntPtr L)
		{
		  // Stack trace: [mt, parent], and lua_setmetatable makes mt inherit from parent, leaving
		  // [mt]. cst and csmt are then pushed. After createcstable is pushed, each pushvalue(-4)
		  // reaches the next table because the previous push shifted the stack by one, giving mt,
		  // cst, csmt in that order. After the call the stack is [mt, cst, csmt]; csmt becomes
		  // cst's metatable, cst is published as the global r_mover, and mt is popped, leaving the
		  // stack balanced.
		  LuaDLL.lua_getglobal(L, "mtr_mover");  //push mt
		  LuaDLL.lua_getglobal(L, "mtpMonoBehaviour");  //push parent mt
		  LuaDLL.lua_setmetatable(L, -2);  //set mt's parent to parent mt
		  LuaDLL.lua_newtable(L);  //push cst
		  LuaDLL.lua_pushstring(L, "r_mover");  
		  LuaDLL.lua_setfield(L, -2, "name");   //cst.name = "r_mover"
		  LuaDLL.lua_pushstdcallcfunction(L, LuaStatic.GameObjectGC);
		  LuaDLL.lua_setfield(L, -2, "__gc");  
		  LuaDLL.lua_pushstdcallcfunction(L, __towatch);
		  LuaDLL.lua_setfield(L, -2, "__towatch"); 
		  //push csmt
		  LuaDLL.lua_newtable(L);
		  LuaDLL.lua_getglobal(L, "createcstable"); 
		  LuaDLL.lua_pushvalue(L, -4);  //mt
		  LuaDLL.lua_pushvalue(L, -4);  //cst
		  LuaDLL.lua_pushvalue(L, -4);  //csmt
		  LuaDLL.lua_pcall(L, 3, 0, 0);  //set cst.__index / cst.__newindex / csmt.__index / csmt.__newindex
		  LuaDLL.lua_setmetatable(L, -2);  //set cst's mt to csmt
	
		  LuaDLL.lua_setglobal(L, "r_mover"); //set global cst
		  LuaDLL.lua_pop(L, 1);  //pop mt
		}
	
		[MonoPInvokeCallback(typeof(LuaCSFunction))]
		public static int set_move_path(IntPtr L)
		{
			r_mover obj = Funcs.GetObj(L, 1) as r_mover;
			if (obj == null)
			{
				LuaStatic.traceback(L, "nullobj call");
				LuaDLL.lua_error(L);
				return 1;
			}
			// Argument 2 is an array of vector tables, read from index 1 to lua_objlen. Each
			// element is pushed, read at -1 and popped, so {v1, v2} yields a two-element list in
			// order. Argument 3 is read as in move_to.
			List<UnityEngine.Vector3> value0 = new List<UnityEngine.Vector3>();
			int value0_length = (int)LuaDLL.lua_objlen(L, 2);
			for (int value0_j = 0; value0_j < value0_length; value0_j++)
			{
				LuaDLL.lua_rawgeti(L, 2, value0_j + 1);  /* push member */
				UnityEngine.Vector3 value0_element = new UnityEngine.Vector3();
				 value0_element = LuaStatic.ReadVector3FromLua(L, -1);
				LuaDLL.lua_pop(L, 1);  /* pop member */
				value0.Add(value0_element);
			}
			float value1;
			value1 = (float)0;
			
			{
			 value1 = (float)LuaDLL.lua_tonumber(L, 3);

			}
			obj.set_move_path(value0, value1);
			return 0;
		}

	}
}
