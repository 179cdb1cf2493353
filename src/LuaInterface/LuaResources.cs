/*
 * Lets Lua call UnityEngine.Resources.Load, UnloadAsset and UnloadUnusedAssets. Register publishes
 * the function table as mtResources and an __index wrapper as mtpResources, and SetMtLink then
 * reads mtResources back to build the global Resources table through createcstable. Results go
 * back to Lua through LuaStatic.addGameObject2Lua, tagged with a type name string.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace LuaInterface {
    public  class LuaResources {

    
        public LuaResources() {
        }
        public static readonly Dictionary<Int64, object> objs = LuaStatic.objs;

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int Load(IntPtr L) {
            string val3 = null;
            // Argument 1 is the resource path.
            val3 = LuaDLL.lua_tostring(L, 1);
            var val1 = UnityEngine.Resources.Load(val3);
            // The tag defaults to the runtime type name of the loaded object, and a string in
            // argument 2 replaces it; for example, Load(path, "Texture2D") tags the result
            // Texture2D whatever its class.
            string strType = val1 == null ? String.Empty : val1.GetType().Name;
            if (LuaDLL.lua_isstring(L, 2)) {
                strType = LuaDLL.lua_tostring(L, 2);
            }
            // A failed load still pushes one value, with an empty tag, so the function returns 1
            // either way.
            if (val1 == null) {
                LuaStatic.addGameObject2Lua(L, null, String.Empty);
            } else {
                LuaStatic.addGameObject2Lua(L, val1, strType);
            }
            return 1;
        }

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int UnloadAsset(IntPtr L) {
            UnityEngine.Object val16 = null;
            // A nil or missing argument passes null to Resources.UnloadAsset; otherwise argument 1
            // is unwrapped and cast to UnityEngine.Object.
            if (!LuaDLL.lua_isnoneornil(L, 1)) {
                val16 = (UnityEngine.Object)Funcs.GetObj(L, 1);
            } else {
                val16 = null;
            }
            UnityEngine.Resources.UnloadAsset(val16);
            return 0;
        }

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int UnloadUnusedAssets(IntPtr L) {
            var val2 = UnityEngine.Resources.UnloadUnusedAssets();
            // There is no path argument here, so the optional tag override is argument 1 rather
            // than 2; the pushed value is the operation object Unity returns.
            string strType = val2 == null ? String.Empty : val2.GetType().Name;
            if (LuaDLL.lua_isstring(L, 1)) {
                strType = LuaDLL.lua_tostring(L, 1);
            }
            if (val2 == null) {
                LuaStatic.addGameObject2Lua(L, null, String.Empty);
            } else {
                LuaStatic.addGameObject2Lua(L, val2, strType);
            }
            return 1;
        }

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int __towatch(IntPtr L) {
            // The as-cast yields null when argument 1 is not a Resources instance; in that case a
            // Lua error with a traceback is raised instead of a dump.
            UnityEngine.Resources obj = Funcs.GetObj(L, 1) as UnityEngine.Resources;
            if (obj == null) {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }
            Dictionary<object, Boolean> _initedTabs = new Dictionary<object, bool>();
            LuaDLL.lua_newtable(L);
            LuaDump.DumpValue(L, obj, "Resources", 0, _initedTabs);
            return 1;
        }

        public static void Register(IntPtr L) {
            LuaDLL.lua_newtable(L);
            LuaDLL.lua_pushstdcallcfunction(L, Load);
            LuaDLL.lua_setfield(L, -2, "Load");
            LuaDLL.lua_pushstdcallcfunction(L, UnloadAsset);
            LuaDLL.lua_setfield(L, -2, "UnloadAsset");
            LuaDLL.lua_pushstdcallcfunction(L, UnloadUnusedAssets);
            LuaDLL.lua_setfield(L, -2, "UnloadUnusedAssets");
            LuaDLL.lua_pushstdcallcfunction(L, LuaStatic.removeGameObjectFrameCache);
            LuaDLL.lua_setfield(L, -2, "unbind");
            // The copy is kept for the __index field below, and the closing pop leaves the stack
            // as it was before Register.
            LuaDLL.lua_pushvalue(L, -1);
            LuaDLL.lua_setglobal(L, "mtResources");
            LuaDLL.lua_newtable(L);
            LuaDLL.lua_pushvalue(L, -2);
            LuaDLL.lua_setfield(L, -2, "__index");
            LuaDLL.lua_setglobal(L, "mtpResources");
            LuaDLL.lua_pop(L, 1);
        }

        public static void SetMtLink(IntPtr L) {
            // Unlike the value-type bindings, no metatable is set on mtResources here before
            // createcstable runs.
            LuaDLL.lua_getglobal(L, "mtResources");
            LuaDLL.lua_newtable(L);
            LuaDLL.lua_pushstring(L, "Resources");
            LuaDLL.lua_setfield(L, -2, "name");
            LuaDLL.lua_pushstdcallcfunction(L, LuaStatic.GameObjectGC);
            LuaDLL.lua_setfield(L, -2, "__gc");
            LuaDLL.lua_pushstdcallcfunction(L, __towatch);
            LuaDLL.lua_setfield(L, -2, "__towatch");
            LuaDLL.lua_newtable(L);
            // Called as createcstable(mtResources, named table, new table), because each
            // pushvalue(-4) reaches back past the copies already pushed.
            LuaDLL.lua_getglobal(L, "createcstable");
            LuaDLL.lua_pushvalue(L, -4);
            LuaDLL.lua_pushvalue(L, -4);
            LuaDLL.lua_pushvalue(L, -4);
            LuaDLL.lua_pcall(L, 3, 0, 0);
            // The new table becomes the metatable of the named table, which is stored as global
            // Resources; the final pop drops mtResources.
            LuaDLL.lua_setmetatable(L, -2);
            LuaDLL.lua_setglobal(L, "Resources");
            LuaDLL.lua_pop(L, 1);
        }
    }
}
