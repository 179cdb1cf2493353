/*
 * Exposes UIList to Lua in the same way as the UILayout binding: each callback resolves argument 1
 * to a UIList, fails with a traceback and lua_error when it can't, reads any further values from
 * slot 2 onward and returns how many results it pushed. Properties appear as get_/set_ pairs,
 * vectors pass through LuaStatic's Vector2 helpers and GameObjects through addGameObject2Lua.
 * Register builds mtUIList and its proxy mtpUIList; SetMtLink then chains mtUIList to mtpUILayout,
 * so it must run after LuaUILayout.Register, and publishes the global UIList.
 */
using LuaInterface;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace LuaInterface
{
    public class LuaUIList
    {
        public LuaUIList() { }

        /// <summary>
        /// Alias of LuaStatic.objs, the shared address-to-object map that get_isnil consults.
        /// </summary>
        public static readonly Dictionary<long, object> objs = LuaStatic.objs;

        [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        public static int set_repositionNow(IntPtr L)
        {
            UIList centerOnChild = Funcs.GetObj(L, 1) as UIList;
            if (centerOnChild == null)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }

            // Any Lua value other than nil or false, including 0, turns repositionNow on; a
            // missing argument turns it off.
            centerOnChild.repositionNow = LuaDLL.lua_toboolean(L, 2);
            return 0;
        }

        [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        public static int get_children(IntPtr L)
        {
            UIList obj = Funcs.GetObj(L, 1) as UIList;
            if (obj == null)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }

            // Builds a 1-based Lua array in child order. For each child the value is pushed, the
            // index is pushed and moved beneath it, and settable stores table[index] = value,
            // leaving only the table. With three children where the second is null, the keys are
            // 1, 2 and 3, and key 2 holds whatever addGameObject2Lua pushes for null; if that is
            // nil, Lua leaves a gap at 2.
            int index = 0;
            LuaDLL.lua_newtable(L);
            foreach (GameObject item in obj.children)
            {
                if (item == null)
                { 
                    LuaStatic.addGameObject2Lua(L, null, string.Empty);
                } 
                else
                {
                    LuaStatic.addGameObject2Lua(L, item, "GameObject");
                }    
                // Incrementing before the push makes the first key 1, as Lua arrays expect, and
                // the index still advances past null children so later items keep their positions.
                ++index;
                LuaDLL.lua_pushnumber(L, index);
                LuaDLL.lua_insert(L, -2);
                LuaDLL.lua_settable(L, -3);
            }

            return 1;
        }

        [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        public static int get_childrenCount(IntPtr L)
        {
            UIList obj = Funcs.GetObj(L, 1) as UIList;
            if (obj == null)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }

            LuaDLL.lua_pushinteger(L, obj.childrenCount);
            return 1;
        }

        [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        public static int get_columns(IntPtr L)
        {
            UIList obj = Funcs.GetObj(L, 1) as UIList;
            if (obj == null)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }

            LuaDLL.lua_pushinteger(L, obj.columns);
            return 1;
        }

        [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        public static int set_columns(IntPtr L)
        {
            UIList obj = Funcs.GetObj(L, 1) as UIList;
            if (obj == null)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }

            // lua_tointeger yields 0 for a value that is neither a number nor a numeric string, so
            // a bad argument sets columns to 0.
            obj.columns = LuaDLL.lua_tointeger(L, 2);
            return 0;
        }

        [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        public static int get_direction(IntPtr L)
        {
            UIList obj = Funcs.GetObj(L, 1) as UIList;
            if (obj == null)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }

            // The enum crosses into Lua as its integer value; set_direction casts it back.
            LuaDLL.lua_pushinteger(L, (int)obj.direction);
            return 1;
        }

        [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        public static int set_direction(IntPtr L)
        {
            UIList obj = Funcs.GetObj(L, 1) as UIList;
            if (obj == null)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }

            // Casting an int to an enum does no range check, so a number that matches no Direction
            // member is stored unchanged.
            obj.direction = (UIList.Direction)LuaDLL.lua_tointeger(L, 2);
            return 0;
        }

        [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        public static int get_template(IntPtr L)
        {
            UIList obj = Funcs.GetObj(L, 1) as UIList;
            if (obj == null)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }

            // GameObject uses Unity's overloaded equality, so a destroyed template also takes this
            // branch.
            if (obj.template == null)
            {
                LuaStatic.addGameObject2Lua(L, null, string.Empty);
            }
            else
            {
                LuaStatic.addGameObject2Lua(L, obj.template, "GameObject");
            }    
            return 1;
        }

        [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        public static int set_template(IntPtr L)
        {
            UIList obj = Funcs.GetObj(L, 1) as UIList;
            if (obj == null)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }

            // A missing or nil argument clears the template. Otherwise the cast is direct: an
            // argument resolving to another type throws InvalidCastException, while one resolving
            // to null stores null.
            if (!LuaDLL.lua_isnoneornil(L, 2))
            {
                obj.template = (GameObject)Funcs.GetObj(L, 2);
            }
            else
            {
                obj.template = null;
            }
            return 0;
        }

        [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        public static int get_itemCount(IntPtr L)
        {
            UIList obj = Funcs.GetObj(L, 1) as UIList;
            if (obj == null)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }

            LuaDLL.lua_pushinteger(L, obj.itemCount);
            return 1;
        }

        [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        public static int set_itemCount(IntPtr L)
        {
            UIList obj = Funcs.GetObj(L, 1) as UIList;
            if (obj == null)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }

            // The same 0-for-non-number conversion as in set_columns applies to itemCount.
            obj.itemCount = LuaDLL.lua_tointeger(L, 2);
            return 0;
        }

        [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        public static int get_renameControl(IntPtr L)
        {
            UIList obj = Funcs.GetObj(L, 1) as UIList;
            if (obj == null)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }

            LuaDLL.lua_pushboolean(L, obj.renameControl);
            return 1;
        }

        [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        public static int set_renameControl(IntPtr L)
        {
            UIList obj = Funcs.GetObj(L, 1) as UIList;
            if (obj == null)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }

            obj.renameControl = LuaDLL.lua_toboolean(L, 2);
            return 0;
        }

        [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        public static int get_keepWithinPanel(IntPtr L)
        {
            UIList obj = Funcs.GetObj(L, 1) as UIList;
            if (obj == null)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }

            LuaDLL.lua_pushboolean(L, obj.keepWithinPanel);
            return 1;
        }

        [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        public static int set_keepWithinPanel(IntPtr L)
        {
            UIList obj = Funcs.GetObj(L, 1) as UIList;
            if (obj == null)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }

            obj.keepWithinPanel = LuaDLL.lua_toboolean(L, 2);
            return 0;
        }

        [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        public static int get_padding(IntPtr L)
        {
            UIList obj = Funcs.GetObj(L, 1) as UIList;
            if (obj == null)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }

            // The helper pushes the single result; set_padding reads the value back from slot 2
            // with the matching reader.
            LuaStatic.WriteVector2ToLua(L, obj.padding);
            return 1;
        }

        [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        public static int set_padding(IntPtr L)
        {
            UIList obj = Funcs.GetObj(L, 1) as UIList;
            if (obj == null)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }

            UnityEngine.Vector2 temp = new UnityEngine.Vector2();
            temp = LuaStatic.ReadVector2FromLua(L, 2);
            obj.padding = temp;
            return 0;
        }

        [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        public static int Resize(IntPtr L)
        {
            UIList obj = Funcs.GetObj(L, 1) as UIList;
            if (obj == null)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }

            obj.Resize();
            return 0;
        }

        [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        public static int Reposition(IntPtr L)
        {
            UIList obj = Funcs.GetObj(L, 1) as UIList;
            if (obj == null)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }

            // Because mtUIList is searched before the chained mtUILayout, this Reposition is the
            // one UIList objects reach, not the UILayout one.
            obj.Reposition();
            return 0;
        }

        [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        public static int DragToMakeVisible(IntPtr L)
        {
            UIList obj = Funcs.GetObj(L, 1) as UIList;
            if (obj == null)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }

            Int32 arg0 = 0;
            // Slot 2 holds the integer argument and slot 3 the number, which is narrowed from
            // double to float; a missing argument in either slot reads as 0.
            arg0 = LuaDLL.lua_tointeger(L, 2);
            float arg1 = 0;
            arg1 = (float)LuaDLL.lua_tonumber(L, 3);

            obj.DragToMakeVisible(arg0, (float)arg1);
            return 0;
        }

        [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        public static int __towatch(IntPtr L)
        {
            UIList centerOnChild = Funcs.GetObj(L, 1) as UIList;
            if (centerOnChild == null)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }

            // A fresh watch dictionary is made on each call, and the new table pushed just below
            // is the single result.
            Dictionary<object, bool> dicWatched = new Dictionary<object, bool>();
            LuaDLL.lua_newtable(L);
            LuaDump.DumpValue(L, centerOnChild, "UIList", 0, dicWatched);
            return 1;
        }

        [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        public static int get_isnil(IntPtr L)
        {
            // Reports true when the raw userdata address of argument 1 is not in objs, or when the
            // stored entry compares equal to null. The cast to UIList is direct, so an entry of
            // another type throws InvalidCastException.
            IntPtr id = LuaDLL.lua_touserdata(L, 1);
            UIList retv = null;
            object oRetv = null;
            if (objs.TryGetValue(id.ToInt64(), out oRetv))
            {
                retv = (UIList)oRetv;
                LuaDLL.lua_pushboolean(L, retv == null);
            }
            else
            {
                LuaDLL.lua_pushboolean(L, true);
            }

            return 1;
        }

        public static void Register(IntPtr L)
        {
            // Each push/setfield pair stores one function under its name in the table at -2 and
            // leaves only that table on the stack. __towatch is not listed here; SetMtLink puts it
            // in the class table instead.
            LuaDLL.lua_newtable(L);
            LuaDLL.lua_pushstdcallcfunction(L, set_repositionNow);
            LuaDLL.lua_setfield(L, -2, "set_repositionNow");
            LuaDLL.lua_pushstdcallcfunction(L, get_children);
            LuaDLL.lua_setfield(L, -2, "get_children");
            LuaDLL.lua_pushstdcallcfunction(L, get_childrenCount);
            LuaDLL.lua_setfield(L, -2, "get_childrenCount");
            LuaDLL.lua_pushstdcallcfunction(L, get_columns);
            LuaDLL.lua_setfield(L, -2, "get_columns");
            LuaDLL.lua_pushstdcallcfunction(L, set_columns);
            LuaDLL.lua_setfield(L, -2, "set_columns");
            LuaDLL.lua_pushstdcallcfunction(L, get_direction);
            LuaDLL.lua_setfield(L, -2, "get_direction");
            LuaDLL.lua_pushstdcallcfunction(L, set_direction);
            LuaDLL.lua_setfield(L, -2, "set_direction");
            LuaDLL.lua_pushstdcallcfunction(L, get_template);
            LuaDLL.lua_setfield(L, -2, "get_template");
            LuaDLL.lua_pushstdcallcfunction(L, set_template);
            LuaDLL.lua_setfield(L, -2, "set_template");
            LuaDLL.lua_pushstdcallcfunction(L, get_itemCount);
            LuaDLL.lua_setfield(L, -2, "get_itemCount");
            LuaDLL.lua_pushstdcallcfunction(L, set_itemCount);
            LuaDLL.lua_setfield(L, -2, "set_itemCount");
            LuaDLL.lua_pushstdcallcfunction(L, get_renameControl);
            LuaDLL.lua_setfield(L, -2, "get_renameControl");
            LuaDLL.lua_pushstdcallcfunction(L, set_renameControl);
            LuaDLL.lua_setfield(L, -2, "set_renameControl");
            LuaDLL.lua_pushstdcallcfunction(L, get_keepWithinPanel);
            LuaDLL.lua_setfield(L, -2, "get_keepWithinPanel");
            LuaDLL.lua_pushstdcallcfunction(L, set_keepWithinPanel);
            LuaDLL.lua_setfield(L, -2, "set_keepWithinPanel");
            LuaDLL.lua_pushstdcallcfunction(L, get_padding);
            LuaDLL.lua_setfield(L, -2, "get_padding");
            LuaDLL.lua_pushstdcallcfunction(L, set_padding);
            LuaDLL.lua_setfield(L, -2, "set_padding");
            LuaDLL.lua_pushstdcallcfunction(L, Resize);
            LuaDLL.lua_setfield(L, -2, "Resize");
            LuaDLL.lua_pushstdcallcfunction(L, Reposition);
            LuaDLL.lua_setfield(L, -2, "Reposition");
            LuaDLL.lua_pushstdcallcfunction(L, DragToMakeVisible);
            LuaDLL.lua_setfield(L, -2, "DragToMakeVisible");
            LuaDLL.lua_pushstdcallcfunction(L, get_isnil);
            LuaDLL.lua_setfield(L, -2, "get_isnil");
            // unbind maps to the shared LuaStatic.removeGameObjectFrameCache rather than to a
            // callback specific to UIList.
            LuaDLL.lua_pushstdcallcfunction(L, LuaStatic.removeGameObjectFrameCache);
            LuaDLL.lua_setfield(L, -2, "unbind");

            // Publishes the method table as mtUIList, then builds mtpUIList with __index pointing
            // at it, so a table using mtpUIList as its metatable finds these functions. The last
            // pop removes the method table, leaving the stack as it was on entry.
            LuaDLL.lua_pushvalue(L, -1);
            LuaDLL.lua_setglobal(L, "mtUIList");
 
            LuaDLL.lua_newtable(L);
            LuaDLL.lua_pushvalue(L, -2);
            LuaDLL.lua_setfield(L, -2, "__index");
            LuaDLL.lua_setglobal(L, "mtpUIList");
            LuaDLL.lua_pop(L, 1);
        }

        public static void SetMtLink(IntPtr L)
        {
            LuaDLL.lua_getglobal(L, "mtUIList");
            LuaDLL.lua_getglobal(L, "mtpUILayout");
            // Names not found in mtUIList are looked up in mtUILayout and from there along its own
            // chain, while UIList's own set_repositionNow and get_isnil shadow the UILayout ones.
            // mtpUILayout must already exist at this point.
            LuaDLL.lua_setmetatable(L, -2);

            // The class table carries the type name and the __gc and __towatch handlers.
            LuaDLL.lua_newtable(L);
            LuaDLL.lua_pushstring(L, "UIList");
            LuaDLL.lua_setfield(L, -2, "name");
            LuaDLL.lua_pushstdcallcfunction(L, LuaStatic.GameObjectGC);
            LuaDLL.lua_setfield(L, -2, "__gc");
            LuaDLL.lua_pushstdcallcfunction(L, __towatch);
            LuaDLL.lua_setfield(L, -2, "__towatch");

            LuaDLL.lua_newtable(L);
            LuaDLL.lua_getglobal(L, "createcstable");
            // The stack here is [methods, class, meta, createcstable], and each push grows it, so
            // every -4 copy reaches the next table and createcstable(methods, class, meta) is
            // called. Its results are discarded; meta then becomes the class table's metatable,
            // the class table becomes the global UIList, and the final pop removes mtUIList.
            LuaDLL.lua_pushvalue(L, -4);
            LuaDLL.lua_pushvalue(L, -4);
            LuaDLL.lua_pushvalue(L, -4);
            LuaDLL.lua_pcall(L, 3, 0, 0);
            LuaDLL.lua_setmetatable(L, -2);

            LuaDLL.lua_setglobal(L, "UIList");
            LuaDLL.lua_pop(L, 1);
        }
    }
}
