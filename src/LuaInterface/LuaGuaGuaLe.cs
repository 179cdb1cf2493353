/*
 * Exposes GuaGuaLe objects to Lua as property accessors and methods. Each get_ and set_ pair reads
 * or writes one field of the object in stack slot 1, converting between Lua values and Unity
 * types, while PaintAt, MaskAll and ShowAll forward calls with their arguments. Register publishes
 * the method table as mtGuaGuaLe and a proxy mtpGuaGuaLe whose __index is that table. SetMtLink,
 * run after Register, chains mtGuaGuaLe to mtpMonoBehaviour and builds the GuaGuaLe global through
 * createcstable. get_isnil lets Lua test whether a userdata still maps to a live entry in the
 * shared objs map.
 */
namespace LuaInterface {
	using System;
	using System.Collections.Generic;
	using UnityEngine;
	
	public class LuaGuaGuaLe {
		/// <summary>
		/// Same dictionary instance as LuaStatic.objs; in this class only get_isnil reads it.
		/// </summary>
		public static readonly Dictionary<long, System.Object> objs = LuaStatic.objs;

		[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
		public static int get_targetObj(IntPtr L) {
			GuaGuaLe arg0 = null;
			
			// A missing or non-GuaGuaLe self gives null from the as cast, which is reported with a
			// traceback and raised as a Lua error; every accessor and method below repeats this
			// guard.
			arg0 = (Funcs.GetObj(L,1) as GuaGuaLe);
			if (arg0 == null) {
				LuaStatic.traceback(L,"nullobj call");
				LuaDLL.lua_error(L);
				return 1;
			}
			
			// The comparison uses UnityEngine.Object's overloaded ==, so a destroyed GameObject
			// also takes the null branch, where addGameObject2Lua receives null with an empty type
			// name instead of the GameObject tag.
			if (arg0.targetObj == null) {
				LuaStatic.addGameObject2Lua(L, null, String.Empty);
			} else {
				LuaStatic.addGameObject2Lua(L, arg0.targetObj, "GameObject");
			}
			return 1;
		}
		
		[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
		public static int set_targetObj(IntPtr L) {
			GuaGuaLe arg0 = null;
			UnityEngine.GameObject arg1;
			
			arg0 = (Funcs.GetObj(L,1) as GuaGuaLe);
			if (arg0 == null) {
				LuaStatic.traceback(L,"nullobj call");
				LuaDLL.lua_error(L);
				return 1;
			}
			
			arg1 = null;
			// A nil or absent slot 2 clears the field to null; any other value must be a
			// GameObject for the cast to succeed.
			if (!LuaDLL.lua_isnoneornil(L,2)) {
				arg1 = (UnityEngine.GameObject)Funcs.GetObj(L, 2);
			} else {
				arg1 = null;
			}
			
			arg0.targetObj = arg1;
			return 0;
		}
		
		[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
		public static int get_cam(IntPtr L) {
			GuaGuaLe arg0 = null;
			
			arg0 = (Funcs.GetObj(L,1) as GuaGuaLe);
			if (arg0 == null) {
				LuaStatic.traceback(L,"nullobj call");
				LuaDLL.lua_error(L);
				return 1;
			}
			
			// As in get_targetObj, a null or destroyed Camera is passed on with an empty type
			// name.
			if (arg0.cam == null) {
				LuaStatic.addGameObject2Lua(L, null, String.Empty);
			} else {
				LuaStatic.addGameObject2Lua(L, arg0.cam, "Camera");
			}
			return 1;
		}
		
		[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
		public static int set_cam(IntPtr L) {
			GuaGuaLe arg0 = null;
			UnityEngine.Camera arg1;
			
			arg0 = (Funcs.GetObj(L,1) as GuaGuaLe);
			if (arg0 == null) {
				LuaStatic.traceback(L,"nullobj call");
				LuaDLL.lua_error(L);
				return 1;
			}
			
			arg1 = null;
			// A nil or absent slot 2 clears the camera; any other value must cast to Camera.
			if (!LuaDLL.lua_isnoneornil(L,2)) {
				arg1 = (UnityEngine.Camera)Funcs.GetObj(L, 2);
			} else {
				arg1 = null;
			}
			
			arg0.cam = arg1;
			return 0;
		}
		
		[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
		public static int get_brushTexture(IntPtr L) {
			GuaGuaLe arg0 = null;
			
			arg0 = (Funcs.GetObj(L,1) as GuaGuaLe);
			if (arg0 == null) {
				LuaStatic.traceback(L,"nullobj call");
				LuaDLL.lua_error(L);
				return 1;
			}
			
			// A null or destroyed texture goes to Lua with an empty type name, otherwise tagged
			// Texture2D.
			if (arg0.brushTexture == null) {
				LuaStatic.addGameObject2Lua(L, null, String.Empty);
			} else {
				LuaStatic.addGameObject2Lua(L, arg0.brushTexture, "Texture2D");
			}
			return 1;
		}
		
		[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
		public static int set_brushTexture(IntPtr L) {
			GuaGuaLe arg0 = null;
			UnityEngine.Texture2D arg1;
			
			arg0 = (Funcs.GetObj(L,1) as GuaGuaLe);
			if (arg0 == null) {
				LuaStatic.traceback(L,"nullobj call");
				LuaDLL.lua_error(L);
				return 1;
			}
			
			arg1 = null;
			if (!LuaDLL.lua_isnoneornil(L,2)) {
				arg1 = (UnityEngine.Texture2D)Funcs.GetObj(L, 2);
			} else {
				arg1 = null;
			}
			
			arg0.brushTexture = arg1;
			return 0;
		}
		
		[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
		public static int get_removedRate(IntPtr L) {
			GuaGuaLe arg0 = null;
			
			arg0 = (Funcs.GetObj(L,1) as GuaGuaLe);
			if (arg0 == null) {
				LuaStatic.traceback(L,"nullobj call");
				LuaDLL.lua_error(L);
				return 1;
			}
			
			// The float field is pushed as a Lua number.
			LuaDLL.lua_pushnumber(L, arg0.removedRate);
			return 1;
		}
		
		[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
		public static int set_removedRate(IntPtr L) {
			GuaGuaLe arg0 = null;
			float arg1 = 0.0f;
			
			arg0 = (Funcs.GetObj(L,1) as GuaGuaLe);
			if (arg0 == null) {
				LuaStatic.traceback(L,"nullobj call");
				LuaDLL.lua_error(L);
				return 1;
			}
			
			// lua_tonumber gives 0 for anything that is neither a number nor a numeric string, so
			// such input sets the rate to 0; the double is narrowed to float.
			arg1 = (float)LuaDLL.lua_tonumber(L, 2);
			
			arg0.removedRate = arg1;
			return 0;
		}
		
		[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
		public static int PaintAt(IntPtr L) {
			GuaGuaLe arg0 = null;
			UnityEngine.Vector3 arg1;
			UnityEngine.Vector2 arg2;
			bool arg3;
			// The default values assigned here and below are overwritten by the reads from slots 2
			// and 3 before use.
			UnityEngine.Vector3 default_arg1 = new UnityEngine.Vector3();
			UnityEngine.Vector2 default_arg2 = new UnityEngine.Vector2();
			
			arg0 = (Funcs.GetObj(L,1) as GuaGuaLe);
			if (arg0 == null) {
				LuaStatic.traceback(L,"nullobj call");
				LuaDLL.lua_error(L);
				return 1;
			}
			
			default_arg1 = default(UnityEngine.Vector3);
			arg1 = default_arg1;
			
			arg1 = LuaStatic.ReadVector3FromLua(L,2);
			
			default_arg2 = default(UnityEngine.Vector2);
			arg2 = default_arg2;
			
			arg2 = LuaStatic.ReadVector2FromLua(L,3);
			
			arg3 = false;
			// Any Lua value other than nil or false in slot 4 counts as true, and an absent slot
			// counts as false.
			arg3 = LuaDLL.lua_toboolean(L, 4);
			
			arg0.PaintAt(arg1,arg2,arg3);
			return 0;
		}
		
		[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
		public static int MaskAll(IntPtr L) {
			GuaGuaLe arg0 = null;
			
			arg0 = (Funcs.GetObj(L,1) as GuaGuaLe);
			if (arg0 == null) {
				LuaStatic.traceback(L,"nullobj call");
				LuaDLL.lua_error(L);
				return 1;
			}
			
			arg0.MaskAll();
			return 0;
		}
		
		[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
		public static int ShowAll(IntPtr L) {
			GuaGuaLe arg0 = null;
			
			arg0 = (Funcs.GetObj(L,1) as GuaGuaLe);
			if (arg0 == null) {
				LuaStatic.traceback(L,"nullobj call");
				LuaDLL.lua_error(L);
				return 1;
			}
			
			arg0.ShowAll();
			return 0;
		}
		
		[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
		public static int __towatch(IntPtr L) {
			GuaGuaLe arg0 = null;
			
			arg0 = (Funcs.GetObj(L,1) as GuaGuaLe);
			if (arg0 == null) {
				LuaStatic.traceback(L,"nullobj call");
				LuaDLL.lua_error(L);
				return 1;
			}
			
			// The fresh local dictionary shadows the static objs map and is handed to
			// LuaDump.DumpValue, which fills the new table from the object at depth 0.
			System.Collections.Generic.Dictionary<object,bool> objs = new System.Collections.Generic.Dictionary<object,bool>();
			LuaDLL.lua_newtable(L);
			LuaDump.DumpValue(L, arg0, "GuaGuaLe", 0, objs);
			return 1;
		}
		
		[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
		public static int get_isnil(IntPtr L) {
			// Returns true when the userdata address in slot 1 is not a key in objs or maps to
			// null, false otherwise; unlike the accessors, an unknown object raises no error.
			IntPtr num = LuaDLL.lua_touserdata(L, 1);
			GuaGuaLe obj = null;
			System.Object objLua = null;
			
			if (objs.TryGetValue(num.ToInt64(), out objLua)) {
				obj = (GuaGuaLe)objLua;
				LuaDLL.lua_pushboolean(L, obj == null);
			} else {
				LuaDLL.lua_pushboolean(L, true);
			}
			
			return 1;
		}
		
		/// <summary>
		/// Leaves the stack balanced: the method table stays on top while functions are added, is
		/// saved as mtGuaGuaLe, becomes __index of the table stored as mtpGuaGuaLe, and is then
		/// popped.
		/// </summary>
		public static void Register(IntPtr L) {
			LuaDLL.lua_newtable(L);
			LuaDLL.lua_pushstdcallcfunction(L, get_targetObj);
			LuaDLL.lua_setfield(L, -2, "get_targetObj");
			LuaDLL.lua_pushstdcallcfunction(L, set_targetObj);
			LuaDLL.lua_setfield(L, -2, "set_targetObj");
			LuaDLL.lua_pushstdcallcfunction(L, get_cam);
			LuaDLL.lua_setfield(L, -2, "get_cam");
			LuaDLL.lua_pushstdcallcfunction(L, set_cam);
			LuaDLL.lua_setfield(L, -2, "set_cam");
			LuaDLL.lua_pushstdcallcfunction(L, get_brushTexture);
			LuaDLL.lua_setfield(L, -2, "get_brushTexture");
			LuaDLL.lua_pushstdcallcfunction(L, set_brushTexture);
			LuaDLL.lua_setfield(L, -2, "set_brushTexture");
			LuaDLL.lua_pushstdcallcfunction(L, get_removedRate);
			LuaDLL.lua_setfield(L, -2, "get_removedRate");
			LuaDLL.lua_pushstdcallcfunction(L, set_removedRate);
			LuaDLL.lua_setfield(L, -2, "set_removedRate");
			LuaDLL.lua_pushstdcallcfunction(L, PaintAt);
			LuaDLL.lua_setfield(L, -2, "PaintAt");
			LuaDLL.lua_pushstdcallcfunction(L, MaskAll);
			LuaDLL.lua_setfield(L, -2, "MaskAll");
			LuaDLL.lua_pushstdcallcfunction(L, ShowAll);
			LuaDLL.lua_setfield(L, -2, "ShowAll");
			LuaDLL.lua_pushstdcallcfunction(L, get_isnil);
			LuaDLL.lua_setfield(L, -2, "get_isnil");
			// unbind maps to LuaStatic.removeGameObjectFrameCache rather than to a member of this
			// class.
			LuaDLL.lua_pushstdcallcfunction(L, LuaStatic.removeGameObjectFrameCache);
			LuaDLL.lua_setfield(L, -2, "unbind");
			
			LuaDLL.lua_pushvalue(L,-1);
			LuaDLL.lua_setglobal(L, "mtGuaGuaLe");
			
			LuaDLL.lua_newtable(L);
			LuaDLL.lua_pushvalue(L,-2);
			LuaDLL.lua_setfield(L, -2, "__index");
			LuaDLL.lua_setglobal(L,"mtpGuaGuaLe");
			
			LuaDLL.lua_pop(L, 1);
		}
		
		public static void SetMtLink(IntPtr L) {
			LuaDLL.lua_getglobal(L,"mtGuaGuaLe");
			// Making mtpMonoBehaviour the metatable of mtGuaGuaLe lets lookups of names absent
			// here continue through that table's __index, if it has one, so mtpMonoBehaviour has
			// to be a global already when this runs.
			LuaDLL.lua_getglobal(L, "mtpMonoBehaviour");
			LuaDLL.lua_setmetatable(L,-2);
			LuaDLL.lua_newtable(L);
			LuaDLL.lua_pushstring(L, "GuaGuaLe");
			LuaDLL.lua_setfield(L, -2, "name");
			LuaDLL.lua_pushstdcallcfunction(L, LuaStatic.GameObjectGC);
			LuaDLL.lua_setfield(L, -2, "__gc");
			LuaDLL.lua_pushstdcallcfunction(L, __towatch);
			LuaDLL.lua_setfield(L, -2, "__towatch");
			// The stack is now T, M, C; the three pushvalue -4 calls copy T, M and C in that order
			// as the arguments to createcstable, which runs under pcall with its results
			// discarded.
			LuaDLL.lua_newtable(L);
			LuaDLL.lua_getglobal(L, "createcstable");
			LuaDLL.lua_pushvalue(L,-4);
			LuaDLL.lua_pushvalue(L,-4);
			LuaDLL.lua_pushvalue(L,-4);
			LuaDLL.lua_pcall(L, 3, 0, 0);
			// C becomes M's metatable, M is published as global GuaGuaLe, and the final pop
			// removes T.
			LuaDLL.lua_setmetatable(L, -2);
			LuaDLL.lua_setglobal(L,"GuaGuaLe");
			LuaDLL.lua_pop(L, 1);
		}
	}
}
