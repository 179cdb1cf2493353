/*
 * Exposes ECSkillManager to Lua through several calls: lookups by skill ID that return skill,
 * perform, sub-object and effect objects, a presence check, Init, a Create constructor and a debug
 * dump hook. Each instance callback resolves argument 1 to the manager and raises a Lua error with
 * a traceback if that fails. It then reads the ID from argument 2. The five object lookups wrap
 * their result through LuaStatic.addGameObject2Lua under a type name that argument 3 can override.
 * Register and SetMtLink build the mtECSkillManager, mtpECSkillManager and ECSkillManager globals
 * with the same stack steps as LuaECSkillGfx, and SetMtLink needs Register to have run first.
 */
namespace LuaInterface
{
    using System;
    using System.Collections.Generic;

    public class LuaECSkillManager
    {
        /// <summary>
        /// Refers to the same dictionary instance as LuaStatic.objs.
        /// </summary>
        public static readonly Dictionary<long, object> objs = LuaStatic.objs;

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int GetSkill(IntPtr L)
        {
            ECSkillManager target = Funcs.GetObj(L, 1) as ECSkillManager;
            if (target == null)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }
            int skillID = 0;
            // lua_tointeger gives 0 when argument 2 is missing or not a number, so GetSkill(mgr)
            // with no ID looks up skill 0.
            skillID = LuaDLL.lua_tointeger(L, 2);
            ECSkill o = target.GetSkill(skillID);
            // The default type name is the result's runtime class, so a subclass of ECSkill is
            // wrapped under its own class name rather than "ECSkill".
            string typeName = (o == null) ? string.Empty : o.GetType().Name;
            // lua_isstring is also true for numbers, so a numeric argument 3 such as 5 overrides
            // the name with "5"; a table, boolean or nil leaves the default.
            if (LuaDLL.lua_isstring(L, 3))
            {
                typeName = LuaDLL.lua_tostring(L, 3);
            }
            // A null result is wrapped with an empty type name, and any override from argument 3
            // is ignored in that case.
            if (o == null)
            {
                LuaStatic.addGameObject2Lua(L, null, string.Empty);
            }
            else
            {
                LuaStatic.addGameObject2Lua(L, o, typeName);
            }
            // Exactly one value goes back to Lua, whether or not a skill was found.
            return 1;
        }

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int GetPerform(IntPtr L)
        {
            ECSkillManager manager = Funcs.GetObj(L, 1) as ECSkillManager;
            if (manager == null)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }
            int skillID = 0;
            skillID = LuaDLL.lua_tointeger(L, 2);
            // The steps match GetSkill; only the manager call and the result type differ.
            ECPerform o = manager.GetPerform(skillID);
            string typeName = (o == null) ? string.Empty : o.GetType().Name;
            if (LuaDLL.lua_isstring(L, 3))
            {
                typeName = LuaDLL.lua_tostring(L, 3);
            }
            if (o == null)
            {
                LuaStatic.addGameObject2Lua(L, null, string.Empty);
            }
            else
            {
                LuaStatic.addGameObject2Lua(L, o, typeName);
            }
            return 1;
        }

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int GetSubObjectSkill(IntPtr L)
        {
            ECSkillManager target = Funcs.GetObj(L, 1) as ECSkillManager;
            if (target == null)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }
            int skillID = 0;
            skillID = LuaDLL.lua_tointeger(L, 2);
            // Sub-object lookups use the same ID, type-name and null handling as the direct
            // lookups above.
            ECSubObjSkill o = target.GetSubObjectSkill(skillID);
            string typeName = (o == null) ? string.Empty : o.GetType().Name;
            if (LuaDLL.lua_isstring(L, 3))
            {
                typeName = LuaDLL.lua_tostring(L, 3);
            }
            if (o == null)
            {
                LuaStatic.addGameObject2Lua(L, null, string.Empty);
            }
            else
            {
                LuaStatic.addGameObject2Lua(L, o, typeName);
            }
            return 1;
        }

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int GetSubObjectPerform(IntPtr L)
        {
            ECSkillManager target = Funcs.GetObj(L, 1) as ECSkillManager;
            if (target == null)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }
            int skillID = 0;
            skillID = LuaDLL.lua_tointeger(L, 2);
            ECPerform o = target.GetSubObjectPerform(skillID);
            string typeName = (o == null) ? string.Empty : o.GetType().Name;
            if (LuaDLL.lua_isstring(L, 3))
            {
                typeName = LuaDLL.lua_tostring(L, 3);
            }
            if (o == null)
            {
                LuaStatic.addGameObject2Lua(L, null, string.Empty);
            }
            else
            {
                LuaStatic.addGameObject2Lua(L, o, typeName);
            }
            return 1;
        }

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int GetSkillGfx(IntPtr L)
        {
            ECSkillManager target = Funcs.GetObj(L, 1) as ECSkillManager;
            if (target == null)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }
            int skillID = 0;
            skillID = LuaDLL.lua_tointeger(L, 2);
            // An effect found here gets the same default-name and override handling as the skill
            // lookups.
            ECSkillGfx o = target.GetSkillGfx(skillID);
            string typeName = (o == null) ? string.Empty : o.GetType().Name;
            if (LuaDLL.lua_isstring(L, 3))
            {
                typeName = LuaDLL.lua_tostring(L, 3);
            }
            if (o == null)
            {
                LuaStatic.addGameObject2Lua(L, null, string.Empty);
            }
            else
            {
                LuaStatic.addGameObject2Lua(L, o, typeName);
            }
            return 1;
        }

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int HasSkillGfx(IntPtr L)
        {
            ECSkillManager target = Funcs.GetObj(L, 1) as ECSkillManager;
            if (target == null)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }
            int skillID = 0;
            skillID = LuaDLL.lua_tointeger(L, 2);
            // Only a Lua boolean is pushed, so this tests for an effect without the wrapping step
            // GetSkillGfx performs.
            bool b = target.HasSkillGfx(skillID);
            LuaDLL.lua_pushboolean(L, b);
            return 1;
        }

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int __towatch(IntPtr L)
        {
            ECSkillManager man = Funcs.GetObj(L, 1) as ECSkillManager;
            if (man == null)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }
            // A fresh dictionary is made per call, so nothing recorded during one dump carries
            // into the next.
            Dictionary<object, bool> dictionary = new Dictionary<object, bool>();
            LuaDLL.lua_newtable(L);
            LuaDump.DumpValue(L, man, "ECSkillManager", 0, dictionary);
            return 1;
        }

        public static void Register(IntPtr L)
        {
            // The method table built here holds the lookups, the shared unbind, and also Init and
            // Create.
            LuaDLL.lua_newtable(L);
            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(LuaECSkillManager.GetSkill));
            LuaDLL.lua_setfield(L, -2, "GetSkill");
            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(LuaECSkillManager.GetPerform));
            LuaDLL.lua_setfield(L, -2, "GetPerform");
            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(LuaECSkillManager.GetSubObjectSkill));
            LuaDLL.lua_setfield(L, -2, "GetSubObjectSkill");
            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(LuaECSkillManager.GetSubObjectPerform));
            LuaDLL.lua_setfield(L, -2, "GetSubObjectPerform");
            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(LuaECSkillManager.GetSkillGfx));
            LuaDLL.lua_setfield(L, -2, "GetSkillGfx");
            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(LuaECSkillManager.HasSkillGfx));
            LuaDLL.lua_setfield(L, -2, "HasSkillGfx");
            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(LuaStatic.removeGameObjectFrameCache));
            LuaDLL.lua_setfield(L, -2, "unbind");
            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(LuaECSkillManager.Init));
            LuaDLL.lua_setfield(L, -2, "Init");
            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(LuaECSkillManager.Create));
            LuaDLL.lua_setfield(L, -2, "Create");
            LuaDLL.lua_pushvalue(L, -1);
            LuaDLL.lua_setglobal(L, "mtECSkillManager");
            LuaDLL.lua_newtable(L);
            LuaDLL.lua_pushvalue(L, -2);
            LuaDLL.lua_setfield(L, -2, "__index");
            LuaDLL.lua_setglobal(L, "mtpECSkillManager");
            LuaDLL.lua_pop(L, 1);
        }

        public static void SetMtLink(IntPtr L)
        {
            LuaDLL.lua_getglobal(L, "mtECSkillManager");
            LuaDLL.lua_newtable(L);
            LuaDLL.lua_pushstring(L, "ECSkillManager");
            LuaDLL.lua_setfield(L, -2, "name");
            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(LuaStatic.GameObjectGC));
            LuaDLL.lua_setfield(L, -2, "__gc");
            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(LuaECSkillManager.__towatch));
            LuaDLL.lua_setfield(L, -2, "__towatch");
            LuaDLL.lua_newtable(L);
            // createcstable is called with the method table, the new table M and the new table C;
            // C then becomes M's metatable, M is published as the global ECSkillManager, and the
            // method table is popped.
            LuaDLL.lua_getglobal(L, "createcstable");
            LuaDLL.lua_pushvalue(L, -4);
            LuaDLL.lua_pushvalue(L, -4);
            LuaDLL.lua_pushvalue(L, -4);
            LuaDLL.lua_pcall(L, 3, 0, 0);
            LuaDLL.lua_setmetatable(L, -2);
            LuaDLL.lua_setglobal(L, "ECSkillManager");
            LuaDLL.lua_pop(L, 1);
        }

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int Init(IntPtr L)
        {
            // A missing id or a value of another type raises a Lua error, like the other methods.
            ECSkillManager man = Funcs.GetObj(L, 1) as ECSkillManager;
            if (man == null)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }
            // The boolean that Init returns is passed straight back to Lua.
            bool flag = man.Init();
            LuaDLL.lua_pushboolean(L, flag);
            return 1;
        }

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int Create(IntPtr L)
        {
            // Create reads no arguments and needs no existing manager; each call builds a new
            // ECSkillManager and wraps it under the fixed type name "ECSkillManager".
            ECSkillManager o = new ECSkillManager();
            LuaStatic.addGameObject2Lua(L, o, "ECSkillManager");
            return 1;
        }
    }
}
