/*
 * Lets Lua read and write a UISnapshotPoint's projection settings (the orthographic flag, near and
 * far clip, field of view and ortho size). Static callbacks take the component from stack slot 1
 * and, for setters, the value from slot 2. Register builds the table of accessors and publishes it
 * as mtUISnapshotPoint, together with mtpUISnapshotPoint, whose __index is that table. SetMtLink,
 * which needs the MonoBehaviour binding registered first, makes lookups missing from
 * mtUISnapshotPoint continue through mtpMonoBehaviour, then publishes the UISnapshotPoint global.
 * Each callback's return value is the number of results it pushed.
 */
using UnityEngine;
using System.Collections.Generic;

namespace LuaInterface
{
    public class LuaUISnapshotPoint
    {
        /// <summary>
        /// The same dictionary instance as LuaStatic.objs, so get_isnil sees every binding stored
        /// there, keyed by a userdata's address.
        /// </summary>
        public static readonly Dictionary<long, object> objs = LuaStatic.objs;
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_isOrthographic(System.IntPtr L)
        {
            // A receiver that doesn't resolve to a UISnapshotPoint raises a Lua error carrying a
            // traceback tagged "nullobj call"; the field is never touched.
            UISnapshotPoint iphoneOrien = (Funcs.GetObj(L, 1) as UISnapshotPoint); if (iphoneOrien == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }

            LuaDLL.lua_pushboolean(L, (iphoneOrien.isOrthographic));
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_isOrthographic(System.IntPtr L)
        {
            UISnapshotPoint iphoneOrien = (Funcs.GetObj(L, 1) as UISnapshotPoint); if (iphoneOrien == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }

            // Only nil and false turn the flag off; any number, including 0, makes the snapshot
            // orthographic.
            iphoneOrien.isOrthographic = LuaDLL.lua_toboolean(L, 2);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_nearClip(System.IntPtr L)
        {
            UISnapshotPoint iphoneOrien = (Funcs.GetObj(L, 1) as UISnapshotPoint); if (iphoneOrien == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }

            // The float is widened to a Lua number, so a near clip of 0.3f reads back as
            // 0.30000001192092896.
            LuaDLL.lua_pushnumber(L, (float)(iphoneOrien.nearClip));
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_nearClip(System.IntPtr L)
        {
            UISnapshotPoint iphoneOrien = (Funcs.GetObj(L, 1) as UISnapshotPoint); if (iphoneOrien == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }

            // lua_tonumber yields 0 for a non-numeric argument, so such a value sets the near clip
            // to 0 rather than failing.
            iphoneOrien.nearClip = (float)(LuaDLL.lua_tonumber(L, 2));
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_farClip(System.IntPtr L)
        {
            UISnapshotPoint iphoneOrien = (Funcs.GetObj(L, 1) as UISnapshotPoint); if (iphoneOrien == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }

            LuaDLL.lua_pushnumber(L, (float)(iphoneOrien.farClip));
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_farClip(System.IntPtr L)
        {
            UISnapshotPoint iphoneOrien = (Funcs.GetObj(L, 1) as UISnapshotPoint); if (iphoneOrien == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }

            // The double is narrowed to float, losing precision beyond about seven significant
            // digits.
            iphoneOrien.farClip = (float)(LuaDLL.lua_tonumber(L, 2));
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_fieldOfView(System.IntPtr L)
        {
            UISnapshotPoint iphoneOrien = (Funcs.GetObj(L, 1) as UISnapshotPoint); if (iphoneOrien == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }

            // Pushed as a Lua integer, unlike the clip planes and ortho size, which go out as
            // floats.
            LuaDLL.lua_pushinteger(L, (iphoneOrien.fieldOfView));
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_fieldOfView(System.IntPtr L)
        {
            UISnapshotPoint iphoneOrien = (Funcs.GetObj(L, 1) as UISnapshotPoint); if (iphoneOrien == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }

            // lua_tointeger converts the argument and the cast makes it an int, so only whole
            // values ever reach the field.
            iphoneOrien.fieldOfView = (int)(LuaDLL.lua_tointeger(L, 2));
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_orthoSize(System.IntPtr L)
        {
            UISnapshotPoint iphoneOrien = (Funcs.GetObj(L, 1) as UISnapshotPoint); if (iphoneOrien == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }

            LuaDLL.lua_pushnumber(L, (float)(iphoneOrien.orthoSize));
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_orthoSize(System.IntPtr L)
        {
            UISnapshotPoint iphoneOrien = (Funcs.GetObj(L, 1) as UISnapshotPoint); if (iphoneOrien == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }

            // Follows the same float path as the clip setters: non-numeric arguments become 0, and
            // fractions survive.
            iphoneOrien.orthoSize = (float)(LuaDLL.lua_tonumber(L, 2));
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int __towatch(System.IntPtr L)
        {
            UISnapshotPoint iphoneOrien = (Funcs.GetObj(L, 1) as UISnapshotPoint); if (iphoneOrien == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }

            // A new table is pushed first for DumpValue to fill, labelled "UISnapshotPoint" at
            // depth 0. The dictionary is fresh on each call, so repeated watches start clean.
            Dictionary<object, bool> dict = new Dictionary<object, bool>();
            LuaDLL.lua_newtable(L); LuaDump.DumpValue(L, iphoneOrien, "UISnapshotPoint", 0, dict);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_isnil(System.IntPtr L)
        {
            System.IntPtr ptr = LuaDLL.lua_touserdata(L, 1);
            UISnapshotPoint iphoneOrien = null;
            object obj = null;
            // A hit pushes whether the stored object compares equal to null; a miss, including a
            // non-userdata argument, which gives a null pointer looked up as key 0, pushes true.
            if ( objs.TryGetValue(ptr.ToInt64(), out obj) )
            {
                iphoneOrien = ((UISnapshotPoint)obj);
                LuaDLL.lua_pushboolean(L, iphoneOrien == null);
            }
            else
                LuaDLL.lua_pushboolean(L, true);
            return 1;
        }
        public static void Register(System.IntPtr L)
        {
            // The table gathers the ten get_/set_ accessors, get_isnil and unbind; it stays at the
            // top of the stack throughout.
            LuaDLL.lua_newtable(L);
            LuaDLL.lua_pushstdcallcfunction(L, get_isOrthographic); LuaDLL.lua_setfield(L, -2, "get_isOrthographic");
            LuaDLL.lua_pushstdcallcfunction(L, set_isOrthographic); LuaDLL.lua_setfield(L, -2, "set_isOrthographic");
            LuaDLL.lua_pushstdcallcfunction(L, get_nearClip); LuaDLL.lua_setfield(L, -2, "get_nearClip");
            LuaDLL.lua_pushstdcallcfunction(L, set_nearClip); LuaDLL.lua_setfield(L, -2, "set_nearClip");
            LuaDLL.lua_pushstdcallcfunction(L, get_farClip); LuaDLL.lua_setfield(L, -2, "get_farClip");
            LuaDLL.lua_pushstdcallcfunction(L, set_farClip); LuaDLL.lua_setfield(L, -2, "set_farClip");
            LuaDLL.lua_pushstdcallcfunction(L, get_fieldOfView); LuaDLL.lua_setfield(L, -2, "get_fieldOfView");
            LuaDLL.lua_pushstdcallcfunction(L, set_fieldOfView); LuaDLL.lua_setfield(L, -2, "set_fieldOfView");
            LuaDLL.lua_pushstdcallcfunction(L, get_orthoSize); LuaDLL.lua_setfield(L, -2, "get_orthoSize");
            LuaDLL.lua_pushstdcallcfunction(L, set_orthoSize); LuaDLL.lua_setfield(L, -2, "set_orthoSize");
            LuaDLL.lua_pushstdcallcfunction(L, get_isnil); LuaDLL.lua_setfield(L, -2, "get_isnil");
            LuaDLL.lua_pushstdcallcfunction(L, LuaStatic.removeGameObjectFrameCache); LuaDLL.lua_setfield(L, -2, "unbind");
            // Publishing a copy keeps the method table on the stack for building the wrapper.
            LuaDLL.lua_pushvalue(L, -1); LuaDLL.lua_setglobal(L, "mtUISnapshotPoint");
            // The wrapper's __index points at the method table, so installing mtpUISnapshotPoint
            // as another table's metatable makes these accessors inherited there.
            LuaDLL.lua_newtable(L); LuaDLL.lua_pushvalue(L, -2); LuaDLL.lua_setfield(L, -2, "__index"); LuaDLL.lua_setglobal(L, "mtpUISnapshotPoint");
            // Pops the method table, balancing the stack.
            LuaDLL.lua_pop(L, 1);
        }
        /// <summary>
        /// 设置Lua中表的Meta表
        /// </summary>
        /// <param name="L"></param>
        public static void SetMtLink(System.IntPtr L)
        {
            // If mtpMonoBehaviour hasn't been registered yet, nil is pushed and lua_setmetatable
            // leaves mtUISnapshotPoint with no parent.
            LuaDLL.lua_getglobal(L, "mtUISnapshotPoint");
            LuaDLL.lua_getglobal(L, "mtpMonoBehaviour");
            LuaDLL.lua_setmetatable(L, -2);
            LuaDLL.lua_newtable(L);
            LuaDLL.lua_pushstring(L, "UISnapshotPoint");
            LuaDLL.lua_setfield(L, -2, "name");
            LuaDLL.lua_pushstdcallcfunction(L, LuaStatic.GameObjectGC);
            LuaDLL.lua_setfield(L, -2, "__gc");
            LuaDLL.lua_pushstdcallcfunction(L, __towatch);
            LuaDLL.lua_setfield(L, -2, "__towatch");
            LuaDLL.lua_newtable(L);
            LuaDLL.lua_getglobal(L, "createcstable");
            // Each copy from -4 picks up the next table as the stack grows, so the arguments are
            // mtUISnapshotPoint, the name/__gc/__towatch table and the empty table.
            LuaDLL.lua_pushvalue(L, -4); LuaDLL.lua_pushvalue(L, -4); LuaDLL.lua_pushvalue(L, -4);
            // The function and its three arguments are consumed and no results are kept, leaving
            // the three tables on the stack.
            LuaDLL.lua_pcall(L, 3, 0, 0);
            // The empty table, after createcstable has run, becomes the metatable of the table
            // published as the UISnapshotPoint global.
            LuaDLL.lua_setmetatable(L, -2);
            LuaDLL.lua_setglobal(L, "UISnapshotPoint");
            LuaDLL.lua_pop(L, 1);
        }
    }
}
