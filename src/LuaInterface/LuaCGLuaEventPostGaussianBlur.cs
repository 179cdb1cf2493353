/*
 * Binds CGLuaEventPostGaussianBlur to Lua. Register builds a method table with SetPostProcess,
 * get_isnil and unbind and publishes it as mtCGLuaEventPostGaussianBlur. It also publishes
 * mtpCGLuaEventPostGaussianBlur, whose __index is that table. SetMtLink later reads the method
 * table back, chains it to mtpCGLuaEvent and publishes the class table, so Register has to run
 * first. Both leave the Lua stack balanced.
 */
using System;
using System.Collections.Generic;
namespace LuaInterface
{
    public class LuaCGLuaEventPostGaussianBlur
    {
        public static readonly Dictionary<long, object> objs = LuaStatic.objs;
        [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        public static int SetPostProcess(IntPtr L)
        {
            CGLuaEventPostGaussianBlur cGLuaEventPostGaussianBlur = Funcs.GetObj(L, 1) as CGLuaEventPostGaussianBlur;

            // The cast makes == use Unity's overload, so a destroyed object fails here too and
            // raises a Lua error instead of being called.
            if ((UnityEngine.Object)cGLuaEventPostGaussianBlur == null)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }

            PostProcessGaussianBlur postProcess;

            // A nil or missing argument passes null; a non-nil value that is not a
            // PostProcessGaussianBlur makes the cast throw.
            if (!LuaDLL.lua_isnoneornil(L, 2))
            {
                postProcess = (PostProcessGaussianBlur)Funcs.GetObj(L, 2);
            }
            else
            {
                postProcess = null;
            }

            cGLuaEventPostGaussianBlur.SetPostProcess(postProcess);
            return 0;
        }
        [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        public static int __towatch(IntPtr L)
        {
            CGLuaEventPostGaussianBlur cGLuaEventPostGaussianBlur = Funcs.GetObj(L, 1) as
            CGLuaEventPostGaussianBlur;

            if ((UnityEngine.Object)cGLuaEventPostGaussianBlur == null)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }

            Dictionary<object, bool> visited = new Dictionary<object, bool>();
            LuaDLL.lua_newtable(L);
            LuaDump.DumpValue(L, cGLuaEventPostGaussianBlur, "CGLuaEventPostGaussianBlur",
            0, visited);
            return 1;
        }
        [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        public static int get_isnil(IntPtr L)
        {
            IntPtr userData = LuaDLL.lua_touserdata(L, 1);
            CGLuaEventPostGaussianBlur target = null;
            object value = null;

            // The userdata address keys the shared map. A missing entry and a destroyed object
            // both report true, so Lua can test a handle without the error the other methods
            // raise.
            if (objs.TryGetValue(userData.ToInt64(), out value))
            {
                target = (CGLuaEventPostGaussianBlur)value;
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
            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(SetPostProcess));
            LuaDLL.lua_setfield(L, -2, "SetPostProcess");
            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(get_isnil));
            LuaDLL.lua_setfield(L, -2, "get_isnil");
            LuaDLL.lua_pushstdcallcfunction(L, new
            LuaCSFunction(LuaStatic.removeGameObjectFrameCache));
            LuaDLL.lua_setfield(L, -2, "unbind");
            // This copy survives the setglobal pop, so the method table can still become __index
            // of the next table.
            LuaDLL.lua_pushvalue(L, -1);
            LuaDLL.lua_setglobal(L, "mtCGLuaEventPostGaussianBlur");
            LuaDLL.lua_newtable(L);
            LuaDLL.lua_pushvalue(L, -2);
            LuaDLL.lua_setfield(L, -2, "__index");
            LuaDLL.lua_setglobal(L, "mtpCGLuaEventPostGaussianBlur");
            LuaDLL.lua_pop(L, 1);
        }

        public static void SetMtLink(IntPtr L)
        {
            LuaDLL.lua_getglobal(L, "mtCGLuaEventPostGaussianBlur");
            LuaDLL.lua_getglobal(L, "mtpCGLuaEvent");
            // Pops mtpCGLuaEvent and makes it the method table's metatable, so names missing here
            // are looked up through it.
            LuaDLL.lua_setmetatable(L, -2);
            LuaDLL.lua_newtable(L);
            LuaDLL.lua_pushstring(L, "CGLuaEventPostGaussianBlur");
            LuaDLL.lua_setfield(L, -2, "name");
            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(LuaStatic.GameObjectGC));
            LuaDLL.lua_setfield(L, -2, "__gc");
            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(__towatch));
            LuaDLL.lua_setfield(L, -2, "__towatch");
            LuaDLL.lua_newtable(L);
            LuaDLL.lua_getglobal(L, "createcstable");
            // Each pushvalue(-4) reaches one slot deeper because the stack grows by one per copy.
            // createcstable therefore gets the method table, the named table and the fresh table,
            // in that order.
            LuaDLL.lua_pushvalue(L, -4);
            LuaDLL.lua_pushvalue(L, -4);
            LuaDLL.lua_pushvalue(L, -4);
            LuaDLL.lua_pcall(L, 3, 0, 0);
            // Pops the fresh table into the named table's metatable. The named table then becomes
            // the class-name global, and the last pop drops the method table.
            LuaDLL.lua_setmetatable(L, -2);
            LuaDLL.lua_setglobal(L, "CGLuaEventPostGaussianBlur");
            LuaDLL.lua_pop(L, 1);
        }
    }
}
