/*
 * Binds CGLuaEventScreenTint to Lua. SetUISprite forwards a UISprite or null, get_isnil reports
 * dead handles and __towatch dumps the object. Register publishes the method table under
 * mtCGLuaEventScreenTint and mtpCGLuaEventScreenTint. SetMtLink then chains it to mtpCGLuaEvent
 * and stores the class table under CGLuaEventScreenTint.
 */
using System;
using System.Collections.Generic;
namespace LuaInterface
{
    public class LuaCGLuaEventScreenTint
    {
        public static readonly Dictionary<long, object> objs = LuaStatic.objs;
        [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        public static int SetUISprite(IntPtr L)
        {
            CGLuaEventScreenTint cGLuaEventScreenTint = Funcs.GetObj(L, 1) as CGLuaEventScreenTint;

            // A destroyed Unity object compares equal to null here, so stale handles raise
            // 'nullobj call' instead of reaching SetUISprite.
            if ((UnityEngine.Object)cGLuaEventScreenTint == null)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }

            UISprite sprite;

            // Only nil or none yields null; any other value has to be a UISprite or the cast
            // throws.
            if (!LuaDLL.lua_isnoneornil(L, 2))
            {
                sprite = (UISprite)Funcs.GetObj(L, 2);
            }
            else
            {
                sprite = null;
            }

            cGLuaEventScreenTint.SetUISprite(sprite);
            // No values are returned to Lua.
            return 0;
        }
        [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        public static int __towatch(IntPtr L)
        {
            CGLuaEventScreenTint cGLuaEventScreenTint = Funcs.GetObj(L, 1) as
            CGLuaEventScreenTint;

            if ((UnityEngine.Object)cGLuaEventScreenTint == null)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }

            Dictionary<object, bool> visited = new Dictionary<object, bool>();
            // The new table is pushed before DumpValue runs, and it is the one value returned.
            LuaDLL.lua_newtable(L);
            LuaDump.DumpValue(L, cGLuaEventScreenTint, "CGLuaEventScreenTint", 0, visited);
            return 1;
        }
        [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        public static int get_isnil(IntPtr L)
        {
            // lua_touserdata yields a null pointer for a non-userdata argument, which becomes key
            // 0 after ToInt64.
            IntPtr userData = LuaDLL.lua_touserdata(L, 1);
            CGLuaEventScreenTint target = null;
            object value = null;

            // Returns true both for a handle with no entry and for an entry whose object has been
            // destroyed.
            if (objs.TryGetValue(userData.ToInt64(), out value))
            {
                target = (CGLuaEventScreenTint)value;
                LuaDLL.lua_pushboolean(L, (UnityEngine.Object)target == null);
            }
            else
            {
                LuaDLL.lua_pushboolean(L, true);
            }

            return 1;
        }
        public static void Register(IntPtr L)
        {
            // The method table stays at the bottom of the stack while each setfield(-2) pops one
            // function into it.
            LuaDLL.lua_newtable(L);
            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(SetUISprite));
            LuaDLL.lua_setfield(L, -2, "SetUISprite");
            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(get_isnil));
            LuaDLL.lua_setfield(L, -2, "get_isnil");
            LuaDLL.lua_pushstdcallcfunction(L, new
            LuaCSFunction(LuaStatic.removeGameObjectFrameCache));
            LuaDLL.lua_setfield(L, -2, "unbind");
            LuaDLL.lua_pushvalue(L, -1);
            LuaDLL.lua_setglobal(L, "mtCGLuaEventScreenTint");
            // The second table holds only __index, pointing at the method table, and is published
            // as the mtp global.
            LuaDLL.lua_newtable(L);
            LuaDLL.lua_pushvalue(L, -2);
            LuaDLL.lua_setfield(L, -2, "__index");
            LuaDLL.lua_setglobal(L, "mtpCGLuaEventScreenTint");
            // Pops the remaining method table so the stack ends as it began.
            LuaDLL.lua_pop(L, 1);
        }

        public static void SetMtLink(IntPtr L)
        {
            LuaDLL.lua_getglobal(L, "mtCGLuaEventScreenTint");
            LuaDLL.lua_getglobal(L, "mtpCGLuaEvent");
            // Pops mtpCGLuaEvent, leaving the method table on top with that metatable.
            LuaDLL.lua_setmetatable(L, -2);
            // The named table gets name, a __gc handler shared through LuaStatic.GameObjectGC and
            // __towatch, then goes to the class-name global.
            LuaDLL.lua_newtable(L);
            LuaDLL.lua_pushstring(L, "CGLuaEventScreenTint");
            LuaDLL.lua_setfield(L, -2, "name");
            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(LuaStatic.GameObjectGC));
            LuaDLL.lua_setfield(L, -2, "__gc");
            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(__towatch));
            LuaDLL.lua_setfield(L, -2, "__towatch");
            LuaDLL.lua_newtable(L);
            LuaDLL.lua_getglobal(L, "createcstable");
            LuaDLL.lua_pushvalue(L, -4);
            LuaDLL.lua_pushvalue(L, -4);
            LuaDLL.lua_pushvalue(L, -4);
            LuaDLL.lua_pcall(L, 3, 0, 0);
            LuaDLL.lua_setmetatable(L, -2);
            LuaDLL.lua_setglobal(L, "CGLuaEventScreenTint");
            LuaDLL.lua_pop(L, 1);
        }
    }
}
