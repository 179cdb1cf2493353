/*
 * Exposes the fields of ECPlayerBlinkEye objects to Lua as static C-callable functions: paired
 * get_/set_ accessors, a nil check and a debug dump. Every accessor takes the object as Lua
 * argument 1 and resolves it through Funcs.GetObj; a missing object raises a Lua error with a
 * traceback. Register builds one method table and publishes it as the globals mtECPlayerBlinkEye
 * and mtpECPlayerBlinkEye. SetMtLink then chains that table to the MonoBehaviour tables and
 * creates the global ECPlayerBlinkEye table, so it must run after Register and after
 * mtpMonoBehaviour exists.
 */
using System;
using System.Collections.Generic;

namespace LuaInterface
{
    /// <summary>
    /// Stateless binding class; all members are static except the empty constructor.
    /// </summary>
    public class LuaECPlayerBlinkEye
    {
        public LuaECPlayerBlinkEye()
        {
        }

        /// <summary>
        /// Same dictionary instance as LuaStatic.objs, so get_isnil sees every entry the shared
        /// binding code adds or removes, keyed by the userdata address as a long.
        /// </summary>
        public static readonly Dictionary<long, object> objs = LuaStatic.objs;

        /// <summary>
        /// Accessors are invoked from native Lua code, hence the callback attribute; the int
        /// returned is the number of results left on the Lua stack.
        /// </summary>
        [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        public static int get_remain_interval(IntPtr L)
        {
            // The "as" cast yields null both when GetObj finds nothing and when argument 1 is some
            // other type, and both cases take the error path.
            ECPlayerBlinkEye obj = Funcs.GetObj(L, 1) as ECPlayerBlinkEye;
            if (obj == null)
            {
                // Traceback comes before lua_error so that the raised Lua error carries the call
                // stack together with the "nullobj call" message.
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }
            // The float field is widened to a Lua number, and the single pushed value is the one
            // result reported by return 1.
            LuaDLL.lua_pushnumber(L, obj.remain_interval);
            return 1;
        }
        [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        public static int set_remain_interval(IntPtr L)
        {
            ECPlayerBlinkEye obj = Funcs.GetObj(L, 1) as ECPlayerBlinkEye;
            if (obj == null)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }
            // Argument 2 is read as a Lua number and narrowed to float; a value Lua cannot convert
            // reads as 0, and a value like 0.1 is stored as the nearest float, 0.100000001.
            obj.remain_interval = (float)LuaDLL.lua_tonumber(L, 2);
            // Setters push nothing, so they report zero results.
            return 0;
        }
        [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        public static int get_blink_interval(IntPtr L)
        {
            ECPlayerBlinkEye obj = Funcs.GetObj(L, 1) as ECPlayerBlinkEye;
            if (obj == null)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }
            // Same pattern as get_remain_interval, reading blink_interval instead.
            LuaDLL.lua_pushnumber(L, obj.blink_interval);
            return 1;
        }
        [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        public static int set_blink_interval(IntPtr L)
        {
            ECPlayerBlinkEye obj = Funcs.GetObj(L, 1) as ECPlayerBlinkEye;
            if (obj == null)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }
            // Same conversion as set_remain_interval: a non-numeric argument stores 0 and doubles
            // lose precision to float.
            obj.blink_interval = (float)LuaDLL.lua_tonumber(L, 2);
            return 0;
        }
        [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        public static int get_open_path(IntPtr L)
        {
            ECPlayerBlinkEye obj = Funcs.GetObj(L, 1) as ECPlayerBlinkEye;
            if (obj == null)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }
            // Pushes the path as a Lua string; the field is returned exactly as stored, with no
            // lookup or validation.
            LuaDLL.lua_pushstring(L, obj.open_path);
            return 1;
        }
        [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        public static int set_open_path(IntPtr L)
        {
            ECPlayerBlinkEye obj = Funcs.GetObj(L, 1) as ECPlayerBlinkEye;
            if (obj == null)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }
            // lua_tostring also accepts a number argument, which Lua converts to its string form,
            // so passing 5 stores "5".
            obj.open_path = LuaDLL.lua_tostring(L, 2);
            return 0;
        }
        [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        public static int get_close_path(IntPtr L)
        {
            ECPlayerBlinkEye obj = Funcs.GetObj(L, 1) as ECPlayerBlinkEye;
            if (obj == null)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }
            // Mirror of get_open_path for close_path.
            LuaDLL.lua_pushstring(L, obj.close_path);
            return 1;
        }
        [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        public static int set_close_path(IntPtr L)
        {
            ECPlayerBlinkEye obj = Funcs.GetObj(L, 1) as ECPlayerBlinkEye;
            if (obj == null)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }
            // Mirror of set_open_path; numbers are converted to their string form.
            obj.close_path = LuaDLL.lua_tostring(L, 2);
            return 0;
        }
        [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        public static int get_mOpenPath(IntPtr L)
        {
            ECPlayerBlinkEye obj = Funcs.GetObj(L, 1) as ECPlayerBlinkEye;
            if (obj == null)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }
            // mOpenPath is a separate field from open_path, and each has its own getter and setter
            // here.
            LuaDLL.lua_pushstring(L, obj.mOpenPath);
            return 1;
        }
        [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        public static int set_mOpenPath(IntPtr L)
        {
            ECPlayerBlinkEye obj = Funcs.GetObj(L, 1) as ECPlayerBlinkEye;
            if (obj == null)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }
            // Writes only mOpenPath; open_path is left unchanged by this call.
            obj.mOpenPath = LuaDLL.lua_tostring(L, 2);
            return 0;
        }
        [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        public static int get_mClosePath(IntPtr L)
        {
            ECPlayerBlinkEye obj = Funcs.GetObj(L, 1) as ECPlayerBlinkEye;
            if (obj == null)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }
            // Reads mClosePath, which is independent of close_path in this binding.
            LuaDLL.lua_pushstring(L, obj.mClosePath);
            return 1;
        }
        [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        public static int set_mClosePath(IntPtr L)
        {
            ECPlayerBlinkEye obj = Funcs.GetObj(L, 1) as ECPlayerBlinkEye;
            if (obj == null)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }
            // Writes only mClosePath.
            obj.mClosePath = LuaDLL.lua_tostring(L, 2);
            return 0;
        }
        [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        public static int get_mBlinkInterval(IntPtr L)
        {
            ECPlayerBlinkEye obj = Funcs.GetObj(L, 1) as ECPlayerBlinkEye;
            if (obj == null)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }
            // mBlinkInterval is exposed separately from blink_interval; reading one does not touch
            // the other.
            LuaDLL.lua_pushnumber(L, obj.mBlinkInterval);
            return 1;
        }
        [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        public static int set_mBlinkInterval(IntPtr L)
        {
            ECPlayerBlinkEye obj = Funcs.GetObj(L, 1) as ECPlayerBlinkEye;
            if (obj == null)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }
            // Same float narrowing as the other numeric setters.
            obj.mBlinkInterval = (float)LuaDLL.lua_tonumber(L, 2);
            return 0;
        }
        [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        public static int get_mRemainInterval(IntPtr L)
        {
            ECPlayerBlinkEye obj = Funcs.GetObj(L, 1) as ECPlayerBlinkEye;
            if (obj == null)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }
            // Reads mRemainInterval, which is distinct from remain_interval.
            LuaDLL.lua_pushnumber(L, obj.mRemainInterval);
            return 1;
        }
        [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        public static int set_mRemainInterval(IntPtr L)
        {
            ECPlayerBlinkEye obj = Funcs.GetObj(L, 1) as ECPlayerBlinkEye;
            if (obj == null)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }
            // Writes only mRemainInterval; remain_interval is not updated by this call.
            obj.mRemainInterval = (float)LuaDLL.lua_tonumber(L, 2);
            return 0;
        }
        [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        public static int get_mNextBlinkTime(IntPtr L)
        {
            ECPlayerBlinkEye obj = Funcs.GetObj(L, 1) as ECPlayerBlinkEye;
            if (obj == null)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }
            // Pushes the stored float as a Lua number.
            LuaDLL.lua_pushnumber(L, obj.mNextBlinkTime);
            return 1;
        }
        [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        public static int set_mNextBlinkTime(IntPtr L)
        {
            ECPlayerBlinkEye obj = Funcs.GetObj(L, 1) as ECPlayerBlinkEye;
            if (obj == null)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }
            // Stored as given; no range check is applied, so negative or past values are accepted.
            obj.mNextBlinkTime = (float)LuaDLL.lua_tonumber(L, 2);
            return 0;
        }
        [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        public static int get_mNextCloseTime(IntPtr L)
        {
            ECPlayerBlinkEye obj = Funcs.GetObj(L, 1) as ECPlayerBlinkEye;
            if (obj == null)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }
            // Pushes the stored float as a Lua number.
            LuaDLL.lua_pushnumber(L, obj.mNextCloseTime);
            return 1;
        }
        [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        public static int set_mNextCloseTime(IntPtr L)
        {
            ECPlayerBlinkEye obj = Funcs.GetObj(L, 1) as ECPlayerBlinkEye;
            if (obj == null)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }
            // Stored as given after float narrowing, with no range check.
            obj.mNextCloseTime = (float)LuaDLL.lua_tonumber(L, 2);
            return 0;
        }
        [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        public static int get_OpenTex(IntPtr L)
        {
            ECPlayerBlinkEye obj = Funcs.GetObj(L, 1) as ECPlayerBlinkEye;
            if (obj == null)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }
            // The field is typed as a Unity Texture, so this comparison uses Unity's overloaded
            // equality, which also treats a destroyed texture as null.
            if (obj.OpenTex == null)
            {
                // A null object with an empty type name is handed to addGameObject2Lua; the method
                // still reports one result.
                LuaStatic.addGameObject2Lua(L, null, string.Empty);
            }
            else
            {
                // The "Texture" type name tells addGameObject2Lua which binding the pushed object
                // should use on the Lua side.
                LuaStatic.addGameObject2Lua(L, obj.OpenTex, "Texture");
            }
            return 1;
        }
        [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        public static int set_OpenTex(IntPtr L)
        {
            ECPlayerBlinkEye obj = Funcs.GetObj(L, 1) as ECPlayerBlinkEye;
            if (obj == null)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }
            // Nil or an absent second argument clears the field, so obj:set_OpenTex() and
            // obj:set_OpenTex(nil) both set it to null.
            if (!LuaDLL.lua_isnoneornil(L, 2))
            {
                // The explicit cast throws InvalidCastException when argument 2 resolves to an
                // object that is not a Texture.
                obj.OpenTex = (UnityEngine.Texture)Funcs.GetObj(L, 2);
            }
            else
            {
                obj.OpenTex = null;
            }
            return 0;
        }
        [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        public static int get_CloseTex(IntPtr L)
        {
            ECPlayerBlinkEye obj = Funcs.GetObj(L, 1) as ECPlayerBlinkEye;
            if (obj == null)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }
            // Same Unity null semantics as get_OpenTex.
            if (obj.CloseTex == null)
            {
                LuaStatic.addGameObject2Lua(L, null, string.Empty);
            }
            else
            {
                // Pushed with the "Texture" type name, matching get_OpenTex.
                LuaStatic.addGameObject2Lua(L, obj.CloseTex, "Texture");
            }
            return 1;
        }
        [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        public static int set_CloseTex(IntPtr L)
        {
            ECPlayerBlinkEye obj = Funcs.GetObj(L, 1) as ECPlayerBlinkEye;
            if (obj == null)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }
            // Same nil handling as set_OpenTex: nil or no argument stores null.
            if (!LuaDLL.lua_isnoneornil(L, 2))
            {
                // Same cast rule as set_OpenTex: a non-Texture object throws InvalidCastException.
                obj.CloseTex = (UnityEngine.Texture)Funcs.GetObj(L, 2);
            }
            else
            {
                obj.CloseTex = null;
            }
            return 0;
        }
        /// <summary>
        /// Registered under the __towatch key by SetMtLink; it returns a table describing the
        /// object for inspection.
        /// </summary>
        [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        public static int __towatch(IntPtr L)
        {
            ECPlayerBlinkEye obj = Funcs.GetObj(L, 1) as ECPlayerBlinkEye;
            if (obj == null)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }

            // A fresh dictionary on each call, so nothing recorded during one dump carries over
            // into the next.
            Dictionary<object, bool> stackObjs = new Dictionary<object, bool>();

            // The result table is pushed before DumpValue runs, so the dump has a table at the
            // stack top to fill, and that table is the single returned value.
            LuaDLL.lua_newtable(L);

            // The name "ECPlayerBlinkEye" and depth 0 start the dump at the root object.
            LuaDump.DumpValue(L, obj, "ECPlayerBlinkEye", 0, stackObjs);
            return 1;
        }
        [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        public static int get_isnil(IntPtr L)
        {
            IntPtr id = LuaDLL.lua_touserdata(L, 1);
            ECPlayerBlinkEye obj = null;
            object val = null;
            // The pointer becomes a long key matching the type of objs' keys.
            if (objs.TryGetValue(id.ToInt64(), out val))
            {
                obj = (ECPlayerBlinkEye)val;
                // A registered entry counts as nil only when its stored value compares equal to
                // null.
                LuaDLL.lua_pushboolean(L, obj == null);
            }
            else
            {
                // An address with no entry in objs counts as nil, which is also the result when
                // argument 1 is not userdata.
                LuaDLL.lua_pushboolean(L, true);
            }
            return 1;
        }
        /// <summary>
        /// Leaves the stack as it found it: each function is pushed and stored in the method table
        /// by setfield, and the table itself is popped at the end.
        /// </summary>
        public static void Register(IntPtr L)
        {
            // Stack: [methods]; each pushstdcallcfunction/setfield pair adds one entry under the
            // function's own name and pops the function again.
            LuaDLL.lua_newtable(L);
            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(get_remain_interval));
            LuaDLL.lua_setfield(L, -2, "get_remain_interval");
            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(set_remain_interval));
            LuaDLL.lua_setfield(L, -2, "set_remain_interval");
            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(get_blink_interval));
            LuaDLL.lua_setfield(L, -2, "get_blink_interval");
            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(set_blink_interval));
            LuaDLL.lua_setfield(L, -2, "set_blink_interval");
            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(get_open_path));
            LuaDLL.lua_setfield(L, -2, "get_open_path");
            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(set_open_path));
            LuaDLL.lua_setfield(L, -2, "set_open_path");
            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(get_close_path));
            LuaDLL.lua_setfield(L, -2, "get_close_path");
            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(set_close_path));
            LuaDLL.lua_setfield(L, -2, "set_close_path");
            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(get_mOpenPath));
            LuaDLL.lua_setfield(L, -2, "get_mOpenPath");
            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(set_mOpenPath));
            LuaDLL.lua_setfield(L, -2, "set_mOpenPath");
            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(get_mClosePath));
            LuaDLL.lua_setfield(L, -2, "get_mClosePath");
            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(set_mClosePath));
            LuaDLL.lua_setfield(L, -2, "set_mClosePath");
            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(get_mBlinkInterval));
            LuaDLL.lua_setfield(L, -2, "get_mBlinkInterval");
            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(set_mBlinkInterval));
            LuaDLL.lua_setfield(L, -2, "set_mBlinkInterval");
            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(get_mRemainInterval));
            LuaDLL.lua_setfield(L, -2, "get_mRemainInterval");
            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(set_mRemainInterval));
            LuaDLL.lua_setfield(L, -2, "set_mRemainInterval");
            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(get_mNextBlinkTime));
            LuaDLL.lua_setfield(L, -2, "get_mNextBlinkTime");
            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(set_mNextBlinkTime));
            LuaDLL.lua_setfield(L, -2, "set_mNextBlinkTime");
            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(get_mNextCloseTime));
            LuaDLL.lua_setfield(L, -2, "get_mNextCloseTime");
            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(set_mNextCloseTime));
            LuaDLL.lua_setfield(L, -2, "set_mNextCloseTime");
            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(get_OpenTex));
            LuaDLL.lua_setfield(L, -2, "get_OpenTex");
            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(set_OpenTex));
            LuaDLL.lua_setfield(L, -2, "set_OpenTex");
            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(get_CloseTex));
            LuaDLL.lua_setfield(L, -2, "get_CloseTex");
            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(set_CloseTex));
            LuaDLL.lua_setfield(L, -2, "set_CloseTex");
            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(get_isnil));
            LuaDLL.lua_setfield(L, -2, "get_isnil");
            // unbind maps to the shared LuaStatic.removeGameObjectFrameCache rather than to a
            // method of this class.
            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(LuaStatic.removeGameObjectFrameCache));
            LuaDLL.lua_setfield(L, -2, "unbind");
            // The copy is consumed by setglobal, so the method table stays at the stack top as
            // mtECPlayerBlinkEye.
            LuaDLL.lua_pushvalue(L, -1);
            LuaDLL.lua_setglobal(L, "mtECPlayerBlinkEye");
            // Stack: [methods, proxy]; the proxy table's __index points at the method table, so
            // lookups on it resolve to the accessors registered above.
            LuaDLL.lua_newtable(L);
            LuaDLL.lua_pushvalue(L, -2);
            LuaDLL.lua_setfield(L, -2, "__index");
            // setglobal pops the proxy, and the final pop removes the method table, leaving the
            // stack balanced.
            LuaDLL.lua_setglobal(L, "mtpECPlayerBlinkEye");
            LuaDLL.lua_pop(L, 1);
        }
        /// <summary>
        /// Requires the globals mtECPlayerBlinkEye, mtpMonoBehaviour and createcstable, so it must
        /// run after Register and after the MonoBehaviour binding has registered.
        /// </summary>
        public static void SetMtLink(IntPtr L)
        {
            LuaDLL.lua_getglobal(L, "mtECPlayerBlinkEye");
            LuaDLL.lua_getglobal(L, "mtpMonoBehaviour");
            // Makes mtpMonoBehaviour the metatable of the method table, so names missing here are
            // looked up through the MonoBehaviour binding; the stack is then [methods].
            LuaDLL.lua_setmetatable(L, -2);
            // Stack: [methods, T]; T collects the name, the __gc handler and __towatch.
            LuaDLL.lua_newtable(L);
            LuaDLL.lua_pushstring(L, "ECPlayerBlinkEye");
            LuaDLL.lua_setfield(L, -2, "name");
            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(LuaStatic.GameObjectGC));
            LuaDLL.lua_setfield(L, -2, "__gc");
            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(__towatch));
            LuaDLL.lua_setfield(L, -2, "__towatch");
            // Stack: [methods, T, U, createcstable]; each pushvalue -4 reaches back past the
            // earlier copies, so the three pushes copy methods, T and U in that order.
            LuaDLL.lua_newtable(L);
            LuaDLL.lua_getglobal(L, "createcstable");
            LuaDLL.lua_pushvalue(L, -4);
            LuaDLL.lua_pushvalue(L, -4);
            LuaDLL.lua_pushvalue(L, -4);
            // Calls createcstable(methods, T, U) in protected mode with no results, leaving
            // [methods, T, U].
            LuaDLL.lua_pcall(L, 3, 0, 0);
            // Sets U as the metatable of T and pops U; setglobal then pops T into the global
            // ECPlayerBlinkEye, and the final pop removes the method table.
            LuaDLL.lua_setmetatable(L, -2);
            LuaDLL.lua_setglobal(L, "ECPlayerBlinkEye");
            LuaDLL.lua_pop(L, 1);
        }
    }
}
