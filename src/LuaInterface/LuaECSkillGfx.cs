/*
 * Exposes the fields of an ECSkillGfx instance to Lua as getter and setter callbacks, along with
 * two helpers that return position or rotation as three numbers and a debug dump hook. Every
 * callback takes the wrapped object as argument 1 and resolves it with Funcs.GetObj. If that
 * fails, it raises a Lua error with a traceback; setters then read the new value from argument 2.
 * Register builds the method table and publishes it as the global mtECSkillGfx, plus a proxy
 * mtpECSkillGfx whose __index points at it. SetMtLink must run after Register, because it reads
 * mtECSkillGfx back to build the global ECSkillGfx table with its __gc and __towatch hooks.
 */
namespace LuaInterface
{
    using System;
    using System.Collections.Generic;
    using UnityEngine;

    /// <summary>
    /// Holds only static members; each callback works on the Lua state L it is handed, so no
    /// per-call data is kept on the class.
    /// </summary>
    public class LuaECSkillGfx
    {
        /// <summary>
        /// Refers to the same dictionary instance as LuaStatic.objs, read once when this type is
        /// initialized.
        /// </summary>
        public static readonly Dictionary<long, object> objs = LuaStatic.objs;

        /// <summary>
        /// The attribute lets native code call this static method through a delegate under
        /// ahead-of-time compilation; each callback returns the count of values it left on the Lua
        /// stack for the caller, here 1 for the pushed path string.
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_FilePath(IntPtr L)
        {
            // The as cast yields null both when argument 1 resolves to nothing and when it
            // resolves to an object of another type, so both cases take the error branch.
            ECSkillGfx gfx = Funcs.GetObj(L, 1) as ECSkillGfx;
            if (gfx == null)
            {
                // The traceback is built from the message before lua_error raises, so a Lua call
                // such as gfx:get_FilePath() on a wrong or stale object fails loudly rather than
                // handing back a value.
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }
            LuaDLL.lua_pushstring(L, gfx.FilePath);
            return 1;
        }

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_FilePath(IntPtr L)
        {
            ECSkillGfx gfx = Funcs.GetObj(L, 1) as ECSkillGfx;
            if (gfx == null)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }
            // Argument 2 is the new value; the setter returns 0 because it leaves nothing on the
            // stack for Lua.
            gfx.FilePath = LuaDLL.lua_tostring(L, 2);
            return 0;
        }

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_BornTime(IntPtr L)
        {
            ECSkillGfx gfx = Funcs.GetObj(L, 1) as ECSkillGfx;
            if (gfx == null)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }
            // BornTime is widened from float to the Lua number type on the way out.
            LuaDLL.lua_pushnumber(L, gfx.BornTime);
            return 1;
        }

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_BornTime(IntPtr L)
        {
            ECSkillGfx gfx = Funcs.GetObj(L, 1) as ECSkillGfx;
            if (gfx == null)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }
            // lua_tonumber yields a double that is narrowed to float, so a stored 0.1 comes back
            // from get_BornTime as the nearest float, about 0.100000001; a non-numeric argument
            // converts to 0 under standard Lua rules.
            gfx.BornTime = (float) LuaDLL.lua_tonumber(L, 2);
            return 0;
        }

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_RefBone(IntPtr L)
        {
            ECSkillGfx gfx = Funcs.GetObj(L, 1) as ECSkillGfx;
            if (gfx == null)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }
            LuaDLL.lua_pushstring(L, gfx.RefBone);
            return 1;
        }

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_RefBone(IntPtr L)
        {
            ECSkillGfx gfx = Funcs.GetObj(L, 1) as ECSkillGfx;
            if (gfx == null)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }
            gfx.RefBone = LuaDLL.lua_tostring(L, 2);
            return 0;
        }

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_Pos(IntPtr L)
        {
            ECSkillGfx gfx = Funcs.GetObj(L, 1) as ECSkillGfx;
            if (gfx == null)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }
            // The whole vector counts as the single return value here, unlike getPosXYZ, which
            // hands Lua the components one by one.
            LuaStatic.WriteVector3ToLua(L, gfx.Pos);
            return 1;
        }

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_Pos(IntPtr L)
        {
            ECSkillGfx gfx = Funcs.GetObj(L, 1) as ECSkillGfx;
            if (gfx == null)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }
            Vector3 v = v = new Vector3();
            // The vector is read from argument 2 and assigned to Pos in one step, so all three
            // components are replaced together.
            v = LuaStatic.ReadVector3FromLua(L, 2);
            gfx.Pos = v;
            return 0;
        }

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_Rot(IntPtr L)
        {
            ECSkillGfx gfx = Funcs.GetObj(L, 1) as ECSkillGfx;
            if (gfx == null)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }
            LuaStatic.WriteVector3ToLua(L, gfx.Rot);
            return 1;
        }

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_Rot(IntPtr L)
        {
            ECSkillGfx gfx = Funcs.GetObj(L, 1) as ECSkillGfx;
            if (gfx == null)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }
            Vector3 v = v = new Vector3();
            // Rot is read in the same vector form that set_Pos accepts, so one Lua vector layout
            // serves both setters.
            v = LuaStatic.ReadVector3FromLua(L, 2);
            gfx.Rot = v;
            return 0;
        }

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_AsChild(IntPtr L)
        {
            ECSkillGfx gfx = Funcs.GetObj(L, 1) as ECSkillGfx;
            if (gfx == null)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }
            // The flag reaches Lua as a real boolean, true or false.
            LuaDLL.lua_pushboolean(L, gfx.AsChild);
            return 1;
        }

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_AsChild(IntPtr L)
        {
            ECSkillGfx gfx = Funcs.GetObj(L, 1) as ECSkillGfx;
            if (gfx == null)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }
            // lua_toboolean follows Lua truthiness: only nil and false give false, so passing 0 or
            // an empty string sets AsChild to true, and a missing argument 2 sets it to false.
            gfx.AsChild = LuaDLL.lua_toboolean(L, 2);
            return 0;
        }

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_SkillTargetPos(IntPtr L)
        {
            ECSkillGfx gfx = Funcs.GetObj(L, 1) as ECSkillGfx;
            if (gfx == null)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }
            LuaDLL.lua_pushboolean(L, gfx.SkillTargetPos);
            return 1;
        }

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_SkillTargetPos(IntPtr L)
        {
            ECSkillGfx gfx = Funcs.GetObj(L, 1) as ECSkillGfx;
            if (gfx == null)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }
            // The same truthiness rule applies here and in the AnmScope, IsScale and
            // ToTargetRotation setters below.
            gfx.SkillTargetPos = LuaDLL.lua_toboolean(L, 2);
            return 0;
        }

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_AnmScope(IntPtr L)
        {
            ECSkillGfx gfx = Funcs.GetObj(L, 1) as ECSkillGfx;
            if (gfx == null)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }
            LuaDLL.lua_pushboolean(L, gfx.AnmScope);
            return 1;
        }

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_AnmScope(IntPtr L)
        {
            ECSkillGfx gfx = Funcs.GetObj(L, 1) as ECSkillGfx;
            if (gfx == null)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }
            gfx.AnmScope = LuaDLL.lua_toboolean(L, 2);
            return 0;
        }

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_IsScale(IntPtr L)
        {
            ECSkillGfx gfx = Funcs.GetObj(L, 1) as ECSkillGfx;
            if (gfx == null)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }
            LuaDLL.lua_pushboolean(L, gfx.IsScale);
            return 1;
        }

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_IsScale(IntPtr L)
        {
            ECSkillGfx gfx = Funcs.GetObj(L, 1) as ECSkillGfx;
            if (gfx == null)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }
            gfx.IsScale = LuaDLL.lua_toboolean(L, 2);
            return 0;
        }

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_ToTargetRotation(IntPtr L)
        {
            ECSkillGfx gfx = Funcs.GetObj(L, 1) as ECSkillGfx;
            if (gfx == null)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }
            LuaDLL.lua_pushboolean(L, gfx.ToTargetRotation);
            return 1;
        }

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_ToTargetRotation(IntPtr L)
        {
            ECSkillGfx gfx = Funcs.GetObj(L, 1) as ECSkillGfx;
            if (gfx == null)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }
            gfx.ToTargetRotation = LuaDLL.lua_toboolean(L, 2);
            return 0;
        }

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int __towatch(IntPtr L)
        {
            ECSkillGfx gfx = Funcs.GetObj(L, 1) as ECSkillGfx;
            if (gfx == null)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }
            // A fresh dictionary is made per call, so nothing recorded during one dump carries
            // into the next.
            Dictionary<object, bool> dictionary = new Dictionary<object, bool>();
            LuaDLL.lua_newtable(L);
            // The table pushed just above is on top of the stack when DumpValue runs with depth 0
            // and the label "ECSkillGfx"; one value is returned to the __towatch caller.
            LuaDump.DumpValue(L, gfx, "ECSkillGfx", 0, dictionary);
            return 1;
        }

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int getPosXYZ(IntPtr L)
        {
            ECSkillGfx gfx = Funcs.GetObj(L, 1) as ECSkillGfx;
            if (gfx == null)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }
            // Pushing x, y and z separately gives Lua three return values with no vector object
            // involved, e.g. local x, y, z = gfx:getPosXYZ() for Pos (1, 2, 3) yields 1, 2 and 3.
            LuaDLL.lua_pushnumber(L, gfx.Pos.x);
            LuaDLL.lua_pushnumber(L, gfx.Pos.y);
            LuaDLL.lua_pushnumber(L, gfx.Pos.z);
            // The count 3 must match the three pushes above, or Lua would receive the wrong set of
            // values.
            return 3;
        }

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int getRotXYZ(IntPtr L)
        {
            ECSkillGfx gfx = Funcs.GetObj(L, 1) as ECSkillGfx;
            if (gfx == null)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }
            // Rot's components are returned in the same x, y, z order as getPosXYZ.
            LuaDLL.lua_pushnumber(L, gfx.Rot.x);
            LuaDLL.lua_pushnumber(L, gfx.Rot.y);
            LuaDLL.lua_pushnumber(L, gfx.Rot.z);
            return 3;
        }

        public static void Register(IntPtr L)
        {
            // The new method table T sits at -1; each push followed by lua_setfield(L, -2, name)
            // stores the function in T under that name and pops it, leaving T on top again.
            LuaDLL.lua_newtable(L);
            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(LuaECSkillGfx.get_FilePath));
            LuaDLL.lua_setfield(L, -2, "get_FilePath");
            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(LuaECSkillGfx.set_FilePath));
            LuaDLL.lua_setfield(L, -2, "set_FilePath");
            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(LuaECSkillGfx.get_BornTime));
            LuaDLL.lua_setfield(L, -2, "get_BornTime");
            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(LuaECSkillGfx.set_BornTime));
            LuaDLL.lua_setfield(L, -2, "set_BornTime");
            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(LuaECSkillGfx.get_RefBone));
            LuaDLL.lua_setfield(L, -2, "get_RefBone");
            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(LuaECSkillGfx.set_RefBone));
            LuaDLL.lua_setfield(L, -2, "set_RefBone");
            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(LuaECSkillGfx.get_Pos));
            LuaDLL.lua_setfield(L, -2, "get_Pos");
            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(LuaECSkillGfx.set_Pos));
            LuaDLL.lua_setfield(L, -2, "set_Pos");
            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(LuaECSkillGfx.get_Rot));
            LuaDLL.lua_setfield(L, -2, "get_Rot");
            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(LuaECSkillGfx.set_Rot));
            LuaDLL.lua_setfield(L, -2, "set_Rot");
            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(LuaECSkillGfx.get_AsChild));
            LuaDLL.lua_setfield(L, -2, "get_AsChild");
            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(LuaECSkillGfx.set_AsChild));
            LuaDLL.lua_setfield(L, -2, "set_AsChild");
            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(LuaECSkillGfx.get_SkillTargetPos));
            LuaDLL.lua_setfield(L, -2, "get_SkillTargetPos");
            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(LuaECSkillGfx.set_SkillTargetPos));
            LuaDLL.lua_setfield(L, -2, "set_SkillTargetPos");
            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(LuaECSkillGfx.get_AnmScope));
            LuaDLL.lua_setfield(L, -2, "get_AnmScope");
            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(LuaECSkillGfx.set_AnmScope));
            LuaDLL.lua_setfield(L, -2, "set_AnmScope");
            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(LuaECSkillGfx.get_IsScale));
            LuaDLL.lua_setfield(L, -2, "get_IsScale");
            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(LuaECSkillGfx.set_IsScale));
            LuaDLL.lua_setfield(L, -2, "set_IsScale");
            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(LuaECSkillGfx.get_ToTargetRotation));
            LuaDLL.lua_setfield(L, -2, "get_ToTargetRotation");
            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(LuaECSkillGfx.set_ToTargetRotation));
            LuaDLL.lua_setfield(L, -2, "set_ToTargetRotation");
            // The "unbind" entry is served by the shared LuaStatic.removeGameObjectFrameCache
            // rather than a member of this class.
            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(LuaStatic.removeGameObjectFrameCache));
            LuaDLL.lua_setfield(L, -2, "unbind");
            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(LuaECSkillGfx.getPosXYZ));
            LuaDLL.lua_setfield(L, -2, "getPosXYZ");
            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(LuaECSkillGfx.getRotXYZ));
            LuaDLL.lua_setfield(L, -2, "getRotXYZ");
            // A copy of T is pushed so setglobal can pop it as mtECSkillGfx while T itself stays
            // on the stack for the next step.
            LuaDLL.lua_pushvalue(L, -1);
            LuaDLL.lua_setglobal(L, "mtECSkillGfx");
            // A second table P gets P.__index = T and is stored as mtpECSkillGfx, so lookups that
            // miss on P fall through to the methods in T.
            LuaDLL.lua_newtable(L);
            LuaDLL.lua_pushvalue(L, -2);
            LuaDLL.lua_setfield(L, -2, "__index");
            LuaDLL.lua_setglobal(L, "mtpECSkillGfx");
            // Pops T, so the stack ends as it was on entry.
            LuaDLL.lua_pop(L, 1);
        }

        public static void SetMtLink(IntPtr L)
        {
            // Register must already have run, because the method table T is fetched back from
            // mtECSkillGfx here; a new table M then receives the name and the __gc and __towatch
            // functions.
            LuaDLL.lua_getglobal(L, "mtECSkillGfx");
            LuaDLL.lua_newtable(L);
            LuaDLL.lua_pushstring(L, "ECSkillGfx");
            LuaDLL.lua_setfield(L, -2, "name");
            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(LuaStatic.GameObjectGC));
            LuaDLL.lua_setfield(L, -2, "__gc");
            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(LuaECSkillGfx.__towatch));
            LuaDLL.lua_setfield(L, -2, "__towatch");
            // With the stack at T, M, C and createcstable pushed on top, each lua_pushvalue(L, -4)
            // reaches back past the items just pushed, copying T, then M, then C, so the call is
            // createcstable(T, M, C).
            LuaDLL.lua_newtable(L);
            LuaDLL.lua_getglobal(L, "createcstable");
            LuaDLL.lua_pushvalue(L, -4);
            LuaDLL.lua_pushvalue(L, -4);
            LuaDLL.lua_pushvalue(L, -4);
            // lua_pcall with 0 results pops the function and its three arguments, leaving T, M, C.
            LuaDLL.lua_pcall(L, 3, 0, 0);
            // Pops C and makes it the metatable of M, which now sits at -2.
            LuaDLL.lua_setmetatable(L, -2);
            // Pops M and publishes it as the global ECSkillGfx; the final pop removes T.
            LuaDLL.lua_setglobal(L, "ECSkillGfx");
            LuaDLL.lua_pop(L, 1);
        }
    }
}
