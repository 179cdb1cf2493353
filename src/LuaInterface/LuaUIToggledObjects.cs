/*
 * Exposes UIToggledObjects components to Lua through static callbacks that take the component as
 * Lua argument 1. Register builds the method table and publishes it as the global
 * mtUIToggledObjects, plus a proxy global mtpUIToggledObjects whose __index points at it.
 * SetMtLink needs Register to have run first: it chains the method table to mtpMonoBehaviour and
 * builds the global UIToggledObjects. Callbacks that need the component raise a Lua error when it
 * is missing or destroyed.
 */
using LuaInterface;
using System;
using System.Collections.Generic;
using LuaDLL = LuaInterface.LuaDLL;

namespace LuaInterface
{
    public class LuaUIToggledObjects
    {
        public static readonly Dictionary<long, object> objs = LuaStatic.objs;
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int Toggle(IntPtr L)
        {
            UIToggledObjects self = Funcs.GetObj(L, 1) as UIToggledObjects;
            // The casts make == use Unity's comparison, so a destroyed component counts as null.
            // An argument that is not a UIToggledObjects also counts as null, because the as cast
            // turns it into null.
            if ((UnityEngine.Object)self == (UnityEngine.Object)null)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }
            self.Toggle();
            return 0;
        }

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int __towatch(IntPtr L)
        {
            UIToggledObjects self = Funcs.GetObj(L, 1) as UIToggledObjects;
            if ((UnityEngine.Object)self == (UnityEngine.Object)null)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }
            Dictionary<object, bool> visited = new Dictionary<object, bool>();
            LuaDLL.lua_newtable(L);
            LuaDump.DumpValue(L, self, "UIToggledObjects", 0, visited);
            return 1;
        }

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_isnil(IntPtr L)
        {
            IntPtr p = LuaDLL.lua_touserdata(L, 1);
            UIToggledObjects obj = null;
            object o = null;
            // The lookup is keyed by the userdata address. An address with no entry reports true,
            // and so does an entry whose component was destroyed, through Unity's null comparison.
            if (objs.TryGetValue(p.ToInt64(), out o))
            {
                obj = (UIToggledObjects)o;
                LuaDLL.lua_pushboolean(L, (UnityEngine.Object)obj == (UnityEngine.Object)null);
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
            LuaDLL.lua_pushstdcallcfunction(L, Toggle);
            LuaDLL.lua_setfield(L, -2, "Toggle");
            LuaDLL.lua_pushstdcallcfunction(L, get_isnil);
            LuaDLL.lua_setfield(L, -2, "get_isnil");
            LuaDLL.lua_pushstdcallcfunction(L, LuaStatic.removeGameObjectFrameCache);
            LuaDLL.lua_setfield(L, -2, "unbind");
            // The duplicate lets setglobal consume one copy while the method table stays on the
            // stack for the __index field. The final pop removes it, leaving the stack as it was.
            LuaDLL.lua_pushvalue(L, -1);
            LuaDLL.lua_setglobal(L, "mtUIToggledObjects");
            LuaDLL.lua_newtable(L);
            LuaDLL.lua_pushvalue(L, -2);
            LuaDLL.lua_setfield(L, -2, "__index");
            LuaDLL.lua_setglobal(L, "mtpUIToggledObjects");
            LuaDLL.lua_pop(L, 1);
        }

        public static void SetMtLink(IntPtr L)
        {
            LuaDLL.lua_getglobal(L, "mtUIToggledObjects");
            LuaDLL.lua_getglobal(L, "mtpMonoBehaviour");
            LuaDLL.lua_setmetatable(L, -2);
            LuaDLL.lua_newtable(L);
            LuaDLL.lua_pushstring(L, "UIToggledObjects");
            LuaDLL.lua_setfield(L, -2, "name");
            LuaDLL.lua_pushstdcallcfunction(L, LuaStatic.GameObjectGC);
            LuaDLL.lua_setfield(L, -2, "__gc");
            LuaDLL.lua_pushstdcallcfunction(L, __towatch);
            LuaDLL.lua_setfield(L, -2, "__towatch");
            LuaDLL.lua_newtable(L);
            LuaDLL.lua_getglobal(L, "createcstable");
            LuaDLL.lua_pushvalue(L, -4);
            LuaDLL.lua_pushvalue(L, -4);
            LuaDLL.lua_pushvalue(L, -4);
            LuaDLL.lua_pcall(L, 3, 0, 0);
            LuaDLL.lua_setmetatable(L, -2);
            LuaDLL.lua_setglobal(L, "UIToggledObjects");
            LuaDLL.lua_pop(L, 1);
        }
    }
}
