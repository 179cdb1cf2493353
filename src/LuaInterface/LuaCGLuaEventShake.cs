/*
 * Binds CGLuaEventShake to Lua, exposing Shake along with get_isnil, unbind and __towatch. Shake
 * unpacks a target GameObject, a Vector3 strength and a float duration from the Lua stack before
 * forwarding them. Register and SetMtLink split the table setup, and SetMtLink relies on the
 * mtCGLuaEventShake global that Register creates.
 */
using System;
using System.Collections.Generic;
namespace LuaInterface
{
    public class LuaCGLuaEventShake
    {
        public static readonly Dictionary<long, object> objs = LuaStatic.objs;
        [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        public static int Shake(IntPtr L)
        {
            CGLuaEventShake cGLuaEventShake = Funcs.GetObj(L, 1) as CGLuaEventShake;

            // Unity's == treats destroyed objects as null, so this guard also rejects handles
            // whose object is gone.
            if ((UnityEngine.Object)cGLuaEventShake == null)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }

            UnityEngine.GameObject target;

            // Passing nil for the target forwards null; a non-nil non-GameObject value makes the
            // cast throw.
            if (!LuaDLL.lua_isnoneornil(L, 2))
            {
                target = (UnityEngine.GameObject)Funcs.GetObj(L, 2);
            }
            else
            {
                target = null;
            }

            UnityEngine.Vector3 strength = new UnityEngine.Vector3();
            UnityEngine.Vector3 vector = new UnityEngine.Vector3();
            // Argument 3 is turned into a Vector3 by LuaStatic.ReadVector3FromLua and then copied
            // into strength.
            vector = LuaStatic.ReadVector3FromLua(L, 3);
            strength = vector;
            float duration = 0;
            // Argument 4 is read with lua_tonumber, so a missing or non-numeric duration becomes
            // 0.
            duration = (float)LuaDLL.lua_tonumber(L, 4);
            cGLuaEventShake.Shake(target, strength, (float)duration);
            return 0;
        }
        [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        public static int __towatch(IntPtr L)
        {
            CGLuaEventShake cGLuaEventShake = Funcs.GetObj(L, 1) as CGLuaEventShake;

            if ((UnityEngine.Object)cGLuaEventShake == null)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }

            // Each dump starts with an empty visited map and depth 0, under the type name
            // CGLuaEventShake.
            Dictionary<object, bool> visited = new Dictionary<object, bool>();
            LuaDLL.lua_newtable(L);
            LuaDump.DumpValue(L, cGLuaEventShake, "CGLuaEventShake", 0, visited);
            return 1;
        }
        [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        public static int get_isnil(IntPtr L)
        {
            IntPtr userData = LuaDLL.lua_touserdata(L, 1);
            CGLuaEventShake target = null;
            object value = null;

            // The address of the userdata at index 1 is the lookup key. Unknown keys and destroyed
            // objects both push true, and nothing here raises an error.
            if (objs.TryGetValue(userData.ToInt64(), out value))
            {
                target = (CGLuaEventShake)value;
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
            // Shake, get_isnil and unbind are stored in the method table that Lua code later
            // reaches through __index.
            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(Shake));
            LuaDLL.lua_setfield(L, -2, "Shake");
            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(get_isnil));
            LuaDLL.lua_setfield(L, -2, "get_isnil");
            LuaDLL.lua_pushstdcallcfunction(L, new
            LuaCSFunction(LuaStatic.removeGameObjectFrameCache));
            LuaDLL.lua_setfield(L, -2, "unbind");
            // This duplicate lets setglobal consume one reference while the method table stays
            // available for __index.
            LuaDLL.lua_pushvalue(L, -1);
            LuaDLL.lua_setglobal(L, "mtCGLuaEventShake");
            LuaDLL.lua_newtable(L);
            LuaDLL.lua_pushvalue(L, -2);
            LuaDLL.lua_setfield(L, -2, "__index");
            LuaDLL.lua_setglobal(L, "mtpCGLuaEventShake");
            LuaDLL.lua_pop(L, 1);
        }

        public static void SetMtLink(IntPtr L)
        {
            LuaDLL.lua_getglobal(L, "mtCGLuaEventShake");
            // Linking to mtpCGLuaEvent lets method lookups that miss this table continue through
            // that table's __index.
            LuaDLL.lua_getglobal(L, "mtpCGLuaEvent");
            LuaDLL.lua_setmetatable(L, -2);
            LuaDLL.lua_newtable(L);
            LuaDLL.lua_pushstring(L, "CGLuaEventShake");
            LuaDLL.lua_setfield(L, -2, "name");
            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(LuaStatic.GameObjectGC));
            LuaDLL.lua_setfield(L, -2, "__gc");
            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(__towatch));
            LuaDLL.lua_setfield(L, -2, "__towatch");
            LuaDLL.lua_newtable(L);
            // createcstable is called with the method table, the named table and a fresh table,
            // each copied from four slots down.
            LuaDLL.lua_getglobal(L, "createcstable");
            LuaDLL.lua_pushvalue(L, -4);
            LuaDLL.lua_pushvalue(L, -4);
            LuaDLL.lua_pushvalue(L, -4);
            LuaDLL.lua_pcall(L, 3, 0, 0);
            // Sets the fresh table as the named table's metatable, then stores the named table as
            // CGLuaEventShake.
            LuaDLL.lua_setmetatable(L, -2);
            LuaDLL.lua_setglobal(L, "CGLuaEventShake");
            LuaDLL.lua_pop(L, 1);
        }
    }
}
