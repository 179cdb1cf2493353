/*
 * Exposes a UITable component to Lua as one C function per field read or write, plus calls for
 * SortByNumberSuffix and Reposition, each taking the component as Lua argument 1. Register gathers
 * these functions into the global mtUITable and sets it as the __index of mtpUITable. SetMtLink
 * needs Register to have run first. It makes the global mtpUILayout the metatable of mtUITable and
 * builds the global UITable table carrying the name, __gc and __towatch entries. Every function
 * except get_isnil raises a Lua error when argument 1 does not resolve to a UITable. repositionNow
 * can only be written from Lua, because no getter is registered for it.
 */
namespace LuaInterface
{
    public class LuaUITable
    {
        /// <summary>
        /// Refers to the same dictionary as LuaStatic.objs and LuaUIStretch.objs, so get_isnil here
        /// reads the same entries LuaUIStretch does.
        /// </summary>
        public static readonly System.Collections.Generic.Dictionary<System.Int64, System.Object> objs = LuaStatic.objs;
        /// <summary>
        /// Pushes the prefix string as it is. set_sortNamePrefix stores whatever lua_tostring
        /// returns for argument 2.
        /// </summary>
        [LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
        static public System.Int32 get_sortNamePrefix(System.IntPtr L)
        {
            // As in every accessor here, a non-UITable object yields null from the as cast and
            // takes the error path.
            UITable self = Funcs.GetObj(L, 1) as UITable;
            if (self == null)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaInterface.LuaDLL.lua_error(L);
                return 1;
            }
            LuaInterface.LuaDLL.lua_pushstring(L, self.sortNamePrefix);
            return 1;
        }
        [LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
        static public System.Int32 set_sortNamePrefix(System.IntPtr L)
        {
            UITable self = Funcs.GetObj(L, 1) as UITable;
            if (self == null)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaInterface.LuaDLL.lua_error(L);
                return 1;
            }
            self.sortNamePrefix = LuaInterface.LuaDLL.lua_tostring(L, 2);
            return 0;
        }
        /// <summary>
        /// Write-only from Lua: there is no get_repositionNow, so scripts cannot read the flag
        /// back. lua_toboolean counts any value other than nil or false as true, including 0.
        /// </summary>
        [LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
        static public System.Int32 set_repositionNow(System.IntPtr L)
        {
            UITable self = Funcs.GetObj(L, 1) as UITable;
            if (self == null)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaInterface.LuaDLL.lua_error(L);
                return 1;
            }
            self.repositionNow = LuaInterface.LuaDLL.lua_toboolean(L, 2);
            return 0;
        }
        /// <summary>
        /// Returns a new Lua array of the component's children, one Transform per entry, keyed from
        /// 1 in iteration order. An empty children collection gives an empty table.
        /// </summary>
        [LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
        static public System.Int32 get_children(System.IntPtr L)
        {
            UITable self = Funcs.GetObj(L, 1) as UITable;
            if (self == null)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaInterface.LuaDLL.lua_error(L);
                return 1;
            }
            System.Int32 i = 0;
            LuaInterface.LuaDLL.lua_newtable(L);
            // If children is null, foreach throws NullReferenceException before any entry is
            // written.
            foreach (UnityEngine.Transform val2 in self.children)
            {
                // A null or destroyed Transform is still pushed, through the empty-type branch.
                // Its index is still consumed, so later children keep their positions.
                if (val2 == null)
                {
                    LuaStatic.addGameObject2Lua(L, null, string.Empty);
                }
                else
                {
                    LuaStatic.addGameObject2Lua(L, val2, "Transform");
                }
                // The index is incremented before use, so the first child lands at key 1, as Lua
                // arrays expect.
                i++;
                LuaInterface.LuaDLL.lua_pushnumber(L, i);
                // addGameObject2Lua pushed the value first, so insert moves the key beneath it,
                // giving array, key, value. settable at -3 then writes array[i] = value and pops
                // both. Example: with two children the loop stores keys 1 and 2 and leaves only
                // the array on the stack.
                LuaInterface.LuaDLL.lua_insert(L, -2);
                LuaInterface.LuaDLL.lua_settable(L, -3);
            }
            return 1;
        }
        /// <summary>
        /// Pushes the int column count unchanged.
        /// </summary>
        [LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
        static public System.Int32 get_columns(System.IntPtr L)
        {
            UITable self = Funcs.GetObj(L, 1) as UITable;
            if (self == null)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaInterface.LuaDLL.lua_error(L);
                return 1;
            }
            LuaInterface.LuaDLL.lua_pushinteger(L, self.columns);
            return 1;
        }
        [LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
        static public System.Int32 set_columns(System.IntPtr L)
        {
            UITable self = Funcs.GetObj(L, 1) as UITable;
            if (self == null)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaInterface.LuaDLL.lua_error(L);
                return 1;
            }
            // lua_tointeger gives 0 for a non-numeric argument, so a bad value sets columns to 0
            // instead of raising an error.
            self.columns = LuaInterface.LuaDLL.lua_tointeger(L, 2);
            return 0;
        }
        /// <summary>
        /// Direction travels to and from Lua as its underlying integer, as sorting does below.
        /// </summary>
        [LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
        static public System.Int32 get_direction(System.IntPtr L)
        {
            UITable self = Funcs.GetObj(L, 1) as UITable;
            if (self == null)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaInterface.LuaDLL.lua_error(L);
                return 1;
            }
            LuaInterface.LuaDLL.lua_pushinteger(L, (System.Int32)self.direction);
            return 1;
        }
        [LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
        static public System.Int32 set_direction(System.IntPtr L)
        {
            UITable self = Funcs.GetObj(L, 1) as UITable;
            if (self == null)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaInterface.LuaDLL.lua_error(L);
                return 1;
            }
            // The cast accepts any integer, including ones that match no Direction member.
            self.direction = (UITable.Direction)LuaInterface.LuaDLL.lua_tointeger(L, 2);
            return 0;
        }
        [LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
        static public System.Int32 get_sorting(System.IntPtr L)
        {
            UITable self = Funcs.GetObj(L, 1) as UITable;
            if (self == null)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaInterface.LuaDLL.lua_error(L);
                return 1;
            }
            LuaInterface.LuaDLL.lua_pushinteger(L, (System.Int32)self.sorting);
            return 1;
        }
        [LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
        static public System.Int32 set_sorting(System.IntPtr L)
        {
            UITable self = Funcs.GetObj(L, 1) as UITable;
            if (self == null)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaInterface.LuaDLL.lua_error(L);
                return 1;
            }
            // Same unchecked integer cast, here into the Sorting enum.
            self.sorting = (UITable.Sorting)LuaInterface.LuaDLL.lua_tointeger(L, 2);
            return 0;
        }
        [LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
        static public System.Int32 get_hideInactive(System.IntPtr L)
        {
            UITable self = Funcs.GetObj(L, 1) as UITable;
            if (self == null)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaInterface.LuaDLL.lua_error(L);
                return 1;
            }
            LuaInterface.LuaDLL.lua_pushboolean(L, self.hideInactive);
            return 1;
        }
        [LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
        static public System.Int32 set_hideInactive(System.IntPtr L)
        {
            UITable self = Funcs.GetObj(L, 1) as UITable;
            if (self == null)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaInterface.LuaDLL.lua_error(L);
                return 1;
            }
            // hideInactive, keepWithinPanel and center all share this lua_toboolean conversion,
            // where only nil and false give false.
            self.hideInactive = LuaInterface.LuaDLL.lua_toboolean(L, 2);
            return 0;
        }
        [LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
        static public System.Int32 get_keepWithinPanel(System.IntPtr L)
        {
            UITable self = Funcs.GetObj(L, 1) as UITable;
            if (self == null)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaInterface.LuaDLL.lua_error(L);
                return 1;
            }
            LuaInterface.LuaDLL.lua_pushboolean(L, self.keepWithinPanel);
            return 1;
        }
        [LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
        static public System.Int32 set_keepWithinPanel(System.IntPtr L)
        {
            UITable self = Funcs.GetObj(L, 1) as UITable;
            if (self == null)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaInterface.LuaDLL.lua_error(L);
                return 1;
            }
            self.keepWithinPanel = LuaInterface.LuaDLL.lua_toboolean(L, 2);
            return 0;
        }
        /// <summary>
        /// Padding goes through the same Vector2 helpers as LuaUIStretch's size fields.
        /// </summary>
        [LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
        static public System.Int32 get_padding(System.IntPtr L)
        {
            UITable self = Funcs.GetObj(L, 1) as UITable;
            if (self == null)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaInterface.LuaDLL.lua_error(L);
                return 1;
            }
            LuaStatic.WriteVector2ToLua(L, self.padding);
            return 1;
        }
        [LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
        static public System.Int32 set_padding(System.IntPtr L)
        {
            UITable self = Funcs.GetObj(L, 1) as UITable;
            if (self == null)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaInterface.LuaDLL.lua_error(L);
                return 1;
            }
            UnityEngine.Vector2 v2;
            // The vector is read into a local first, so the field is replaced only after
            // ReadVector2FromLua returns.
            v2 = LuaStatic.ReadVector2FromLua(L, 2);
            self.padding = v2;
            return 0;
        }
        [LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
        static public System.Int32 get_center(System.IntPtr L)
        {
            UITable self = Funcs.GetObj(L, 1) as UITable;
            if (self == null)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaInterface.LuaDLL.lua_error(L);
                return 1;
            }
            LuaInterface.LuaDLL.lua_pushboolean(L, self.center);
            return 1;
        }
        [LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
        static public System.Int32 set_center(System.IntPtr L)
        {
            UITable self = Funcs.GetObj(L, 1) as UITable;
            if (self == null)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaInterface.LuaDLL.lua_error(L);
                return 1;
            }
            self.center = LuaInterface.LuaDLL.lua_toboolean(L, 2);
            return 0;
        }
        /// <summary>
        /// Wraps the component's own SortByNumberSuffix. Arguments 2 and 3 are optional Transforms,
        /// with nil or a missing argument mapped to null. The int result is pushed as the single
        /// return value. A non-Transform object makes the direct cast throw InvalidCastException.
        /// </summary>
        [LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
        static public System.Int32 SortByNumberSuffix(System.IntPtr L)
        {
            UITable self = Funcs.GetObj(L, 1) as UITable;
            if (self == null)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaInterface.LuaDLL.lua_error(L);
                return 1;
            }
            UnityEngine.Transform left = null;
            if (!LuaInterface.LuaDLL.lua_isnoneornil(L, 2))
            {
                left = (UnityEngine.Transform)Funcs.GetObj(L, 2);
            }
            else
            {
                left = null;
            }
            UnityEngine.Transform right = null;
            if (!LuaInterface.LuaDLL.lua_isnoneornil(L, 3))
            {
                right = (UnityEngine.Transform)Funcs.GetObj(L, 3);
            }
            else
            {
                right = null;
            }
            System.Int32 o = self.SortByNumberSuffix(left, right);
            LuaInterface.LuaDLL.lua_pushinteger(L, o);
            return 1;
        }
        /// <summary>
        /// Runs the component's Reposition during the Lua call and returns no values. It invokes
        /// the method directly rather than going through the repositionNow field.
        /// </summary>
        [LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
        static public System.Int32 Reposition(System.IntPtr L)
        {
            UITable self = Funcs.GetObj(L, 1) as UITable;
            if (self == null)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaInterface.LuaDLL.lua_error(L);
                return 1;
            }
            self.Reposition();
            return 0;
        }
        /// <summary>
        /// Builds the debug view that SetMtLink installs as __towatch on the UITable table. A new
        /// dictionary per call keeps successive dumps independent, and the value DumpValue leaves
        /// on top is the one result.
        /// </summary>
        [LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
        static public System.Int32 __towatch(System.IntPtr L)
        {
            UITable self = Funcs.GetObj(L, 1) as UITable;
            if (self == null)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaInterface.LuaDLL.lua_error(L);
                return 1;
            }
            System.Collections.Generic.Dictionary<System.Object, System.Boolean> ws = new System.Collections.Generic.Dictionary<System.Object, System.Boolean>();
            LuaInterface.LuaDLL.lua_newtable(L);
            LuaInterface.LuaDump.DumpValue(L, self, "UITable", 0, ws);
            return 1;
        }
        /// <summary>
        /// Pushes true when the userdata in argument 1 has no entry in objs, or when its stored
        /// object compares equal to null. A destroyed UITable therefore reads as nil without the
        /// nullobj error path.
        /// </summary>
        [LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
        static public System.Int32 get_isnil(System.IntPtr L)
        {
            System.IntPtr p = LuaInterface.LuaDLL.lua_touserdata(L, 1);
            UITable value = null;
            System.Object oriObj = null;
            if (objs.TryGetValue(p.ToInt64(), out oriObj))
            {
                // The direct cast throws InvalidCastException if the address maps to an object
                // that is not a UITable.
                value = (UITable)oriObj;
                LuaInterface.LuaDLL.lua_pushboolean(L, value == null);
            }
            else
            {
                LuaInterface.LuaDLL.lua_pushboolean(L, true);
            }
            return 1;
        }
        /// <summary>
        /// Fills one method table with every function above except __towatch, which SetMtLink
        /// places on the class table instead. Each setfield pops its function, so the table stays
        /// at -2 throughout.
        /// </summary>
        public static void Register(System.IntPtr L)
        {
            LuaInterface.LuaDLL.lua_newtable(L);
            LuaInterface.LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(get_sortNamePrefix));
            LuaInterface.LuaDLL.lua_setfield(L, -2, "get_sortNamePrefix");
            LuaInterface.LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(set_sortNamePrefix));
            LuaInterface.LuaDLL.lua_setfield(L, -2, "set_sortNamePrefix");
            LuaInterface.LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(set_repositionNow));
            LuaInterface.LuaDLL.lua_setfield(L, -2, "set_repositionNow");
            LuaInterface.LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(get_children));
            LuaInterface.LuaDLL.lua_setfield(L, -2, "get_children");
            LuaInterface.LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(get_columns));
            LuaInterface.LuaDLL.lua_setfield(L, -2, "get_columns");
            LuaInterface.LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(set_columns));
            LuaInterface.LuaDLL.lua_setfield(L, -2, "set_columns");
            LuaInterface.LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(get_direction));
            LuaInterface.LuaDLL.lua_setfield(L, -2, "get_direction");
            LuaInterface.LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(set_direction));
            LuaInterface.LuaDLL.lua_setfield(L, -2, "set_direction");
            LuaInterface.LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(get_sorting));
            LuaInterface.LuaDLL.lua_setfield(L, -2, "get_sorting");
            LuaInterface.LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(set_sorting));
            LuaInterface.LuaDLL.lua_setfield(L, -2, "set_sorting");
            LuaInterface.LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(get_hideInactive));
            LuaInterface.LuaDLL.lua_setfield(L, -2, "get_hideInactive");
            LuaInterface.LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(set_hideInactive));
            LuaInterface.LuaDLL.lua_setfield(L, -2, "set_hideInactive");
            LuaInterface.LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(get_keepWithinPanel));
            LuaInterface.LuaDLL.lua_setfield(L, -2, "get_keepWithinPanel");
            LuaInterface.LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(set_keepWithinPanel));
            LuaInterface.LuaDLL.lua_setfield(L, -2, "set_keepWithinPanel");
            LuaInterface.LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(get_padding));
            LuaInterface.LuaDLL.lua_setfield(L, -2, "get_padding");
            LuaInterface.LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(set_padding));
            LuaInterface.LuaDLL.lua_setfield(L, -2, "set_padding");
            LuaInterface.LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(get_center));
            LuaInterface.LuaDLL.lua_setfield(L, -2, "get_center");
            LuaInterface.LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(set_center));
            LuaInterface.LuaDLL.lua_setfield(L, -2, "set_center");
            LuaInterface.LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(SortByNumberSuffix));
            LuaInterface.LuaDLL.lua_setfield(L, -2, "SortByNumberSuffix");
            LuaInterface.LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(Reposition));
            LuaInterface.LuaDLL.lua_setfield(L, -2, "Reposition");
            LuaInterface.LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(get_isnil));
            LuaInterface.LuaDLL.lua_setfield(L, -2, "get_isnil");
            // unbind uses the shared LuaStatic.removeGameObjectFrameCache, not a UITable-specific
            // function.
            LuaInterface.LuaDLL.lua_pushstdcallcfunction(L, LuaStatic.removeGameObjectFrameCache);
            LuaInterface.LuaDLL.lua_setfield(L, -2, "unbind");
            // Keeps the table on the stack while its copy becomes the global mtUITable.
            LuaInterface.LuaDLL.lua_pushvalue(L, -1);
            LuaInterface.LuaDLL.lua_setglobal(L, "mtUITable");
            // mtpUITable gets __index = mtUITable, so a table or userdata using mtpUITable as its
            // metatable finds these functions by name. In SetMtLink, mtpUILayout plays that role
            // for this class.
            LuaInterface.LuaDLL.lua_newtable(L);
            LuaInterface.LuaDLL.lua_pushvalue(L, -2);
            LuaInterface.LuaDLL.lua_setfield(L, -2, "__index");
            LuaInterface.LuaDLL.lua_setglobal(L, "mtpUITable");
            // Pops the method table, leaving the stack as it was on entry.
            LuaInterface.LuaDLL.lua_pop(L, 1);
        }
        /// <summary>
        /// Requires Register to have created mtUITable and the global mtpUILayout to hold a table.
        /// Otherwise lua_setmetatable receives nil, and mtUITable gets no base.
        /// </summary>
        public static void SetMtLink(System.IntPtr L)
        {
            LuaInterface.LuaDLL.lua_getglobal(L, "mtUITable");
            LuaInterface.LuaDLL.lua_getglobal(L, "mtpUILayout");
            // Chains the method lookup: keys missing from mtUITable go through mtpUILayout's
            // __index.
            LuaInterface.LuaDLL.lua_setmetatable(L, -2);
            LuaInterface.LuaDLL.lua_newtable(L);
            LuaInterface.LuaDLL.lua_pushstring(L, "UITable");
            LuaInterface.LuaDLL.lua_setfield(L, -2, "name");
            LuaInterface.LuaDLL.lua_pushstdcallcfunction(L, LuaStatic.GameObjectGC);
            LuaInterface.LuaDLL.lua_setfield(L, -2, "__gc");
            LuaInterface.LuaDLL.lua_pushstdcallcfunction(L, __towatch);
            LuaInterface.LuaDLL.lua_setfield(L, -2, "__towatch");
            // The stack is now mtUITable, the class table, this new table, then createcstable. The
            // three pushvalue(-4) calls copy those three tables in that order as createcstable's
            // arguments.
            LuaInterface.LuaDLL.lua_newtable(L);
            LuaInterface.LuaDLL.lua_getglobal(L, "createcstable");
            LuaInterface.LuaDLL.lua_pushvalue(L, -4);
            LuaInterface.LuaDLL.lua_pushvalue(L, -4);
            LuaInterface.LuaDLL.lua_pushvalue(L, -4);
            // Calls createcstable with three arguments and keeps no results.
            LuaInterface.LuaDLL.lua_pcall(L, 3, 0, 0);
            // The new table becomes the class table's metatable, and the class table is published
            // as the global UITable. The final pop then removes mtUITable.
            LuaInterface.LuaDLL.lua_setmetatable(L, -2);
            LuaInterface.LuaDLL.lua_setglobal(L, "UITable");
            LuaInterface.LuaDLL.lua_pop(L, 1);
        }
    }
}
