/*
 * Binds UITooltip to Lua with instance getters and setters for uiCamera, text, background,
 * appearSpeed and scalingTransitions, plus an instance __towatch dump. It also binds a static
 * visibility getter, a static ShowText, and get_isnil, which checks whether the userdata's
 * component is still alive. Instance callbacks resolve Lua argument 1 to the component with
 * Funcs.GetObj and raise a Lua error with a traceback when it is missing or destroyed. Register
 * publishes the method table as the global mtUITooltip and its __index proxy as mtpUITooltip.
 * SetMtLink must come after Register because it reads mtUITooltip and then creates the global
 * UITooltip through the Lua function createcstable.
 */
using LuaInterface;
using System;
using System.Collections.Generic;
using LuaDLL = LuaInterface.LuaDLL;

namespace LuaInterface
{
    public class LuaUITooltip
    {
        /// <summary>
        /// Refers to the dictionary object that LuaStatic.objs held when this class was
        /// initialized, so get_isnil sees entries added through LuaStatic.objs.
        /// </summary>
        public static readonly Dictionary<long, object> objs = LuaStatic.objs;
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_uiCamera(IntPtr L)
        {
            UITooltip self = Funcs.GetObj(L, 1) as UITooltip;
            // Casting both sides to UnityEngine.Object makes == use Unity's overload, so a
            // destroyed UITooltip is treated like null. The as cast also yields null when argument
            // 1 is another type.
            if ((UnityEngine.Object)self == (UnityEngine.Object)null)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }
            if ((UnityEngine.Object)self.uiCamera == (UnityEngine.Object)null)
            {
                // A missing camera is still pushed through addGameObject2Lua, with an empty type
                // name, so the getter leaves a result for its return of 1.
                LuaStatic.addGameObject2Lua(L, (UnityEngine.Object) null, string.Empty);
            }
            else
            {
                LuaStatic.addGameObject2Lua(L, (UnityEngine.Object) self.uiCamera, "Camera");
            }
            return 1;
        }

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_uiCamera(IntPtr L)
        {
            UITooltip self = Funcs.GetObj(L, 1) as UITooltip;
            if ((UnityEngine.Object)self == (UnityEngine.Object)null)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }
            // Passing nil, or no second argument, clears the field. Anything else goes through a
            // direct cast, so an object that is not a Camera throws InvalidCastException instead
            // of being stored.
            if (!LuaDLL.lua_isnoneornil(L, 2))
            {
                self.uiCamera = (UnityEngine.Camera)Funcs.GetObj(L, 2);
            }
            else
            {
                self.uiCamera = null;
            }
            return 0;
        }

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_text(IntPtr L)
        {
            UITooltip self = Funcs.GetObj(L, 1) as UITooltip;
            if ((UnityEngine.Object)self == (UnityEngine.Object)null)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }
            if ((UnityEngine.Object)self.text == (UnityEngine.Object)null)
            {
                LuaStatic.addGameObject2Lua(L, (UnityEngine.Object) null, string.Empty);
            }
            else
            {
                LuaStatic.addGameObject2Lua(L, (UnityEngine.Object) self.text, "UILabel");
            }
            return 1;
        }

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_text(IntPtr L)
        {
            UITooltip self = Funcs.GetObj(L, 1) as UITooltip;
            if ((UnityEngine.Object)self == (UnityEngine.Object)null)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }
            if (!LuaDLL.lua_isnoneornil(L, 2))
            {
                self.text = (UILabel)Funcs.GetObj(L, 2);
            }
            else
            {
                self.text = null;
            }
            return 0;
        }

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_background(IntPtr L)
        {
            UITooltip self = Funcs.GetObj(L, 1) as UITooltip;
            if ((UnityEngine.Object)self == (UnityEngine.Object)null)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }
            if ((UnityEngine.Object)self.background == (UnityEngine.Object)null)
            {
                LuaStatic.addGameObject2Lua(L, (UnityEngine.Object) null, string.Empty);
            }
            else
            {
                LuaStatic.addGameObject2Lua(L, (UnityEngine.Object) self.background, "UISprite");
            }
            return 1;
        }

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_background(IntPtr L)
        {
            UITooltip self = Funcs.GetObj(L, 1) as UITooltip;
            if ((UnityEngine.Object)self == (UnityEngine.Object)null)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }
            if (!LuaDLL.lua_isnoneornil(L, 2))
            {
                self.background = (UISprite)Funcs.GetObj(L, 2);
            }
            else
            {
                self.background = null;
            }
            return 0;
        }

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_appearSpeed(IntPtr L)
        {
            UITooltip self = Funcs.GetObj(L, 1) as UITooltip;
            if ((UnityEngine.Object)self == (UnityEngine.Object)null)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }
            LuaDLL.lua_pushnumber(L, (double)self.appearSpeed);
            return 1;
        }

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_appearSpeed(IntPtr L)
        {
            UITooltip self = Funcs.GetObj(L, 1) as UITooltip;
            if ((UnityEngine.Object)self == (UnityEngine.Object)null)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }
            // lua_tonumber yields 0 for a value that is neither a number nor a numeric string, so
            // passing nil sets appearSpeed to 0, while 1.25 becomes 1.25f.
            self.appearSpeed = (float)LuaDLL.lua_tonumber(L, 2);
            return 0;
        }

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_scalingTransitions(IntPtr L)
        {
            UITooltip self = Funcs.GetObj(L, 1) as UITooltip;
            if ((UnityEngine.Object)self == (UnityEngine.Object)null)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }
            LuaDLL.lua_pushboolean(L, self.scalingTransitions);
            return 1;
        }

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_scalingTransitions(IntPtr L)
        {
            UITooltip self = Funcs.GetObj(L, 1) as UITooltip;
            if ((UnityEngine.Object)self == (UnityEngine.Object)null)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }
            // Lua truthiness applies: only nil and false give false, so passing 0 or a table sets
            // scalingTransitions to true.
            self.scalingTransitions = LuaDLL.lua_toboolean(L, 2);
            return 0;
        }

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_isVisible(IntPtr L)
        {
            // isVisible is read from the UITooltip type rather than an instance, so no argument is
            // checked and the call works with no component bound.
            LuaDLL.lua_pushboolean(L, UITooltip.isVisible);
            return 1;
        }

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int ShowText(IntPtr L)
        {
            string text = (string)null;
            // The text is read from index 1, so a call must pass the text first, as in
            // UITooltip.ShowText(text). A colon call would put the table or object there instead.
            // A number argument is converted, so 5 arrives as the string 5.
            text = LuaDLL.lua_tostring(L, 1);
            UITooltip.ShowText(text);
            return 0;
        }

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int __towatch(IntPtr L)
        {
            UITooltip self = Funcs.GetObj(L, 1) as UITooltip;
            if ((UnityEngine.Object)self == (UnityEngine.Object)null)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }
            // A fresh visited map is made for each call, so nothing recorded by an earlier dump
            // carries over. DumpValue runs with the new empty table on top of the stack, and the
            // value left on top is the one returned.
            Dictionary<object, bool> visited = new Dictionary<object, bool>();
            LuaDLL.lua_newtable(L);
            LuaDump.DumpValue(L, self, "UITooltip", 0, visited);
            return 1;
        }

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_isnil(IntPtr L)
        {
            IntPtr p = LuaDLL.lua_touserdata(L, 1);
            UITooltip obj = null;
            object o = null;
            // The lookup key is the raw userdata address from argument 1. An unknown address
            // reports true, and so does a known entry whose component was destroyed.
            if (objs.TryGetValue(p.ToInt64(), out o))
            {
                obj = (UITooltip)o;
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
            // Stack trace: the method table M is created and each callback is stored in it. A copy
            // of M is consumed by setglobal mtUITooltip. A new table P receives __index = M and is
            // consumed by setglobal mtpUITooltip, and the pop removes M, leaving the stack
            // unchanged. The unbind entry maps to LuaStatic.removeGameObjectFrameCache, not to a
            // UITooltip callback.
            LuaDLL.lua_newtable(L);
            LuaDLL.lua_pushstdcallcfunction(L, get_uiCamera);
            LuaDLL.lua_setfield(L, -2, "get_uiCamera");
            LuaDLL.lua_pushstdcallcfunction(L, set_uiCamera);
            LuaDLL.lua_setfield(L, -2, "set_uiCamera");
            LuaDLL.lua_pushstdcallcfunction(L, get_text);
            LuaDLL.lua_setfield(L, -2, "get_text");
            LuaDLL.lua_pushstdcallcfunction(L, set_text);
            LuaDLL.lua_setfield(L, -2, "set_text");
            LuaDLL.lua_pushstdcallcfunction(L, get_background);
            LuaDLL.lua_setfield(L, -2, "get_background");
            LuaDLL.lua_pushstdcallcfunction(L, set_background);
            LuaDLL.lua_setfield(L, -2, "set_background");
            LuaDLL.lua_pushstdcallcfunction(L, get_appearSpeed);
            LuaDLL.lua_setfield(L, -2, "get_appearSpeed");
            LuaDLL.lua_pushstdcallcfunction(L, set_appearSpeed);
            LuaDLL.lua_setfield(L, -2, "set_appearSpeed");
            LuaDLL.lua_pushstdcallcfunction(L, get_scalingTransitions);
            LuaDLL.lua_setfield(L, -2, "get_scalingTransitions");
            LuaDLL.lua_pushstdcallcfunction(L, set_scalingTransitions);
            LuaDLL.lua_setfield(L, -2, "set_scalingTransitions");
            LuaDLL.lua_pushstdcallcfunction(L, get_isVisible);
            LuaDLL.lua_setfield(L, -2, "get_isVisible");
            LuaDLL.lua_pushstdcallcfunction(L, ShowText);
            LuaDLL.lua_setfield(L, -2, "ShowText");
            LuaDLL.lua_pushstdcallcfunction(L, get_isnil);
            LuaDLL.lua_setfield(L, -2, "get_isnil");
            LuaDLL.lua_pushstdcallcfunction(L, LuaStatic.removeGameObjectFrameCache);
            LuaDLL.lua_setfield(L, -2, "unbind");
            LuaDLL.lua_pushvalue(L, -1);
            LuaDLL.lua_setglobal(L, "mtUITooltip");
            LuaDLL.lua_newtable(L);
            LuaDLL.lua_pushvalue(L, -2);
            LuaDLL.lua_setfield(L, -2, "__index");
            LuaDLL.lua_setglobal(L, "mtpUITooltip");
            LuaDLL.lua_pop(L, 1);
        }

        public static void SetMtLink(IntPtr L)
        {
            // Both globals must already exist: mtUITooltip from Register and mtpMonoBehaviour from
            // the MonoBehaviour binding. Setting the proxy as the metatable lets keys missing from
            // mtUITooltip fall back to the proxy's __index.
            LuaDLL.lua_getglobal(L, "mtUITooltip");
            LuaDLL.lua_getglobal(L, "mtpMonoBehaviour");
            LuaDLL.lua_setmetatable(L, -2);
            LuaDLL.lua_newtable(L);
            LuaDLL.lua_pushstring(L, "UITooltip");
            LuaDLL.lua_setfield(L, -2, "name");
            LuaDLL.lua_pushstdcallcfunction(L, LuaStatic.GameObjectGC);
            LuaDLL.lua_setfield(L, -2, "__gc");
            LuaDLL.lua_pushstdcallcfunction(L, __towatch);
            LuaDLL.lua_setfield(L, -2, "__towatch");
            LuaDLL.lua_newtable(L);
            LuaDLL.lua_getglobal(L, "createcstable");
            // Before these pushes the stack holds mtUITooltip, the name table, the new table and
            // createcstable. Each push adds one slot, so the three reads at -4 fetch those three
            // tables in order. createcstable therefore receives (mtUITooltip, name table, new
            // table).
            LuaDLL.lua_pushvalue(L, -4);
            LuaDLL.lua_pushvalue(L, -4);
            LuaDLL.lua_pushvalue(L, -4);
            // On success, pcall pops the function and its three arguments and keeps no results,
            // leaving mtUITooltip, the name table and the new table for the next steps.
            LuaDLL.lua_pcall(L, 3, 0, 0);
            // The class table becomes the metatable of the table holding name, __gc and
            // __towatch, which becomes the global UITooltip.
            LuaDLL.lua_setmetatable(L, -2);
            LuaDLL.lua_setglobal(L, "UITooltip");
            // Pops mtUITooltip, which was left under that table.
            LuaDLL.lua_pop(L, 1);
        }
    }
}
