/*
 * Exposes SceneObjMove instances to Lua as static callbacks that read their arguments from the Lua
 * stack and pass them to the object. Register builds a table of these callbacks, stores it as the
 * global mtSceneObjMove and wraps it in mtpSceneObjMove, whose __index points back to it.
 * SetMtLink reads mtSceneObjMove, so it has to run after Register; it chains that table under
 * mtpMonoBehaviour and publishes a SceneObjMove global. The two move callbacks turn an optional
 * Lua function into an Action<bool> that holds a registry reference until the move reports back.
 */
using System;
using System.Collections.Generic;
using AOT;
using UnityEngine;
using LuaInterface;

namespace LuaInterface
{
	public class LuaSceneObjMove
	{
		/// <summary>
		/// Same dictionary instance as LuaStatic.objs; keys are userdata pointers converted with
		/// ToInt64.
		/// </summary>
		public static readonly Dictionary<long, System.Object> objs = LuaStatic.objs;

		[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
		static public int get_IsMoving(IntPtr L)
		{
			// The as-cast yields null for any value that is not a SceneObjMove, which raises a Lua
			// error with a traceback instead of pushing a result.
			SceneObjMove o = Funcs.GetObj(L, 1) as SceneObjMove;
			if (o == null)
			{
				LuaStatic.traceback(L, "nullobj call");
				LuaDLL.lua_error(L);
				return 1;
			}
			LuaDLL.lua_pushboolean(L, o.IsMoving);
			return 1;
		}

		[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
		static public int __towatch(IntPtr L)
		{
			object obj = Funcs.GetObj(L, 1);
			SceneObjMove o = obj as SceneObjMove;
			if (o == null)
			{
				LuaStatic.traceback(L, "nullobj call");
				LuaDLL.lua_error(L);
				return 1;
			}

			Dictionary<object, bool> exedict = new Dictionary<object, bool>();
			LuaDLL.lua_newtable(L);
			LuaDump.DumpValue(L, o, "SceneObjMove", 0, exedict);

			return 1;
		}

		[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
		static public int get_isnil(IntPtr L)
		{
			System.IntPtr ip = LuaDLL.lua_touserdata(L, 1);
			SceneObjMove obj = null;
			{
				object vobj;
				// A pointer missing from objs reports true; a present entry reports whether the
				// stored SceneObjMove compares equal to null.
				if (objs.TryGetValue(ip.ToInt64(), out vobj))
				{
					obj = (SceneObjMove)vobj;
					LuaDLL.lua_pushboolean(L, obj == null);
				}
				else
					LuaDLL.lua_pushboolean(L, true);
			}
			return 1;
		}

		public static void Register(IntPtr L)
		{
			LuaDLL.lua_newtable(L);
			LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(get_IsMoving));
			LuaDLL.lua_setfield(L, -2, "get_IsMoving");
			LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(get_isnil));
			LuaDLL.lua_setfield(L, -2, "get_isnil");
			LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(LuaStatic.removeGameObjectFrameCache));
			LuaDLL.lua_setfield(L, -2, "unbind");
			LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(MoveTo));
			LuaDLL.lua_setfield(L, -2, "MoveTo");
			LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(MoveAlongWaypoints));
			LuaDLL.lua_setfield(L, -2, "MoveAlongWaypoints");

			LuaDLL.lua_pushvalue(L, -1);
			LuaDLL.lua_setglobal(L, "mtSceneObjMove");

			// mtpSceneObjMove forwards lookups to the function table through __index; the final
			// pop drops the function table left under it.
			LuaDLL.lua_newtable(L);
			LuaDLL.lua_pushvalue(L, -2);
			LuaDLL.lua_setfield(L, -2, "__index");
			LuaDLL.lua_setglobal(L, "mtpSceneObjMove");

			LuaDLL.lua_pop(L, 1);
		}

		public static void SetMtLink(IntPtr L)
		{
			// Get the unity object
			LuaDLL.lua_getglobal(L, "mtSceneObjMove");

			// Get the global mtpMonoBehavior
			LuaDLL.lua_getglobal(L, "mtpMonoBehaviour");
			// mtpMonoBehaviour becomes the metatable of mtSceneObjMove, so lookups that table
			// cannot satisfy go through mtpMonoBehaviour's metamethods.
			LuaDLL.lua_setmetatable(L, -2);

			LuaDLL.lua_newtable(L);
			LuaDLL.lua_pushstring(L, "SceneObjMove");
			LuaDLL.lua_setfield(L, -2, "name");
			LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(LuaStatic.GameObjectGC));
			LuaDLL.lua_setfield(L, -2, "__gc");
			LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(__towatch));
			LuaDLL.lua_setfield(L, -2, "__towatch");
			LuaDLL.lua_newtable(L);
			LuaDLL.lua_getglobal(L, "createcstable");
			// The stack holds mtSceneObjMove, the name table, an empty table and createcstable;
			// each pushvalue(-4) reaches the next slot up, so createcstable gets those three
			// tables in that order.
			LuaDLL.lua_pushvalue(L, -4);
			LuaDLL.lua_pushvalue(L, -4);
			LuaDLL.lua_pushvalue(L, -4);
			LuaDLL.lua_pcall(L, 3, 0, 0);


			// The empty table becomes the name table's metatable, the name table is stored as the
			// SceneObjMove global and the pop removes mtSceneObjMove.
			LuaDLL.lua_setmetatable(L, -2);
			LuaDLL.lua_setglobal(L, "SceneObjMove");

			// Clean up stack
			LuaDLL.lua_pop(L, 1);
		}

		[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
		static public int MoveTo(IntPtr L)
		{
			SceneObjMove o = Funcs.GetObj(L, 1) as SceneObjMove;

			if (o == null)
			{
				LuaStatic.traceback(L, "nullobj call");
				LuaDLL.lua_error(L);
				return 1;
			}

			var position = new Vector3();
			// Arguments: 2 position, 3 speed, 4 faceToMove, 5 loop, 6 optional function; a missing
			// speed reads as 0 and missing flags as false.
			position = LuaStatic.ReadVector3FromLua(L, 2);


			float speed = 0;
			speed = (float)LuaDLL.lua_tonumber(L, 3);

			bool faceToMove = false;
			faceToMove = LuaDLL.lua_toboolean(L, 4);

			bool loop = false;
			loop = LuaDLL.lua_toboolean(L, 5);

			Action<bool> callback = null;
			if (LuaDLL.lua_isfunction(L, 6))
			{
				LuaDLL.lua_pushvalue(L, 6);
				// The copied function is kept in the registry so it outlives this call; the
				// reference is released either on cancel or just before the function runs.
				int func_ref = LuaStatic.lua_ref(L, LuaIndexes.LUA_REGISTRYINDEX, 3);

				// Uses the captured L; it does nothing once wLua.L is null, skips a nil registry
				// entry, and runs the function with no arguments or results.
				callback = delegate(bool isCancel)
				{
					if (wLua.L == null)
					{
						return;
					}
					if (isCancel)
					{
						LuaStatic.lua_unref(L, LuaIndexes.LUA_REGISTRYINDEX, func_ref);
						return;
					}

					LuaDLL.lua_rawgeti(L, LuaIndexes.LUA_REGISTRYINDEX, func_ref);
					LuaStatic.lua_unref(L, LuaIndexes.LUA_REGISTRYINDEX, func_ref);
					if (LuaDLL.lua_isnil(L, -1))
					{
						LuaDLL.lua_pop(L, 1);
						return;
					}
					// A second copy stays below the one given to PCallWithFunctionInfo, so after a
					// failure it can be pushed again for GetFunctionInfo when building the logged
					// message.
					LuaDLL.lua_pushvalue(L, -1);
					bool is_success = wLua.L.PCallWithFunctionInfo(0, 0);
					if (!is_success)
					{
						LuaDLL.lua_pushvalue(L, -2);
						string go_info = wLua.L.GetFunctionInfo();
						string sTraceback = string.Concat(new string[] {
						"@LoadCallBack:" ,
						go_info, 
						"@@@" ,
						LuaDLL.lua_tostring(L, -1)  ,
					});
						LuaDLL.lua_pop(L, 2);
						Debug.LogError(sTraceback);
					}
					else
					{
						LuaDLL.lua_pop(L, 1);
					}
				};
			}
			o.MoveTo(position, (float)speed, faceToMove, loop, callback);
			return 0;
		}

		[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
		static public int MoveAlongWaypoints(IntPtr L)
		{
			SceneObjMove o = Funcs.GetObj(L, 1) as SceneObjMove;

			if (o == null)
			{
				LuaStatic.traceback(L, "nullobj call");
				LuaDLL.lua_error(L);
				return 1;
			}


			Vector3[] waypoints = null;

			List<Vector3> canditePos = new List<Vector3>();

			// Argument 2 is read as a sequence: key i+1 fills slot i, so {a, b, c} gives [a, b,
			// c], and length 0 gives an empty array.
			int n = LuaDLL.lua_objlen(L, 2);
			for (int i = 0; i < n; i++)
			{
				Vector3 pos = new Vector3();
				LuaDLL.lua_pushinteger(L, i + 1);
				LuaDLL.lua_gettable(L, 2);
				pos = LuaStatic.ReadVector3FromLua(L, -1);
				LuaDLL.lua_pop(L, 1);

				canditePos.Add(pos);
			}

			waypoints = canditePos.ToArray();

			float speed = 0;
			// Same layout as MoveTo without faceToMove: 3 speed, 4 loop, 5 optional function
			// wrapped the same way.
			speed = (float)LuaDLL.lua_tonumber(L, 3);

			bool loop = false;
			loop = LuaDLL.lua_toboolean(L, 4);

			Action<bool> callback = null;
			if (LuaDLL.lua_isfunction(L, 5))
			{
				LuaDLL.lua_pushvalue(L, 5);
				int func_ref = LuaStatic.lua_ref(L, LuaIndexes.LUA_REGISTRYINDEX, 3);

				callback = delegate(bool isCancel)
				{
					if (wLua.L == null)
					{
						return;
					}
					if (isCancel)
					{
						LuaStatic.lua_unref(L, LuaIndexes.LUA_REGISTRYINDEX, func_ref);
						return;
					}

					LuaDLL.lua_rawgeti(L, LuaIndexes.LUA_REGISTRYINDEX, func_ref);
					LuaStatic.lua_unref(L, LuaIndexes.LUA_REGISTRYINDEX, func_ref);
					if (LuaDLL.lua_isnil(L, -1))
					{
						LuaDLL.lua_pop(L, 1);
						return;
					}
					LuaDLL.lua_pushvalue(L, -1);
					bool is_success = wLua.L.PCallWithFunctionInfo(0, 0);
					if (!is_success)
					{
						LuaDLL.lua_pushvalue(L, -2);
						string go_info = wLua.L.GetFunctionInfo();
						string sTraceback = string.Concat(new string[] {
	                    "@LoadCallBack:" ,
	                    go_info, 
	                    "@@@" ,
	                    LuaDLL.lua_tostring(L, -1)  ,
	                });
						LuaDLL.lua_pop(L, 2);
						Debug.LogError(sTraceback);
					}
					else
					{
						LuaDLL.lua_pop(L, 1);
					}
				};
			}
			o.MoveAlongWaypoints(waypoints, (float)speed, loop, callback);
			return 0;
		}
	}
}
