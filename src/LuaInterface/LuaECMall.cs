/*
 * Exposes ECMall to Lua as a set of static C functions. Each one reads its receiver from stack
 * slot 1, forwards to the matching ECMall method and pushes one result. Register builds the method
 * table, publishes it as global mtECMall and wraps it in mtpECMall as an __index table. SetMtLink
 * then reads mtECMall back, so Register must run first. Item lookups return one wrapped ECMallItem
 * or the null wrapper, and catalog queries return a fresh 1-based Lua array. Create builds a new
 * ECMall and hands it to Lua through LuaStatic.addGameObject2Lua.
 */
namespace LuaInterface
{
    using System;
    using System.Collections.Generic;

    public class LuaECMall
    {
        public LuaECMall()
        {
        }

        /// <summary>
        /// Holds the same Dictionary instance as LuaStatic.objs, captured once when this type is
        /// initialized; if LuaStatic.objs were later given a new dictionary, this field would still
        /// hold the old one.
        /// </summary>
        public static readonly Dictionary<long, object> objs = LuaStatic.objs;

        /// <summary>
        /// Lua call shape: (mall, index[, typeName]). Looks up an item by index through
        /// ECMall.GetItem and always pushes exactly one value, so the Lua caller gets one return
        /// whether or not the item exists.
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int GetItem(IntPtr L)
        {
            // The `as` cast yields null both for a missing receiver and for an object of another
            // type, so either case takes the error path below.
            ECMall firstArg = Funcs.GetObj(L, 1) as ECMall;
            if (firstArg == null)
            {
                // Logs a traceback tagged "nullobj call" and then raises a Lua error through
                // lua_error instead of pushing a result.
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }
            int index = 0;
            // lua_tointeger reads a missing or non-numeric slot 2 as 0, so an omitted index asks
            // the mall for item 0.
            index = LuaDLL.lua_tointeger(L, 2);
            ECMallItem item = firstArg.GetItem(index);
            // The default wrapper name is the item's runtime class, so an object of a class
            // derived from ECMallItem is tagged with that derived class name rather than
            // "ECMallItem".
            string typeName = (item == null) ? string.Empty : item.GetType().Name;
            // An optional string in slot 3 overrides that name, letting the script choose which
            // Lua type the item is wrapped as; with no slot 3 the runtime name stays.
            if (LuaDLL.lua_isstring(L, 3))
            {
                typeName = LuaDLL.lua_tostring(L, 3);
            }
            // A missing item is still pushed, as the null wrapper with an empty type name, so the
            // return count of 1 always matches the stack.
            if (item == null)
            {
                LuaStatic.addGameObject2Lua(L, null, string.Empty);
            }
            else
            {
                LuaStatic.addGameObject2Lua(L, item, typeName);
            }

            return 1;
        }

        /// <summary>
        /// Same flow and argument slots as GetItem, including the slot-3 type override, but the
        /// lookup goes through ECMall.GetItem_Gold.
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int GetItem_Gold(IntPtr L)
        {
            ECMall firstArg = Funcs.GetObj(L, 1) as ECMall;
            if (firstArg == null)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }
            int index = 0;
            index = LuaDLL.lua_tointeger(L, 2);
            ECMallItem item = firstArg.GetItem_Gold(index);
            string typeName = (item == null) ? string.Empty : item.GetType().Name;
            if (LuaDLL.lua_isstring(L, 3))
            {
                typeName = LuaDLL.lua_tostring(L, 3);
            }
            if (item == null)
            {
                LuaStatic.addGameObject2Lua(L, null, string.Empty);
            }
            else
            {
                LuaStatic.addGameObject2Lua(L, item, typeName);
            }

            return 1;
        }

        /// <summary>
        /// Same flow and argument slots as GetItem, but the lookup goes through
        /// ECMall.GetItem_Repu.
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int GetItem_Repu(IntPtr L)
        {
            ECMall firstArg = Funcs.GetObj(L, 1) as ECMall;
            if (firstArg == null)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }
            int index = 0;
            index = LuaDLL.lua_tointeger(L, 2);
            ECMallItem item = firstArg.GetItem_Repu(index);
            string typeName = (item == null) ? string.Empty : item.GetType().Name;
            if (LuaDLL.lua_isstring(L, 3))
            {
                typeName = LuaDLL.lua_tostring(L, 3);
            }
            if (item == null)
            {
                LuaStatic.addGameObject2Lua(L, null, string.Empty);
            }
            else
            {
                LuaStatic.addGameObject2Lua(L, item, typeName);
            }

            return 1;
        }

        /// <summary>
        /// Same flow and argument slots as GetItem, but the lookup goes through
        /// ECMall.GetItem_Present.
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int GetItem_Present(IntPtr L)
        {
            ECMall firstArg = Funcs.GetObj(L, 1) as ECMall;
            if (firstArg == null)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }
            int index = 0;
            index = LuaDLL.lua_tointeger(L, 2);
            ECMallItem item = firstArg.GetItem_Present(index);
            string typeName = (item == null) ? string.Empty : item.GetType().Name;
            if (LuaDLL.lua_isstring(L, 3))
            {
                typeName = LuaDLL.lua_tostring(L, 3);
            }
            if (item == null)
            {
                LuaStatic.addGameObject2Lua(L, null, string.Empty);
            }
            else
            {
                LuaStatic.addGameObject2Lua(L, item, typeName);
            }

            return 1;
        }

        /// <summary>
        /// Lua call shape: (mall, tid, flag[, typeName]). The extra boolean moves the optional type
        /// name from slot 3 to slot 4; the result is pushed exactly as in GetItem.
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int FindItemByTid(IntPtr L)
        {
            ECMall firstArg = Funcs.GetObj(L, 1) as ECMall;
            if (firstArg == null)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }
            int tid = 0;
            tid = LuaDLL.lua_tointeger(L, 2);
            bool flag = false;
            // lua_toboolean follows Lua truthiness: nil, a missing slot or false give false, and
            // any other value, including 0, gives true.
            flag = LuaDLL.lua_toboolean(L, 3);
            ECMallItem item = firstArg.FindItemByTid(tid, flag);
            string typeName = (item == null) ? string.Empty : item.GetType().Name;
            // Slot 4, not 3, is checked here because slot 3 holds the flag.
            if (LuaDLL.lua_isstring(L, 4))
            {
                typeName = LuaDLL.lua_tostring(L, 4);
            }
            if (item == null)
            {
                LuaStatic.addGameObject2Lua(L, null, string.Empty);
            }
            else
            {
                LuaStatic.addGameObject2Lua(L, item, typeName);
            }

            return 1;
        }

        /// <summary>
        /// Same argument layout as FindItemByTid (tid in slot 2, flag in slot 3, type name in slot
        /// 4), forwarded to ECMall.FindItemByTid_Gold.
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int FindItemByTid_Gold(IntPtr L)
        {
            ECMall firstArg = Funcs.GetObj(L, 1) as ECMall;
            if (firstArg == null)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }
            int tid = 0;
            tid = LuaDLL.lua_tointeger(L, 2);
            bool flag = false;
            flag = LuaDLL.lua_toboolean(L, 3);
            ECMallItem item = firstArg.FindItemByTid_Gold(tid, flag);
            string typeName = (item == null) ? string.Empty : item.GetType().Name;
            if (LuaDLL.lua_isstring(L, 4))
            {
                typeName = LuaDLL.lua_tostring(L, 4);
            }
            if (item == null)
            {
                LuaStatic.addGameObject2Lua(L, null, string.Empty);
            }
            else
            {
                LuaStatic.addGameObject2Lua(L, item, typeName);
            }

            return 1;
        }

        /// <summary>
        /// Same argument layout as FindItemByTid, forwarded to ECMall.FindItemByTid_Repu.
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int FindItemByTid_Repu(IntPtr L)
        {
            ECMall firstArg = Funcs.GetObj(L, 1) as ECMall;
            if (firstArg == null)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }
            int tid = 0;
            tid = LuaDLL.lua_tointeger(L, 2);
            bool flag = false;
            flag = LuaDLL.lua_toboolean(L, 3);
            ECMallItem item = firstArg.FindItemByTid_Repu(tid, flag);
            string typeName = (item == null) ? string.Empty : item.GetType().Name;
            if (LuaDLL.lua_isstring(L, 4))
            {
                typeName = LuaDLL.lua_tostring(L, 4);
            }
            if (item == null)
            {
                LuaStatic.addGameObject2Lua(L, null, string.Empty);
            }
            else
            {
                LuaStatic.addGameObject2Lua(L, item, typeName);
            }

            return 1;
        }

        /// <summary>
        /// Same argument layout as FindItemByTid, forwarded to ECMall.FindItemByTid_Present.
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int FindItemByTid_Present(IntPtr L)
        {
            ECMall firstArg = Funcs.GetObj(L, 1) as ECMall;
            if (firstArg == null)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }
            int tid = 0;
            tid = LuaDLL.lua_tointeger(L, 2);
            bool flag = false;
            flag = LuaDLL.lua_toboolean(L, 3);
            ECMallItem item = firstArg.FindItemByTid_Present(tid, flag);
            string typeName = (item == null) ? string.Empty : item.GetType().Name;
            if (LuaDLL.lua_isstring(L, 4))
            {
                typeName = LuaDLL.lua_tostring(L, 4);
            }
            if (item == null)
            {
                LuaStatic.addGameObject2Lua(L, null, string.Empty);
            }
            else
            {
                LuaStatic.addGameObject2Lua(L, item, typeName);
            }

            return 1;
        }

        /// <summary>
        /// Copies the List returned by ECMall.GetCatalogList into a new Lua array table, wrapping
        /// each entry with the fixed type name "ECMallCatalog" rather than its runtime class.
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int GetCatalogList(IntPtr L)
        {
            ECMall firstArg = Funcs.GetObj(L, 1) as ECMall;
            if (firstArg == null)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }
            List<ECMallCatalog> catalogs = firstArg.GetCatalogList();
            int count = 0;
            // The result table sits at the top of the stack for the whole loop; each pass leaves
            // the stack exactly as it found it.
            LuaDLL.lua_newtable(L);
            foreach (ECMallCatalog catalog in catalogs)
            {
                if (catalog == null)
                {
                    // A null catalog is still stored, as the null wrapper, and still advances
                    // count, so Lua indexes stay aligned with list positions.
                    LuaStatic.addGameObject2Lua(L, null, string.Empty);
                }
                else
                {
                    LuaStatic.addGameObject2Lua(L, catalog, "ECMallCatalog");
                }
                count++;
                // Stack for one element: [table, obj] becomes [table, obj, key] after this push
                // and [table, key, obj] after the insert. settable at -3 then stores table[key] =
                // obj and pops both. With three catalogs the keys are 1, 2 and 3.
                LuaDLL.lua_pushnumber(L, count);
                LuaDLL.lua_insert(L, -2);
                LuaDLL.lua_settable(L, -3);
            }
            // Only the table remains above the arguments, and it is the single returned value; an
            // empty list yields an empty table.
            return 1;
        }

        /// <summary>
        /// Same array build as GetCatalogList, fed from ECMall.GetCatalogList_Gold.
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int GetCatalogList_Gold(IntPtr L)
        {
            ECMall firstArg = Funcs.GetObj(L, 1) as ECMall;
            if (firstArg == null)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }
            List<ECMallCatalog> catalogs = firstArg.GetCatalogList_Gold();
            int count = 0;
            LuaDLL.lua_newtable(L);
            foreach (ECMallCatalog catalog in catalogs)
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
                LuaDLL.lua_pushnumber(L, count);
                LuaDLL.lua_insert(L, -2);
                LuaDLL.lua_settable(L, -3);
            }
            return 1;
        }

        /// <summary>
        /// Same array build as GetCatalogList, fed from ECMall.GetCatalogList_Repu.
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int GetCatalogList_Repu(IntPtr L)
        {
            ECMall firstArg = Funcs.GetObj(L, 1) as ECMall;
            if (firstArg == null)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }
            List<ECMallCatalog> catalogs = firstArg.GetCatalogList_Repu();
            int count = 0;
            LuaDLL.lua_newtable(L);
            foreach (ECMallCatalog catalog in catalogs)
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
                LuaDLL.lua_pushnumber(L, count);
                LuaDLL.lua_insert(L, -2);
                LuaDLL.lua_settable(L, -3);
            }
            return 1;
        }

        /// <summary>
        /// Same array build as GetCatalogList, fed from ECMall.GetCatalogList_Present.
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int GetCatalogList_Present(IntPtr L)
        {
            ECMall firstArg = Funcs.GetObj(L, 1) as ECMall;
            if (firstArg == null)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }
            List<ECMallCatalog> catalogs = firstArg.GetCatalogList_Present();
            int count = 0;
            LuaDLL.lua_newtable(L);
            foreach (ECMallCatalog catalog in catalogs)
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
                LuaDLL.lua_pushnumber(L, count);
                LuaDLL.lua_insert(L, -2);
                LuaDLL.lua_settable(L, -3);
            }
            return 1;
        }

        /// <summary>
        /// Lua call shape: (mall, catalogName). Passes the string from slot 2 to
        /// ECMall.GetPresentCatalog_Gender and returns its int result as a Lua integer.
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int GetPresentCatalog_Gender(IntPtr L)
        {
            ECMall firstArg = Funcs.GetObj(L, 1) as ECMall;
            if (firstArg == null)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }
            string catalogName = null;
            catalogName = LuaDLL.lua_tostring(L, 2);
            int gender = firstArg.GetPresentCatalog_Gender(catalogName);
            LuaDLL.lua_pushinteger(L, gender);
            return 1;
        }

        /// <summary>
        /// Lua call shape: (mall, mallType) -&gt; boolean. The mall type is read with
        /// lua_tointeger, so a missing value becomes 0, and the bool from ECMall.LoadMallData is
        /// pushed as a Lua boolean.
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int LoadMallData(IntPtr L)
        {
            ECMall firstArg = Funcs.GetObj(L, 1) as ECMall;
            if (firstArg == null)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }
            int mallType = 0;
            mallType = LuaDLL.lua_tointeger(L, 2);
            bool result = firstArg.LoadMallData(mallType);
            LuaDLL.lua_pushboolean(L, result);
            return 1;
        }

        /// <summary>
        /// Lua call shape: (mall) -&gt; boolean, passing through the result of ECMall.Init.
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int Init(IntPtr L)
        {
            ECMall firstArg = Funcs.GetObj(L, 1) as ECMall;
            if (firstArg == null)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }
            bool result = firstArg.Init();
            LuaDLL.lua_pushboolean(L, result);
            return 1;
        }

        /// <summary>
        /// Installed as the __towatch field by SetMtLink. Builds a new table describing the
        /// receiver through LuaDump.DumpValue under the label "ECMall".
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int __towatch(IntPtr L)
        {
            ECMall firstArg = Funcs.GetObj(L, 1) as ECMall;
            if (firstArg == null)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }
            // Each call gets a fresh visited map, so objects recorded by an earlier dump do not
            // carry over.
            Dictionary<object, bool> visited = new Dictionary<object, bool>();
            // The new table is pushed before DumpValue runs and is the one value returned.
            LuaDLL.lua_newtable(L);
            LuaDump.DumpValue(L, firstArg, "ECMall", 0, visited);
            return 1;
        }

        /// <summary>
        /// Builds the Lua method table for ECMall. Each pushstdcallcfunction/setfield pair stores
        /// one function under its key and pops it, so only the table stays on the stack. Besides
        /// the wrappers it adds "unbind", mapped to LuaStatic.removeGameObjectFrameCache, and
        /// "Create". The stack ends as it was on entry.
        /// </summary>
        public static void Register(IntPtr L)
        {
            LuaDLL.lua_newtable(L);
            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(LuaECMall.GetItem));
            LuaDLL.lua_setfield(L, -2, "GetItem");
            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(LuaECMall.GetItem_Gold));
            LuaDLL.lua_setfield(L, -2, "GetItem_Gold");
            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(LuaECMall.GetItem_Repu));
            LuaDLL.lua_setfield(L, -2, "GetItem_Repu");
            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(LuaECMall.GetItem_Present));
            LuaDLL.lua_setfield(L, -2, "GetItem_Present");
            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(LuaECMall.FindItemByTid));
            LuaDLL.lua_setfield(L, -2, "FindItemByTid");
            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(LuaECMall.FindItemByTid_Gold));
            LuaDLL.lua_setfield(L, -2, "FindItemByTid_Gold");
            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(LuaECMall.FindItemByTid_Repu));
            LuaDLL.lua_setfield(L, -2, "FindItemByTid_Repu");
            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(LuaECMall.FindItemByTid_Present));
            LuaDLL.lua_setfield(L, -2, "FindItemByTid_Present");
            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(LuaECMall.GetCatalogList));
            LuaDLL.lua_setfield(L, -2, "GetCatalogList");
            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(LuaECMall.GetCatalogList_Gold));
            LuaDLL.lua_setfield(L, -2, "GetCatalogList_Gold");
            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(LuaECMall.GetCatalogList_Repu));
            LuaDLL.lua_setfield(L, -2, "GetCatalogList_Repu");
            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(LuaECMall.GetCatalogList_Present));
            LuaDLL.lua_setfield(L, -2, "GetCatalogList_Present");
            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(LuaECMall.GetPresentCatalog_Gender));
            LuaDLL.lua_setfield(L, -2, "GetPresentCatalog_Gender");
            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(LuaECMall.LoadMallData));
            LuaDLL.lua_setfield(L, -2, "LoadMallData");
            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(LuaECMall.Init));
            LuaDLL.lua_setfield(L, -2, "Init");
            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(LuaStatic.removeGameObjectFrameCache));
            LuaDLL.lua_setfield(L, -2, "unbind");
            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(LuaECMall.Create));
            LuaDLL.lua_setfield(L, -2, "Create");
            // Duplicates the method table so setglobal can consume the copy while the original
            // stays for the __index step.
            LuaDLL.lua_pushvalue(L, -1);
            LuaDLL.lua_setglobal(L, "mtECMall");
            // Stack here is [methods, proxy]. Pushing methods again and storing it as
            // proxy.__index makes lookups on mtpECMall fall through to the mtECMall functions.
            LuaDLL.lua_newtable(L);
            LuaDLL.lua_pushvalue(L, -2);
            LuaDLL.lua_setfield(L, -2, "__index");
            LuaDLL.lua_setglobal(L, "mtpECMall");
            // Pops the method table; it stays reachable through both globals.
            LuaDLL.lua_pop(L, 1);
        }

        /// <summary>
        /// Reads global mtECMall, so Register must have run. The stack goes from [mt] to [mt, t],
        /// where t gets name, __gc (LuaStatic.GameObjectGC) and __towatch. Then comes [mt, t, u]
        /// for a fresh empty table and [mt, t, u, createcstable]. The three pushvalue(-4) calls
        /// copy mt, t and u in that order, because each push shifts the next target to -4.
        /// </summary>
        public static void SetMtLink(IntPtr L)
        {
            LuaDLL.lua_getglobal(L, "mtECMall");
            LuaDLL.lua_newtable(L);
            LuaDLL.lua_pushstring(L, "ECMall");
            LuaDLL.lua_setfield(L, -2, "name");
            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(LuaStatic.GameObjectGC));
            LuaDLL.lua_setfield(L, -2, "__gc");
            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(LuaECMall.__towatch));
            LuaDLL.lua_setfield(L, -2, "__towatch");
            LuaDLL.lua_newtable(L);
            LuaDLL.lua_getglobal(L, "createcstable");
            LuaDLL.lua_pushvalue(L, -4);
            LuaDLL.lua_pushvalue(L, -4);
            LuaDLL.lua_pushvalue(L, -4);
            // Calls createcstable(mt, t, u) in protected mode with no results kept, which removes
            // the function and its three arguments and returns the stack to [mt, t, u].
            LuaDLL.lua_pcall(L, 3, 0, 0);
            // Attaches the class table as the metatable of the name/__gc table before publishing
            // that table as global ECMall; the final pop removes mtECMall.
            LuaDLL.lua_setmetatable(L, -2);
            // Stores the table under the same name as the C# type, replacing any earlier global
            // ECMall.
            LuaDLL.lua_setglobal(L, "ECMall");
            LuaDLL.lua_pop(L, 1);
        }

        /// <summary>
        /// Ignores any Lua arguments. Builds an ECMall with its parameterless constructor and
        /// pushes it wrapped as "ECMall"; neither Init nor LoadMallData is called here.
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int Create(IntPtr L)
        {
            ECMall mall = new ECMall();
            LuaStatic.addGameObject2Lua(L, mall, "ECMall");
            return 1;
        }
    }
}
