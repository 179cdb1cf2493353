/*
 * Binds ECPateTextComponent to Lua through the Lua C API. The per-instance _isVisible flag is read
 * and written through the object in stack slot 1. gameCamera, uiCamera, hudRoot and delatPos are
 * static fields, so their getters read no argument and their setters take the new value from slot
 * 1. Register places all of these with get_isnil and unbind in one method table published as
 * mtECPateTextComponent and wrapped by mtpECPateTextComponent. SetMtLink, run afterwards, chains
 * that table under MonoBehaviour and publishes global ECPateTextComponent.
 */
using System;
using System.Collections.Generic;
using LuaInterface;

namespace LuaInterface
{
	public class LuaECPateTextComponent
	{
		public LuaECPateTextComponent()
		{
		}

		public static readonly Dictionary<long, object> objs = LuaStatic.objs;

		[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
		public static int get__isVisible(IntPtr L)
		{
			ECPateTextComponent obj = Funcs.GetObj(L, 1) as ECPateTextComponent;
			
			if (obj == null) {
				LuaStatic.traceback(L, "nullobj call");
				LuaDLL.lua_error(L);
				// lua_error does not return normally, so this return is never reached by Lua.
				return 1;
			}
						

			LuaDLL.lua_pushboolean(L, obj._isVisible);
			return 1;
		}

		[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
		public static int set__isVisible(IntPtr L)
		{
			ECPateTextComponent obj = Funcs.GetObj(L, 1) as ECPateTextComponent;
			
			if (obj == null) {
				LuaStatic.traceback(L, "nullobj call");
				LuaDLL.lua_error(L);
				return 1;
			}

			
			// lua_toboolean turns nil and false into false and every other value, including 0 and
			// the empty string, into true.
			bool bretb0 = LuaDLL.lua_toboolean(L, 2);
			
			obj._isVisible = bretb0;
			
			return 0;
		}

		[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
		public static int get_gameCamera(IntPtr L)
		{
			if (ECPateTextComponent.gameCamera == null)
			{
				// An unset camera is still pushed through addGameObject2Lua, with null and an
				// empty type name, so both branches return one result.
				LuaStatic.addGameObject2Lua(L, null, string.Empty);
			}
			else
			{
				LuaStatic.addGameObject2Lua(L, ECPateTextComponent.gameCamera, "Camera");
			}
			return 1;
		}

		[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
		public static int set_gameCamera(IntPtr L)
		{
			// Slot 1 holds the new value, not an instance: nil or no argument clears the field,
			// and anything else goes through Funcs.GetObj and a cast to Camera.
			if (!LuaDLL.lua_isnoneornil(L, 1)) {
				ECPateTextComponent.gameCamera = (UnityEngine.Camera)Funcs.GetObj(L, 1);
			}
			else {
				ECPateTextComponent.gameCamera = null;
			}
			return 0;
		}

		[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
		public static int get_uiCamera(IntPtr L)
		{
			if (ECPateTextComponent.uiCamera == null)
			{
				LuaStatic.addGameObject2Lua(L, null, string.Empty);
			}
			else
			{
				LuaStatic.addGameObject2Lua(L, ECPateTextComponent.uiCamera, "Camera");
			}
			return 1;
		}

		[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
		public static int set_uiCamera(IntPtr L)
		{
			if (!LuaDLL.lua_isnoneornil(L, 1)) {
				ECPateTextComponent.uiCamera = (UnityEngine.Camera)Funcs.GetObj(L, 1);
			}
			else {
				ECPateTextComponent.uiCamera = null;
			}
			return 0;
		}

		[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
		public static int get_hudRoot(IntPtr L)
		{
			if (ECPateTextComponent.hudRoot == null)
			{
				LuaStatic.addGameObject2Lua(L, null, string.Empty);
			}
			else
			{
				LuaStatic.addGameObject2Lua(L, ECPateTextComponent.hudRoot, "Transform");
			}
			return 1;
		}

		[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
		public static int set_hudRoot(IntPtr L)
		{
			if (!LuaDLL.lua_isnoneornil(L, 1)) {
				ECPateTextComponent.hudRoot = (UnityEngine.Transform)Funcs.GetObj(L, 1);
			}
			else {
				ECPateTextComponent.hudRoot = null;
			}
			return 0;
		}

		[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
		public static int get_delatPos(IntPtr L)
		{
			LuaStatic.WriteVector3ToLua(L, ECPateTextComponent.delatPos );
			return 1;
		}

		[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
		public static int set_delatPos(IntPtr L)
		{
			UnityEngine.Vector3 v3 = new UnityEngine.Vector3();
			// The vector is read from slot 1 because the field is static; the value
			// ReadVector3FromLua returns replaces the one built on the line above.
			v3 = LuaStatic.ReadVector3FromLua(L, 1);
			
			ECPateTextComponent.delatPos = v3;
			return 0;
		}

		[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
		public static int __towatch( IntPtr L )
		{
			ECPateTextComponent obj = Funcs.GetObj(L, 1) as ECPateTextComponent;
			
			if (obj == null) {
				LuaStatic.traceback(L, "nullobj call");
				LuaDLL.lua_error(L);
				return 1;
			}
			
			Dictionary<object,bool> log = new Dictionary<object, bool>();
			LuaDLL.lua_newtable( L );
			LuaDump.DumpValue( L, obj, "ECPateTextComponent", 0, log );
			return 1;
		}

		[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
		public static int get_isnil(IntPtr L)
		{
			IntPtr A = LuaDLL.lua_touserdata(L, 1);

			System.Object obj = null;
			ECPateTextComponent res = null;

			// Looks up the raw userdata address in the shared objs map: no entry pushes true, an
			// entry holding null pushes true, and a live entry pushes false.
			if (objs.TryGetValue(A.ToInt64(), out obj))
			{
				res = (ECPateTextComponent)obj;
				LuaDLL.lua_pushboolean(L, res == null);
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
			LuaDLL.lua_pushstdcallcfunction(L, get__isVisible);
			LuaDLL.lua_setfield(L, -2, "get__isVisible");
			LuaDLL.lua_pushstdcallcfunction(L, set__isVisible);
			LuaDLL.lua_setfield(L, -2, "set__isVisible");
			LuaDLL.lua_pushstdcallcfunction(L, get_gameCamera);
			LuaDLL.lua_setfield(L, -2, "get_gameCamera");
			LuaDLL.lua_pushstdcallcfunction(L, set_gameCamera);
			LuaDLL.lua_setfield(L, -2, "set_gameCamera");
			LuaDLL.lua_pushstdcallcfunction(L, get_uiCamera);
			LuaDLL.lua_setfield(L, -2, "get_uiCamera");
			LuaDLL.lua_pushstdcallcfunction(L, set_uiCamera);
			LuaDLL.lua_setfield(L, -2, "set_uiCamera");
			LuaDLL.lua_pushstdcallcfunction(L, get_hudRoot);
			LuaDLL.lua_setfield(L, -2, "get_hudRoot");
			LuaDLL.lua_pushstdcallcfunction(L, set_hudRoot);
			LuaDLL.lua_setfield(L, -2, "set_hudRoot");
			LuaDLL.lua_pushstdcallcfunction(L, get_delatPos);
			LuaDLL.lua_setfield(L, -2, "get_delatPos");
			LuaDLL.lua_pushstdcallcfunction(L, set_delatPos);
			LuaDLL.lua_setfield(L, -2, "set_delatPos");
			LuaDLL.lua_pushstdcallcfunction(L, get_isnil);
			LuaDLL.lua_setfield(L, -2, "get_isnil");
			LuaDLL.lua_pushstdcallcfunction(L, LuaStatic.removeGameObjectFrameCache);
			LuaDLL.lua_setfield(L, -2, "unbind");
			// A copy of the method table is stored as mtECPateTextComponent, and the original
			// becomes __index of the new mtpECPateTextComponent table. The final pop leaves the
			// stack as it was on entry.
			LuaDLL.lua_pushvalue(L, -1);
			LuaDLL.lua_setglobal(L, "mtECPateTextComponent");
			LuaDLL.lua_newtable(L);
			LuaDLL.lua_pushvalue(L, -2);
			LuaDLL.lua_setfield(L, -2, "__index");
			LuaDLL.lua_setglobal(L, "mtpECPateTextComponent");
			LuaDLL.lua_pop(L, 1);
		}

		public static void SetMtLink(IntPtr L)
		{
			LuaDLL.lua_getglobal(L, "mtECPateTextComponent");
			// mtpMonoBehaviour must already exist; it becomes the metatable of this method table,
			// so missed lookups continue into MonoBehaviour's table.
			LuaDLL.lua_getglobal(L, "mtpMonoBehaviour");
			LuaDLL.lua_setmetatable(L, -2);
			LuaDLL.lua_newtable(L);
			LuaDLL.lua_pushstring(L, "ECPateTextComponent");
			LuaDLL.lua_setfield(L, -2, "name");
			LuaDLL.lua_pushstdcallcfunction(L, LuaStatic.GameObjectGC);
			LuaDLL.lua_setfield(L, -2, "__gc");
			LuaDLL.lua_pushstdcallcfunction(L, __towatch);
			LuaDLL.lua_setfield(L, -2, "__towatch");
			LuaDLL.lua_newtable(L);
			LuaDLL.lua_getglobal(L, "createcstable");
			// The stack is [mt, name table, fresh table, createcstable]. Each pushvalue(-4) picks
			// the next of the first three as the stack grows, so createcstable gets mt, the name
			// table and the fresh table, in that order.
			LuaDLL.lua_pushvalue(L, -4);
			LuaDLL.lua_pushvalue(L, -4);
			LuaDLL.lua_pushvalue(L, -4);
			LuaDLL.lua_pcall(L, 3, 0, 0);
			// After the call, the fresh table becomes the metatable of the name table, which is
			// stored as global ECPateTextComponent; the pop then drops mt.
			LuaDLL.lua_setmetatable(L, -2);
			LuaDLL.lua_setglobal(L, "ECPateTextComponent");
			LuaDLL.lua_pop(L, 1);
		}
	}
}
