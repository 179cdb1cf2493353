/*
 * Exposes GUIRoot's static lookups to Lua: each getter fetches a UI root or camera object and
 * pushes it through LuaStatic.addGameObject2Lua under a type name. The name defaults to the
 * object's runtime type, and a string in argument 1 overrides it. Register builds mtGUIRoot and
 * the proxy mtpGUIRoot, and adds no get_isnil. SetMtLink publishes the global GUIRoot table via
 * createcstable without linking to mtpMonoBehaviour.
 */
using System;
using System.Collections.Generic;

namespace LuaInterface
{
	public class LuaGUIRoot
	{
		/// <summary>
		/// This aliases the shared LuaStatic.objs map.
		/// </summary>
		static public readonly Dictionary<long, object> objs = LuaStatic.objs;

		[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
		static public int GetUIRootObj(IntPtr L)
		{
			// No receiver is read, so argument 1 is only the optional type name. lua_isstring also
			// accepts numbers, which lua_tostring converts, so GetUIRootObj(5) binds under the
			// name "5".
			UnityEngine.GameObject go = GUIRoot.GetUIRootObj();
			string gotypename = (string)(go != null? go.GetType().Name : string.Empty);
			if (LuaDLL.lua_isstring(L, 1))
			{
				gotypename = LuaDLL.lua_tostring(L, 1);
			}
			// A null result still goes through addGameObject2Lua with an empty name, so the return
			// of 1 hands Lua whatever is pushed for null.
			if (go == null)
			{
				LuaStatic.addGameObject2Lua(L, null, string.Empty);
				return 1;
			}
			LuaStatic.addGameObject2Lua(L, go, gotypename);
			return 1;
		}

		[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
		static public int GetUIRoot(IntPtr L)
		{
			UIRoot go = GUIRoot.GetUIRoot();
			// The default name is the runtime type of the returned object, so a subclass instance
			// is bound under the subclass name unless argument 1 says otherwise.
			string gotypename = (string)(go != null? go.GetType().Name : string.Empty);
			if (LuaDLL.lua_isstring(L, 1))
			{
				gotypename = LuaDLL.lua_tostring(L, 1);
			}
			if (go == null)
			{
				LuaStatic.addGameObject2Lua(L, null, string.Empty);
				return 1;
			}
			LuaStatic.addGameObject2Lua(L, go, gotypename);
			return 1;
		}

		[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
		static public int GetCameraObj(IntPtr L)
		{
			UnityEngine.GameObject go = GUIRoot.GetCameraObj();
			string gotypename = (string)(go != null? go.GetType().Name : string.Empty);
			if (LuaDLL.lua_isstring(L, 1))
			{
				gotypename = LuaDLL.lua_tostring(L, 1);
			}
			if (go == null)
			{
				LuaStatic.addGameObject2Lua(L, null, string.Empty);
				return 1;
			}
			LuaStatic.addGameObject2Lua(L, go, gotypename);
			return 1;
		}

		[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
		static public int GetCamera(IntPtr L)
		{
			UnityEngine.Camera go = GUIRoot.GetCamera();
			// For a plain Camera, calling with no argument or with "Camera" gives the same name,
			// "Camera".
			string gotypename = (string)(go != null? go.GetType().Name : string.Empty);
			if (LuaDLL.lua_isstring(L, 1))
			{
				gotypename = LuaDLL.lua_tostring(L, 1);
			}
			if (go == null)
			{
				LuaStatic.addGameObject2Lua(L, null, string.Empty);
				return 1;
			}
			LuaStatic.addGameObject2Lua(L, go, gotypename);
			return 1;
		}

		[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
		static public int GetUICamera(IntPtr L)
		{
			UICamera go = GUIRoot.GetUICamera();
			string gotypename = (string)(go != null? go.GetType().Name : string.Empty);
			if (LuaDLL.lua_isstring(L, 1))
			{
				gotypename = LuaDLL.lua_tostring(L, 1);
			}
			if (go == null)
			{
				LuaStatic.addGameObject2Lua(L, null, string.Empty);
				return 1;
			}
			LuaStatic.addGameObject2Lua(L, go, gotypename);
			return 1;
		}

        [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        static public int __towatch(IntPtr L)
        {
            // Unlike the getters, this expects a GUIRoot instance in slot 1 and raises a Lua error
            // when none resolves.
            GUIRoot ud = Funcs.GetObj(L, 1) as GUIRoot;
            if (null == ud)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }
            Dictionary<object, bool> memo = new Dictionary<object, bool>();
            LuaDLL.lua_newtable(L);
            LuaDump.DumpValue(L, ud, "GUIRoot", 0, memo);
            return 1;
        }

		public static void Register(IntPtr L)
		{
			LuaDLL.lua_newtable(L);
			LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(GetUIRootObj));
			LuaDLL.lua_setfield(L, -2, "GetUIRootObj");
			LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(GetUIRoot));
			LuaDLL.lua_setfield(L, -2, "GetUIRoot");
			LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(GetCameraObj));
			LuaDLL.lua_setfield(L, -2, "GetCameraObj");
			LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(GetCamera));
			LuaDLL.lua_setfield(L, -2, "GetCamera");
			LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(GetUICamera));
			LuaDLL.lua_setfield(L, -2, "GetUICamera");
			LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(LuaStatic.removeGameObjectFrameCache));
			LuaDLL.lua_setfield(L, -2, "unbind");
			// One copy becomes mtGUIRoot, and the other gives the proxy mtpGUIRoot its __index
			// before the last pop clears the stack.
			LuaDLL.lua_pushvalue(L, -1);
			LuaDLL.lua_setglobal(L, "mtGUIRoot");
			LuaDLL.lua_newtable(L);
			LuaDLL.lua_pushvalue(L, -2);
			LuaDLL.lua_setfield(L, -2, "__index");
			LuaDLL.lua_setglobal(L, "mtpGUIRoot");
			LuaDLL.lua_pop(L, 1);
		}

		public static void SetMtLink(IntPtr L)
		{
			// This code gives mtGUIRoot no metatable, so lookups through it find only the
			// functions Register put there.
			LuaDLL.lua_getglobal(L, "mtGUIRoot");
			LuaDLL.lua_newtable(L);
			LuaDLL.lua_pushstring(L, "GUIRoot");
			LuaDLL.lua_setfield(L, -2, "name");
			LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(LuaStatic.GameObjectGC));
			LuaDLL.lua_setfield(L, -2, "__gc");
			LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(__towatch));
			LuaDLL.lua_setfield(L, -2, "__towatch");
			LuaDLL.lua_newtable(L);

			// The call is createcstable(mtGUIRoot, class table, empty table), because each
			// pushvalue(-4) reaches the next table after the previous push shifted the indices.
			LuaDLL.lua_getglobal(L, "createcstable");
			LuaDLL.lua_pushvalue(L, -4);
			LuaDLL.lua_pushvalue(L, -4);
			LuaDLL.lua_pushvalue(L, -4);
			LuaDLL.lua_pcall(L, 3, 0, 0);

			// The empty table becomes the class table's metatable, the class table is published as
			// GUIRoot, and the pop removes mtGUIRoot.
			LuaDLL.lua_setmetatable(L, -2);
			LuaDLL.lua_setglobal(L, "GUIRoot");
			LuaDLL.lua_pop(L, 1);
		}
	}

}
