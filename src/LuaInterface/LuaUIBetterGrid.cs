/*
 * Exposes a UIBetterGrid component to Lua through static C callbacks that read arguments from the
 * Lua stack, call the matching grid method or property, and push any result back. Every callback
 * takes the grid as argument 1 and raises a Lua error when it does not resolve to a UIBetterGrid.
 * Register collects the callbacks into a method table stored as global mtUIBetterGrid, plus a
 * wrapper mtpUIBetterGrid whose __index points at it. SetMtLink must run after Register, because
 * it reads mtUIBetterGrid back, chains it to mtpMonoBehaviour and builds the global UIBetterGrid
 * table.
 */
namespace LuaInterface
{
    using System;
    using System.Collections.Generic;
    using UnityEngine;

    public class LuaUIBetterGrid
    {
        /// <summary>
        /// Points at the same dictionary instance as LuaStatic.objs, so lookups here see entries
        /// added elsewhere; keys are userdata addresses converted to long.
        /// </summary>
        public static readonly Dictionary<long, object> objs = LuaStatic.objs;

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_cullContent(IntPtr L)
        {
            // The "as" cast gives null both when argument 1 has no object and when it holds some
            // other type, so both cases take the error path below.
            UIBetterGrid obj = Funcs.GetObj(L, 1) as UIBetterGrid;
            if (obj == null)
            {
                // The message goes to LuaStatic.traceback before lua_error raises; the return
                // after it is only reached if lua_error returns to C#.
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }
            // Pushes one boolean, matching the return count of 1.
            LuaDLL.lua_pushboolean(L, obj.cullContent);
            return 1;
        }

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_cullContent(IntPtr L)
        {
            UIBetterGrid obj = Funcs.GetObj(L, 1) as UIBetterGrid;
            if (obj == null)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }
            // lua_toboolean treats only nil and false as false, so a Lua 0 or an empty string sets
            // the flag to true, and a missing argument sets it to false.
            obj.cullContent = LuaDLL.lua_toboolean(L, 2);
            return 0;
        }

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_ChatMode(IntPtr L)
        {
            UIBetterGrid obj = Funcs.GetObj(L, 1) as UIBetterGrid;
            if (obj == null)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }
            LuaDLL.lua_pushboolean(L, obj.ChatMode);
            return 1;
        }

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_ChatMode(IntPtr L)
        {
            UIBetterGrid obj = Funcs.GetObj(L, 1) as UIBetterGrid;
            if (obj == null)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }
            // Same truth rule as the cullContent setter: set_ChatMode(g, 0) turns ChatMode on.
            obj.ChatMode = LuaDLL.lua_toboolean(L, 2);
            return 0;
        }

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int Remove(IntPtr L)
        {
            UIBetterGrid obj = Funcs.GetObj(L, 1) as UIBetterGrid;
            if (obj == null)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }
            Transform t = null;
            // Nil or absent argument 2 is passed on as a null Transform; anything else is
            // hard-cast, so a non-Transform object throws InvalidCastException rather than
            // yielding null.
            if (!LuaDLL.lua_isnoneornil(L, 2))
            {
                t = (Transform)Funcs.GetObj(L, 2);
            }
            else
            {
                t = null;
            }
            obj.Remove(t);
            return 0;
        }

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int RemoveAt(IntPtr L)
        {
            UIBetterGrid obj = Funcs.GetObj(L, 1) as UIBetterGrid;
            if (obj == null)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }
            int index = 0;
            // lua_tointeger yields 0 for a missing or non-numeric argument, and the index is
            // forwarded unchanged, with no shift between Lua and C# numbering.
            index = LuaDLL.lua_tointeger(L, 2);
            bool repos = false;
            // A missing third argument reads as false.
            repos = LuaDLL.lua_toboolean(L, 3);
            obj.RemoveAt(index, repos);
            return 0;
        }

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int RemoveAll(IntPtr L)
        {
            UIBetterGrid obj = Funcs.GetObj(L, 1) as UIBetterGrid;
            if (obj == null)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }
            obj.RemoveAll();
            return 0;
        }

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int AddChild(IntPtr L)
        {
            UIBetterGrid obj = Funcs.GetObj(L, 1) as UIBetterGrid;
            if (obj == null)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }
            Transform t = null;
            if (!LuaDLL.lua_isnoneornil(L, 2))
            {
                t = (Transform)Funcs.GetObj(L, 2);
            }
            else
            {
                t = null;
            }
            bool reposForce = false;
            // Optional flag; omitted or nil means false.
            reposForce = LuaDLL.lua_toboolean(L, 3);
            obj.AddChild(t, reposForce);
            return 0;
        }

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int InsertChild(IntPtr L)
        {
            UIBetterGrid obj = Funcs.GetObj(L, 1) as UIBetterGrid;
            if (obj == null)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }
            Transform t = null;
            if (!LuaDLL.lua_isnoneornil(L, 2))
            {
                t = (Transform)Funcs.GetObj(L, 2);
            }
            else
            {
                t = null;
            }
            int index = 0;
            // Argument order here is child, index, flag, so the index is stack slot 3 and the flag
            // slot 4.
            index = LuaDLL.lua_tointeger(L, 3);
            bool repos = false;
            repos = LuaDLL.lua_toboolean(L, 4);
            obj.InsertChild(t, index, repos);
            return 0;
        }

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int AddChildList(IntPtr L)
        {
            UIBetterGrid obj = Funcs.GetObj(L, 1) as UIBetterGrid;
            if (obj == null)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }
            Transform[] elements = null;
            List<Transform> __list = new List<Transform>();
            // The element count comes from the Lua length of the table in argument 2; for {a, b}
            // it is 2 and the loop reads keys 1 and 2.
            int lengthElements = LuaDLL.lua_objlen(L, 2);
            for (int i = 0; i < lengthElements; i++)
            {
                Transform _e;
                // Pushes the key and lets lua_gettable replace it with the value, so the element
                // sits at -1 until the pop below keeps the stack balanced for the next pass.
                LuaDLL.lua_pushinteger(L, i + 1);
                LuaDLL.lua_gettable(L, 2);
                // A nil slot becomes a null entry instead of being skipped, so the array length
                // always equals the Lua length.
                if (!LuaDLL.lua_isnoneornil(L, -1))
                {
                    _e = (Transform)Funcs.GetObj(L, -1);
                }
                else
                {
                    _e = null;
                }
                LuaDLL.lua_pop(L, 1);
                __list.Add(_e);
            }
            // The grid receives a fresh array; later changes to the Lua table do not reach it.
            elements = __list.ToArray();
            obj.AddChildList(elements);
            return 0;
        }

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int GetChild(IntPtr L)
        {
            UIBetterGrid obj = Funcs.GetObj(L, 1) as UIBetterGrid;
            if (obj == null)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }
            int index = 0;
            index = LuaDLL.lua_tointeger(L, 2);
            var cache = obj.GetChild(index);
            // The type name defaults to the child's runtime type name and is empty when no child
            // exists.
            string type = (cache != null) ? cache.GetType().Name : string.Empty;
            // lua_isstring is also true for numbers, so a numeric third argument is converted to a
            // string and used as the type name.
            if (LuaDLL.lua_isstring(L, 3))
            {
                type = LuaDLL.lua_tostring(L, 3);
            }
            // A missing child is still pushed with an empty type name, so Lua always gets exactly
            // one return value.
            if (cache == null)
            {
                LuaStatic.addGameObject2Lua(L, null, string.Empty);
            }
            else
            {
                LuaStatic.addGameObject2Lua(L, cache, type);
            }
            return 1;
        }

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int GetChildListCount(IntPtr L)
        {
            UIBetterGrid obj = Funcs.GetObj(L, 1) as UIBetterGrid;
            if (obj == null)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }
            // Pushes the grid's own count as one integer result.
            int ret = obj.GetChildListCount();
            LuaDLL.lua_pushinteger(L, ret);
            return 1;
        }

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int GetIndex(IntPtr L)
        {
            UIBetterGrid obj = Funcs.GetObj(L, 1) as UIBetterGrid;
            if (obj == null)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }
            Transform t = null;
            if (!LuaDLL.lua_isnoneornil(L, 2))
            {
                t = (Transform)Funcs.GetObj(L, 2);
            }
            else
            {
                t = null;
            }
            // The integer from the grid is returned unchanged; a null Transform (nil argument) is
            // passed straight to the grid.
            int ret = obj.GetIndex(t);
            LuaDLL.lua_pushinteger(L, ret);
            return 1;
        }

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int GetChildList(IntPtr L)
        {
            UIBetterGrid obj = Funcs.GetObj(L, 1) as UIBetterGrid;
            if (obj == null)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }
            BetterList<Transform> ret = obj.GetChildList();
            int index = 0;
            // The result table is created first and stays below each pushed element while the loop
            // fills it.
            LuaDLL.lua_newtable(L);
            foreach (var i in ret)
            {
                if (i == null)
                {
                    // Null entries are still pushed and stored, so Lua positions line up with list
                    // positions.
                    LuaStatic.addGameObject2Lua(L, null, string.Empty);
                }
                else
                {
                    LuaStatic.addGameObject2Lua(L, i, "Transform");
                }
                // Keys start at 1 following Lua convention: the first element gets key 1 and the
                // third gets key 3.
                index++;
                LuaDLL.lua_pushnumber(L, index);
                // The stack is table, value, key after the push; inserting the key below the value
                // gives table, key, value, which lua_settable(-3) consumes and leaves only the
                // table.
                LuaDLL.lua_insert(L, -2);
                LuaDLL.lua_settable(L, -3);
            }
            return 1;
        }

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int DragToMakeVisible(IntPtr L)
        {
            UIBetterGrid obj = Funcs.GetObj(L, 1) as UIBetterGrid;
            if (obj == null)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }
            int index = 0;
            index = LuaDLL.lua_tointeger(L, 2);
            float duration = 0f;
            // The Lua number (a double) is narrowed to float; a missing argument reads as 0.
            duration = (float)LuaDLL.lua_tonumber(L, 3);
            obj.DragToMakeVisible(index, duration);
            return 0;
        }

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int Reposition(IntPtr L)
        {
            UIBetterGrid obj = Funcs.GetObj(L, 1) as UIBetterGrid;
            if (obj == null)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }
            obj.Reposition();
            return 0;
        }

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int AutoScrollDown(IntPtr L)
        {
            UIBetterGrid obj = Funcs.GetObj(L, 1) as UIBetterGrid;
            if (obj == null)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }
            obj.AutoScrollDown();
            return 0;
        }

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int SetPivotTop(IntPtr L)
        {
            UIBetterGrid obj = Funcs.GetObj(L, 1) as UIBetterGrid;
            if (obj == null)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }
            obj.SetPivotTop();
            return 0;
        }

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int __towatch(IntPtr L)
        {
            UIBetterGrid obj = Funcs.GetObj(L, 1) as UIBetterGrid;
            if (obj == null)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }
            // A new dictionary is made per call, so nothing carries over between dumps.
            Dictionary<object, bool> dic = new Dictionary<object, bool>();
            // The empty table is pushed before LuaDump.DumpValue, and the single result returned
            // is whatever is on top afterward.
            LuaDLL.lua_newtable(L);
            LuaDump.DumpValue(L, obj, "UIBetterGrid", 0, dic);
            return 1;
        }

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_isnil(IntPtr L)
        {
            // Unlike the other callbacks, this one does not go through Funcs.GetObj; it uses the
            // raw userdata address as the key into the shared objs dictionary.
            IntPtr p = LuaDLL.lua_touserdata(L, 1);
            UIBetterGrid t = null;
            object o = null;
            // An address not in the dictionary counts as nil, so the callback pushes true.
            if (objs.TryGetValue(p.ToInt64(), out o))
            {
                // An entry found under this key must be a UIBetterGrid or null, otherwise the cast
                // throws.
                t = (UIBetterGrid)o;
                LuaDLL.lua_pushboolean(L, t == null);
            }
            else
            {
                LuaDLL.lua_pushboolean(L, true);
            }
            return 1;
        }


        public static void Register(IntPtr L)
        {
            // This table becomes the method table; each push/setfield pair below stores one
            // callback under its name and leaves the table on top.
            LuaDLL.lua_newtable(L);
            LuaDLL.lua_pushstdcallcfunction(L, get_cullContent);
            LuaDLL.lua_setfield(L, -2, "get_cullContent");

            LuaDLL.lua_pushstdcallcfunction(L, set_cullContent);
            LuaDLL.lua_setfield(L, -2, "set_cullContent");

            LuaDLL.lua_pushstdcallcfunction(L, get_ChatMode);
            LuaDLL.lua_setfield(L, -2, "get_ChatMode");

            LuaDLL.lua_pushstdcallcfunction(L, set_ChatMode);
            LuaDLL.lua_setfield(L, -2, "set_ChatMode");

            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(Remove));
            LuaDLL.lua_setfield(L, -2, "Remove");

            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(RemoveAt));
            LuaDLL.lua_setfield(L, -2, "RemoveAt");

            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(RemoveAll));
            LuaDLL.lua_setfield(L, -2, "RemoveAll");

            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(AddChild));
            LuaDLL.lua_setfield(L, -2, "AddChild");

            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(InsertChild));
            LuaDLL.lua_setfield(L, -2, "InsertChild");

            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(AddChildList));
            LuaDLL.lua_setfield(L, -2, "AddChildList");

            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(GetChild));
            LuaDLL.lua_setfield(L, -2, "GetChild");

            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(GetChildListCount));
            LuaDLL.lua_setfield(L, -2, "GetChildListCount");

            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(GetIndex));
            LuaDLL.lua_setfield(L, -2, "GetIndex");

            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(GetChildList));
            LuaDLL.lua_setfield(L, -2, "GetChildList");

            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(DragToMakeVisible));
            LuaDLL.lua_setfield(L, -2, "DragToMakeVisible");

            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(Reposition));
            LuaDLL.lua_setfield(L, -2, "Reposition");

            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(AutoScrollDown));
            LuaDLL.lua_setfield(L, -2, "AutoScrollDown");

            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(SetPivotTop));
            LuaDLL.lua_setfield(L, -2, "SetPivotTop");

            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(get_isnil));
            LuaDLL.lua_setfield(L, -2, "get_isnil");

            // unbind maps to LuaStatic.removeGameObjectFrameCache, not to a callback defined in
            // this class.
            LuaDLL.lua_pushstdcallcfunction(L, LuaStatic.removeGameObjectFrameCache);
            LuaDLL.lua_setfield(L, -2, "unbind");

            // A copy is pushed because lua_setglobal pops its value and the method table is still
            // needed as the __index target.
            LuaDLL.lua_pushvalue(L, -1);
            LuaDLL.lua_setglobal(L, "mtUIBetterGrid");
            LuaDLL.lua_newtable(L);
            // The new table is at -1 and the method table at -2, so this copy makes
            // mtpUIBetterGrid.__index the method table.
            LuaDLL.lua_pushvalue(L, -2);
            LuaDLL.lua_setfield(L, -2, "__index");
            LuaDLL.lua_setglobal(L, "mtpUIBetterGrid");
            // Pops the method table so the net stack change of Register is zero.
            LuaDLL.lua_pop(L, 1);
        }


        public static void SetMtLink(IntPtr L)
        {
            // Relies on Register having already stored mtUIBetterGrid; the parent table is read
            // the same way.
            LuaDLL.lua_getglobal(L, "mtUIBetterGrid");
            LuaDLL.lua_getglobal(L, "mtpMonoBehaviour"); // 与父类的mt表联接
            // Pops the parent table and installs it as the metatable of the method table, so
            // lookups missing from the method table go on to mtpMonoBehaviour.
            LuaDLL.lua_setmetatable(L, -2);
            // This table becomes the global UIBetterGrid; it holds the type name plus the __gc and
            // __towatch hooks.
            LuaDLL.lua_newtable(L);
            LuaDLL.lua_pushstring(L, "UIBetterGrid");
            LuaDLL.lua_setfield(L, -2, "name");
            LuaDLL.lua_pushstdcallcfunction(L, LuaStatic.GameObjectGC);
            LuaDLL.lua_setfield(L, -2, "__gc");
            LuaDLL.lua_pushstdcallcfunction(L, __towatch);
            LuaDLL.lua_setfield(L, -2, "__towatch");
            // Stack is now method table, named table, this new table; each pushvalue(-4) below
            // copies one of those three in the same order, as createcstable's arguments.
            LuaDLL.lua_newtable(L);
            LuaDLL.lua_getglobal(L, "createcstable");
            LuaDLL.lua_pushvalue(L, -4);
            LuaDLL.lua_pushvalue(L, -4);
            LuaDLL.lua_pushvalue(L, -4);
            // pcall pops the function and its three arguments, returns nothing and leaves the
            // three tables in place.
            LuaDLL.lua_pcall(L, 3, 0, 0);
            // The top table (passed third to createcstable) becomes the metatable of the named
            // table below it, and is popped.
            LuaDLL.lua_setmetatable(L, -2);
            // Pops the named table into the global UIBetterGrid, leaving only the method table,
            // which the next line pops.
            LuaDLL.lua_setglobal(L, "UIBetterGrid");
            LuaDLL.lua_pop(L, 1);
        }
    }
}
