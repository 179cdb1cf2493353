/*
 * Exposes ECMallCatalog's fields to Lua as paired get_/set_ functions that take the catalog from
 * stack slot 1. Getters push one value, while setters read slot 2, write the field and push
 * nothing. List fields are copied in both directions: getters build a fresh 1-based Lua array of
 * wrapped elements, and setters replace the C# list with a new one built from a Lua array.
 * Register publishes the function table as mtECMallCatalog and its __index wrapper
 * mtpECMallCatalog, which SetMtLink then reads, so Register must run first.
 */
namespace LuaInterface
{
    using System;
    using System.Collections.Generic;

    public class LuaECMallCatalog
    {
        public LuaECMallCatalog()
        {
        }

        /// <summary>
        /// Same Dictionary instance as LuaStatic.objs, taken once when this type is initialized.
        /// </summary>
        public static readonly Dictionary<long, object> objs = LuaStatic.objs;

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_Name(IntPtr L)
        {
            // A missing or wrong-typed receiver becomes null through `as` and raises a Lua error
            // after a traceback, the same guard every accessor here uses.
            ECMallCatalog firstArg = Funcs.GetObj(L, 1) as ECMallCatalog;
            if (firstArg == null)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }
            LuaDLL.lua_pushstring(L, firstArg.Name);
            return 1;
        }

        /// <summary>
        /// Lua call shape: (catalog, value). Returns 0 because a setter pushes no result.
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_Name(IntPtr L)
        {
            ECMallCatalog firstArg = Funcs.GetObj(L, 1) as ECMallCatalog;
            if (firstArg == null)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }
            firstArg.Name = LuaDLL.lua_tostring(L, 2);
            return 0;
        }

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_bItemValid(IntPtr L)
        {
            ECMallCatalog firstArg = Funcs.GetObj(L, 1) as ECMallCatalog;
            if (firstArg == null)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }
            LuaDLL.lua_pushboolean(L, firstArg.bItemValid);
            return 1;
        }

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_bItemValid(IntPtr L)
        {
            ECMallCatalog firstArg = Funcs.GetObj(L, 1) as ECMallCatalog;
            if (firstArg == null)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }
            // Lua truthiness applies: only nil, a missing slot and false store false, while 0 or
            // an empty string store true.
            firstArg.bItemValid = LuaDLL.lua_toboolean(L, 2);
            return 0;
        }

        /// <summary>
        /// Copies the nested catalogs into a new Lua table, so editing that table in Lua does not
        /// change the C# list; set_catalogList writes changes back.
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_catalogList(IntPtr L)
        {
            ECMallCatalog firstArg = Funcs.GetObj(L, 1) as ECMallCatalog;
            if (firstArg == null)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }
            int count = 0;
            LuaDLL.lua_newtable(L);
            foreach (ECMallCatalog catalog in firstArg.catalogList)
            {
                if (catalog == null)
                {
                    LuaStatic.addGameObject2Lua(L, null, string.Empty);
                }
                else
                {
                    LuaStatic.addGameObject2Lua(L, catalog, "ECMallCatalog");
                }
                count++;
                // Same [table, obj] to [table, key, obj] shuffle as the mall's catalog lists; a
                // null entry still takes its index.
                LuaDLL.lua_pushnumber(L, count);
                LuaDLL.lua_insert(L, -2);
                LuaDLL.lua_settable(L, -3);
            }
            return 1;
        }

        /// <summary>
        /// Replaces catalogList with a new list rather than clearing the old one, so other holders
        /// of the old list keep its contents.
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_catalogList(IntPtr L)
        {
            ECMallCatalog firstArg = Funcs.GetObj(L, 1) as ECMallCatalog;
            if (firstArg == null)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }
            firstArg.catalogList = new List<ECMallCatalog>();
            // lua_objlen gives the array length of the table in slot 2. For example, {a, b} yields
            // 2, and the loop reads keys 1 and 2.
            int length = LuaDLL.lua_objlen(L, 2);
            for (int i = 0; i < length; i++)
            {
                ECMallCatalog catalog = null;
                // Key i+1 turns the 0-based loop counter into Lua's 1-based index; gettable then
                // replaces the key on top with table[key].
                LuaDLL.lua_pushinteger(L, i + 1);
                LuaDLL.lua_gettable(L, 2);
                if (!LuaDLL.lua_isnoneornil(L, -1))
                {
                    // A direct cast, unlike the `as` used on slot 1, so a non-null object of
                    // another type throws InvalidCastException.
                    catalog = (ECMallCatalog)Funcs.GetObj(L, -1);
                }
                else
                {
                    // nil elements inside the counted length are kept as null entries, preserving
                    // positions.
                    catalog = null;
                }
                // Popping the value keeps the stack balanced across iterations, so slot 2 and the
                // -1 top index stay valid for the next read.
                LuaDLL.lua_pop(L, 1);
                firstArg.catalogList.Add(catalog);
            }
            return 0;
        }

        /// <summary>
        /// Same array build as get_catalogList, with elements wrapped as "ECMallCatalogItem".
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_ItemList(IntPtr L)
        {
            ECMallCatalog firstArg = Funcs.GetObj(L, 1) as ECMallCatalog;
            if (firstArg == null)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }
            int count = 0;
            LuaDLL.lua_newtable(L);
            foreach (ECMallCatalogItem catalogItem in firstArg.ItemList)
            {
                if (catalogItem == null)
                {
                    LuaStatic.addGameObject2Lua(L, null, string.Empty);
                }
                else
                {
                    LuaStatic.addGameObject2Lua(L, catalogItem, "ECMallCatalogItem");
                }
                count++;
                LuaDLL.lua_pushnumber(L, count);
                LuaDLL.lua_insert(L, -2);
                LuaDLL.lua_settable(L, -3);
            }
            return 1;
        }

        /// <summary>
        /// Rebuilds ItemList from the Lua array in slot 2 exactly as set_catalogList does, casting
        /// each non-nil element to ECMallCatalogItem.
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_ItemList(IntPtr L)
        {
            ECMallCatalog firstArg = Funcs.GetObj(L, 1) as ECMallCatalog;
            if (firstArg == null)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }
            firstArg.ItemList = new List<ECMallCatalogItem>();
            int length = LuaDLL.lua_objlen(L, 2);
            for (int i = 0; i < length; i++)
            {
                ECMallCatalogItem catalogItem = null;
                LuaDLL.lua_pushinteger(L, i + 1);
                LuaDLL.lua_gettable(L, 2);
                if (!LuaDLL.lua_isnoneornil(L, -1))
                {
                    catalogItem = (ECMallCatalogItem)Funcs.GetObj(L, -1);
                }
                else
                {
                    catalogItem = null;
                }
                LuaDLL.lua_pop(L, 1);
                firstArg.ItemList.Add(catalogItem);
            }
            return 0;
        }

        /// <summary>
        /// Dump hook installed as __towatch by SetMtLink; same flow as the mall version, with the
        /// label "ECMallCatalog".
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int __towatch(IntPtr L)
        {
            ECMallCatalog firstArg = Funcs.GetObj(L, 1) as ECMallCatalog;
            if (firstArg == null)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }
            Dictionary<object, bool> visited = new Dictionary<object, bool>();
            LuaDLL.lua_newtable(L);
            LuaDump.DumpValue(L, firstArg, "ECMallCatalog", 0, visited);
            return 1;
        }

        /// <summary>
        /// Registers the field accessors and "unbind" only; no Create entry is added here, so
        /// catalog instances reach Lua through other wrappers such as the mall's catalog lists.
        /// </summary>
        public static void Register(IntPtr L)
        {
            LuaDLL.lua_newtable(L);
            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(LuaECMallCatalog.get_Name));
            LuaDLL.lua_setfield(L, -2, "get_Name");
            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(LuaECMallCatalog.set_Name));
            LuaDLL.lua_setfield(L, -2, "set_Name");
            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(LuaECMallCatalog.get_bItemValid));
            LuaDLL.lua_setfield(L, -2, "get_bItemValid");
            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(LuaECMallCatalog.set_bItemValid));
            LuaDLL.lua_setfield(L, -2, "set_bItemValid");
            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(LuaECMallCatalog.get_catalogList));
            LuaDLL.lua_setfield(L, -2, "get_catalogList");
            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(LuaECMallCatalog.set_catalogList));
            LuaDLL.lua_setfield(L, -2, "set_catalogList");
            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(LuaECMallCatalog.get_ItemList));
            LuaDLL.lua_setfield(L, -2, "get_ItemList");
            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(LuaECMallCatalog.set_ItemList));
            LuaDLL.lua_setfield(L, -2, "set_ItemList");
            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(LuaStatic.removeGameObjectFrameCache));
            LuaDLL.lua_setfield(L, -2, "unbind");
            // Same globals layout as the mall: mtECMallCatalog holds the functions,
            // mtpECMallCatalog exposes them through __index, and the stack ends where it began.
            LuaDLL.lua_pushvalue(L, -1);
            LuaDLL.lua_setglobal(L, "mtECMallCatalog");
            LuaDLL.lua_newtable(L);
            LuaDLL.lua_pushvalue(L, -2);
            LuaDLL.lua_setfield(L, -2, "__index");
            LuaDLL.lua_setglobal(L, "mtpECMallCatalog");
            LuaDLL.lua_pop(L, 1);
        }

        /// <summary>
        /// Same stack sequence as the mall's SetMtLink. It reads mtECMallCatalog and builds a table
        /// with name, __gc and __towatch. It then calls createcstable with the method table, that
        /// table and a fresh one.
        /// </summary>
        public static void SetMtLink(IntPtr L)
        {
            LuaDLL.lua_getglobal(L, "mtECMallCatalog");
            LuaDLL.lua_newtable(L);
            LuaDLL.lua_pushstring(L, "ECMallCatalog");
            LuaDLL.lua_setfield(L, -2, "name");
            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(LuaStatic.GameObjectGC));
            LuaDLL.lua_setfield(L, -2, "__gc");
            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(LuaECMallCatalog.__towatch));
            LuaDLL.lua_setfield(L, -2, "__towatch");
            LuaDLL.lua_newtable(L);
            LuaDLL.lua_getglobal(L, "createcstable");
            LuaDLL.lua_pushvalue(L, -4);
            LuaDLL.lua_pushvalue(L, -4);
            LuaDLL.lua_pushvalue(L, -4);
            LuaDLL.lua_pcall(L, 3, 0, 0);
            // Sets the fresh third table as the metatable of the named table and pops it.
            // setglobal then stores the named table as ECMallCatalog, and the final pop removes
            // mtECMallCatalog.
            LuaDLL.lua_setmetatable(L, -2);
            LuaDLL.lua_setglobal(L, "ECMallCatalog");
            LuaDLL.lua_pop(L, 1);
        }
    }
}
