/*
 * Binds CGLuaEventUITween to Lua. SetTweenTransform forwards a Transform or null, get_isnil checks
 * whether a handle is still alive and __towatch dumps the object. Register publishes the method
 * table twice, directly and as the __index of a second table. SetMtLink reads it back, links it to
 * mtpCGLuaEvent and builds the class table.
 */
using System;
using System.Collections.Generic;
namespace LuaInterface
{
    public class LuaCGLuaEventUITween
    {
        public static readonly Dictionary<long, object> objs = LuaStatic.objs;
        [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        public static int SetTweenTransform(IntPtr L)
        {
            CGLuaEventUITween cGLuaEventUITween = Funcs.GetObj(L, 1) as CGLuaEventUITween;

            // Fails for a wrong-type argument, a null one, or a destroyed Unity object, and raises
            // a Lua error instead.
            if ((UnityEngine.Object)cGLuaEventUITween == null)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }

            UnityEngine.Transform tweenTransform;

            // nil or none clears the argument to null; otherwise it must be a Transform, or the
            // cast throws.
            if (!LuaDLL.lua_isnoneornil(L, 2))
            {
                tweenTransform = (UnityEngine.Transform)Funcs.GetObj(L, 2);
            }
            else
            {
                tweenTransform = null;
            }

            cGLuaEventUITween.SetTweenTransform(tweenTransform);
            // Zero results go back to Lua.
            return 0;
        }
        [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        public static int __towatch(IntPtr L)
        {
            CGLuaEventUITween cGLuaEventUITween = Funcs.GetObj(L, 1) as
            CGLuaEventUITween;

            if ((UnityEngine.Object)cGLuaEventUITween == null)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }

            Dictionary<object, bool> visited = new Dictionary<object, bool>();
            // The table pushed here is what Lua receives, hence the return of 1.
            LuaDLL.lua_newtable(L);
            LuaDump.DumpValue(L, cGLuaEventUITween, "CGLuaEventUITween", 0, visited);
            return 1;
        }
        [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        public static int get_isnil(IntPtr L)
        {
            IntPtr userData = LuaDLL.lua_touserdata(L, 1);
            CGLuaEventUITween target = null;
            object value = null;

            // A userdata address with no entry gives true. So does a stored object that Unity has
            // destroyed.
            if (objs.TryGetValue(userData.ToInt64(), out value))
            {
                target = (CGLuaEventUITween)value;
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
            LuaDLL.lua_newtable(L);
            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(SetTweenTransform));
            LuaDLL.lua_setfield(L, -2, "SetTweenTransform");
            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(get_isnil));
            LuaDLL.lua_setfield(L, -2, "get_isnil");
            LuaDLL.lua_pushstdcallcfunction(L, new
            LuaCSFunction(LuaStatic.removeGameObjectFrameCache));
            LuaDLL.lua_setfield(L, -2, "unbind");
            // The copy lets setglobal publish the method table while a reference stays on the
            // stack for the __index step.
            LuaDLL.lua_pushvalue(L, -1);
            LuaDLL.lua_setglobal(L, "mtCGLuaEventUITween");
            LuaDLL.lua_newtable(L);
            LuaDLL.lua_pushvalue(L, -2);
            LuaDLL.lua_setfield(L, -2, "__index");
            LuaDLL.lua_setglobal(L, "mtpCGLuaEventUITween");
            // Drops the method table, leaving the stack balanced.
            LuaDLL.lua_pop(L, 1);
        }

        public static void SetMtLink(IntPtr L)
        {
            LuaDLL.lua_getglobal(L, "mtCGLuaEventUITween");
            // Pops mtpCGLuaEvent into the method table's metatable, so lookups that miss continue
            // there.
            LuaDLL.lua_getglobal(L, "mtpCGLuaEvent");
            LuaDLL.lua_setmetatable(L, -2);
            LuaDLL.lua_newtable(L);
            LuaDLL.lua_pushstring(L, "CGLuaEventUITween");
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
            // Calls createcstable with the three tables and keeps no results. The fresh table then
            // becomes the named table's metatable, and the named table is stored as
            // CGLuaEventUITween.
            LuaDLL.lua_pcall(L, 3, 0, 0);
            LuaDLL.lua_setmetatable(L, -2);
            LuaDLL.lua_setglobal(L, "CGLuaEventUITween");
            LuaDLL.lua_pop(L, 1);
        }
    }
}
