/*
 * Exposes the fields of an ECPerform instance to Lua as pairs of C functions that read or write
 * one value each. Most accessors find the object through Funcs.GetObj on stack slot 1 and raise a
 * Lua error if it is not an ECPerform. A smaller group of lowercase accessors looks the object up
 * directly in the shared objs table by its userdata address. Register builds one method table
 * holding every function and publishes it as the global mtECPerform. SetMtLink must run after
 * Register, because it reads that global to build the ECPerform global and its metatable.
 */
using System;
using System.Collections.Generic;

namespace LuaInterface
{
    /// <summary>
    /// Static bridge class with no instance state. Every callback follows the Lua C calling
    /// convention: arguments arrive on the Lua stack starting at index 1, and the int it returns is
    /// the number of values left on top of the stack for Lua.
    /// </summary>
    public class LuaECPerform
    {
        /// <summary>
        /// The same dictionary object as LuaStatic.objs, not a copy. It is keyed by the userdata
        /// address converted to Int64, and the lowercase accessors near the end of the class read
        /// it directly.
        /// </summary>
        public static readonly Dictionary<long, object> objs = LuaStatic.objs;

        /// <summary>
        /// Returns the constant 4 as one Lua integer. It does not read any object, so it needs no
        /// argument at index 1. get_skill_gfx_ids uses the same count of 4 as its loop bound.
        /// </summary>
        [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        public static int get_FxIDNum(IntPtr L)
        {
            LuaDLL.lua_pushinteger(L, 4);
            return 1;
        }

        /// <summary>
        /// Copies SkillGfxIDs into a new Lua sequence table with keys starting at 1, and returns
        /// that table as the single result.
        /// </summary>
        [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        public static int get_SkillGfxIDs(IntPtr L)
        {
            // Every get_/set_ accessor starts with this check. The `as` cast yields null when
            // GetObj gives something that is not an ECPerform, and also when it gives null, so
            // both cases take the error branch below.
            var obj = Funcs.GetObj(L, 1) as ECPerform;
            if(obj == null) {
                // Reports the fixed text "nullobj call" through LuaStatic.traceback and then
                // raises a Lua error with lua_error.
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }
            // Holds the Lua key for the next element. It is incremented before each push, so the
            // first element lands at key 1, matching Lua's convention that sequences start at 1.
            int number = 0;
            // The new table sits at the top of the stack. After the value and the key are pushed
            // inside the loop, it sits at index -3, which is what the settable call below targets.
            LuaDLL.lua_newtable(L);
            foreach (System.Int32 item in obj.SkillGfxIDs) {
                LuaDLL.lua_pushinteger(L, item);
                ++number;
                LuaDLL.lua_pushnumber(L, number);
                // The value was pushed before the key. lua_insert(-2) moves the key below the
                // value, giving the order table, key, value that settable expects.
                LuaDLL.lua_insert(L, -2);
                // Stores t[key] = value and pops both the key and the value, leaving only the
                // table. For example, the array {7, 9} becomes the table {[1]=7, [2]=9}, and an
                // empty array leaves an empty table.
                LuaDLL.lua_settable(L, -3);
            }
            return 1;
        }

        /// <summary>
        /// Replaces SkillGfxIDs with a new array built from the Lua table at argument 2. The
        /// array's length is the table's length, so the number of IDs can change.
        /// </summary>
        [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        public static int set_SkillGfxIDs(IntPtr L)
        {
            var obj = Funcs.GetObj(L, 1) as ECPerform;
            if(obj == null) {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }
            List<System.Int32> tl_ret = new List<System.Int32>();
            // The length of the table at index 2, found by Lua's length rule. If the table has
            // holes, only the elements up to the border that Lua reports are copied.
            int count = LuaDLL.lua_objlen(L, 2);
            for (int i = 0; i < count; ++i) {
                int intvar = 0;
                // Pushes the 1-based key i + 1, then gettable replaces that key with t[i + 1].
                // This shifts the Lua indices 1..count onto the C# positions 0..count-1.
                LuaDLL.lua_pushinteger(L, i + 1);
                LuaDLL.lua_gettable(L, 2);
                // lua_tointeger gives 0 for a value that is not a number and not a numeric string,
                // so such elements become 0 instead of raising an error.
                intvar = LuaDLL.lua_tointeger(L, -1);
                // Pops the fetched value so the table stays at index 2 for the next iteration.
                LuaDLL.lua_pop(L, 1);
                tl_ret.Add(intvar);
            }
            // Assigns a new array rather than filling the old one in place. For example, the Lua
            // table {5, 6, 7} becomes new int[] {5, 6, 7}.
            obj.SkillGfxIDs = tl_ret.ToArray();
            // Setters return 0: nothing is handed back to Lua.
            return 0;
        }

        /// <summary>
        /// Same table-building steps as get_SkillGfxIDs, applied to SkillSfxIDs.
        /// </summary>
        [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        public static int get_SkillSfxIDs(IntPtr L)
        {
            var obj = Funcs.GetObj(L, 1) as ECPerform;
            if(obj == null) {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }
            int number = 0;
            LuaDLL.lua_newtable(L);
            foreach (System.Int32 item in obj.SkillSfxIDs) {
                LuaDLL.lua_pushinteger(L, item);
                ++number;
                LuaDLL.lua_pushnumber(L, number);
                LuaDLL.lua_insert(L, -2);
                LuaDLL.lua_settable(L, -3);
            }
            return 1;
        }

        /// <summary>
        /// Same table-reading steps as set_SkillGfxIDs. The new SkillSfxIDs array takes the length
        /// of the Lua table.
        /// </summary>
        [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        public static int set_SkillSfxIDs(IntPtr L)
        {
            var obj = Funcs.GetObj(L, 1) as ECPerform;
            if(obj == null) {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }
            List<System.Int32> tl_ret = new List<System.Int32>();
            int count = LuaDLL.lua_objlen(L, 2);
            for (int i = 0; i < count; ++i) {
                int intvar = 0;
                LuaDLL.lua_pushinteger(L, i + 1);
                LuaDLL.lua_gettable(L, 2);
                intvar = LuaDLL.lua_tointeger(L, -1);
                LuaDLL.lua_pop(L, 1);
                tl_ret.Add(intvar);
            }
            obj.SkillSfxIDs = tl_ret.ToArray();
            return 0;
        }

        /// <summary>
        /// Returns ID as a Lua integer. get_id returns the same field, but finds the object through
        /// objs and does no null check.
        /// </summary>
        [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        public static int get_ID(IntPtr L)
        {
            var obj = Funcs.GetObj(L, 1) as ECPerform;
            if(obj == null) {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }
            LuaDLL.lua_pushinteger(L, obj.ID);
            return 1;
        }

        [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        public static int set_ID(IntPtr L)
        {
            var obj = Funcs.GetObj(L, 1) as ECPerform;
            if(obj == null) {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }
            // Argument 2 goes through lua_tointeger, so nil or a string that is not numeric stores
            // 0.
            obj.ID = LuaDLL.lua_tointeger(L, 2);
            return 0;
        }

        /// <summary>
        /// Returns TTL as a Lua number. Widening the float to double keeps its value exactly.
        /// </summary>
        [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        public static int get_TTL(IntPtr L)
        {
            var obj = Funcs.GetObj(L, 1) as ECPerform;
            if(obj == null) {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }
            LuaDLL.lua_pushnumber(L, obj.TTL);
            return 1;
        }

        [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        public static int set_TTL(IntPtr L)
        {
            var obj = Funcs.GetObj(L, 1) as ECPerform;
            if(obj == null) {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }
            // lua_tonumber yields a double, and the cast to Single rounds it to float precision.
            // For example, 0.1 is stored as the nearest float, about 0.100000001.
            obj.TTL = (System.Single)LuaDLL.lua_tonumber(L, 2);
            return 0;
        }

        /// <summary>
        /// Pushes AnmName as a Lua string. The same field is also returned by get_anm_name.
        /// </summary>
        [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        public static int get_AnmName(IntPtr L)
        {
            var obj = Funcs.GetObj(L, 1) as ECPerform;
            if(obj == null) {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }
            LuaDLL.lua_pushstring(L, obj.AnmName);
            return 1;
        }

        [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        public static int set_AnmName(IntPtr L)
        {
            var obj = Funcs.GetObj(L, 1) as ECPerform;
            if(obj == null) {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }
            // Stores whatever lua_tostring yields for argument 2. A number argument arrives as its
            // text form under Lua's tostring rules.
            obj.AnmName = LuaDLL.lua_tostring(L, 2);
            return 0;
        }

        [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        public static int get_AnmDamage(IntPtr L)
        {
            var obj = Funcs.GetObj(L, 1) as ECPerform;
            if(obj == null) {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }
            LuaDLL.lua_pushstring(L, obj.AnmDamage);
            return 1;
        }

        [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        public static int set_AnmDamage(IntPtr L)
        {
            var obj = Funcs.GetObj(L, 1) as ECPerform;
            if(obj == null) {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }
            // Same string handling as set_AnmName, applied to AnmDamage.
            obj.AnmDamage = LuaDLL.lua_tostring(L, 2);
            return 0;
        }

        [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        public static int get_AnmVehicle(IntPtr L)
        {
            var obj = Funcs.GetObj(L, 1) as ECPerform;
            if(obj == null) {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }
            LuaDLL.lua_pushstring(L, obj.AnmVehicle);
            return 1;
        }

        [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        public static int set_AnmVehicle(IntPtr L)
        {
            var obj = Funcs.GetObj(L, 1) as ECPerform;
            if(obj == null) {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }
            // Same string handling as set_AnmName, applied to AnmVehicle.
            obj.AnmVehicle = LuaDLL.lua_tostring(L, 2);
            return 0;
        }

        [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        public static int get_AnmPet(IntPtr L)
        {
            var obj = Funcs.GetObj(L, 1) as ECPerform;
            if(obj == null) {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }
            LuaDLL.lua_pushstring(L, obj.AnmPet);
            return 1;
        }

        [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        public static int set_AnmPet(IntPtr L)
        {
            var obj = Funcs.GetObj(L, 1) as ECPerform;
            if(obj == null) {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }
            // Same string handling as set_AnmName, applied to AnmPet.
            obj.AnmPet = LuaDLL.lua_tostring(L, 2);
            return 0;
        }

        /// <summary>
        /// Enum fields cross to Lua as plain integers. Lua code sees only the numeric value of
        /// CtrlType, never the member name.
        /// </summary>
        [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        public static int get_CtrlType(IntPtr L)
        {
            var obj = Funcs.GetObj(L, 1) as ECPerform;
            if(obj == null) {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }
            LuaDLL.lua_pushinteger(L, (int)obj.CtrlType);
            return 1;
        }

        [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        public static int set_CtrlType(IntPtr L)
        {
            var obj = Funcs.GetObj(L, 1) as ECPerform;
            if(obj == null) {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }
            // The cast from int to e_Ctrl_Type accepts any integer, including one with no named
            // member. Nothing here checks the range.
            obj.CtrlType = (e_Ctrl_Type)LuaDLL.lua_tointeger(L, 2);
            return 0;
        }

        [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        public static int get_CtrlArg(IntPtr L)
        {
            var obj = Funcs.GetObj(L, 1) as ECPerform;
            if(obj == null) {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }
            LuaDLL.lua_pushinteger(L, (int)obj.CtrlArg);
            return 1;
        }

        [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        public static int set_CtrlArg(IntPtr L)
        {
            var obj = Funcs.GetObj(L, 1) as ECPerform;
            if(obj == null) {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }
            // Same int-to-enum cast as set_CtrlType, applied to e_Ctrl_Arg.
            obj.CtrlArg = (e_Ctrl_Arg)LuaDLL.lua_tointeger(L, 2);
            return 0;
        }

        [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        public static int get_AttackType(IntPtr L)
        {
            var obj = Funcs.GetObj(L, 1) as ECPerform;
            if(obj == null) {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }
            LuaDLL.lua_pushinteger(L, (int)obj.AttackType);
            return 1;
        }

        [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        public static int set_AttackType(IntPtr L)
        {
            var obj = Funcs.GetObj(L, 1) as ECPerform;
            if(obj == null) {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }
            // Same int-to-enum cast, applied to EXP_ATTACK_TYPE.
            obj.AttackType = (EXP_ATTACK_TYPE)LuaDLL.lua_tointeger(L, 2);
            return 0;
        }

        [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        public static int get_Att(IntPtr L)
        {
            var obj = Funcs.GetObj(L, 1) as ECPerform;
            if(obj == null) {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }
            // Returns Att as a Lua integer. GetAttID returns the same field through the objs
            // lookup.
            LuaDLL.lua_pushinteger(L, obj.Att);
            return 1;
        }

        [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        public static int set_Att(IntPtr L)
        {
            var obj = Funcs.GetObj(L, 1) as ECPerform;
            if(obj == null) {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }
            obj.Att = LuaDLL.lua_tointeger(L, 2);
            return 0;
        }

        [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        public static int get_HitGfxID(IntPtr L)
        {
            var obj = Funcs.GetObj(L, 1) as ECPerform;
            if(obj == null) {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }
            // Returns HitGfxID. GetHitGfxID returns the same value but skips the GetObj null
            // check.
            LuaDLL.lua_pushinteger(L, obj.HitGfxID);
            return 1;
        }

        [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        public static int set_HitGfxID(IntPtr L)
        {
            var obj = Funcs.GetObj(L, 1) as ECPerform;
            if(obj == null) {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }
            obj.HitGfxID = LuaDLL.lua_tointeger(L, 2);
            return 0;
        }

        [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        public static int get_HitSfxID(IntPtr L)
        {
            var obj = Funcs.GetObj(L, 1) as ECPerform;
            if(obj == null) {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }
            LuaDLL.lua_pushinteger(L, obj.HitSfxID);
            return 1;
        }

        [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        public static int set_HitSfxID(IntPtr L)
        {
            var obj = Funcs.GetObj(L, 1) as ECPerform;
            if(obj == null) {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }
            // Integer setter with the same lua_tointeger rule: a non-numeric argument stores 0.
            obj.HitSfxID = LuaDLL.lua_tointeger(L, 2);
            return 0;
        }

        [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        public static int get_ShoutOdds(IntPtr L)
        {
            var obj = Funcs.GetObj(L, 1) as ECPerform;
            if(obj == null) {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }
            // ShoutOdds is a float and is passed to Lua as a double.
            LuaDLL.lua_pushnumber(L, obj.ShoutOdds);
            return 1;
        }

        [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        public static int set_ShoutOdds(IntPtr L)
        {
            var obj = Funcs.GetObj(L, 1) as ECPerform;
            if(obj == null) {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }
            // Narrowed from double to Single, like the other float setters in this class.
            obj.ShoutOdds = (System.Single)LuaDLL.lua_tonumber(L, 2);
            return 0;
        }

        [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        public static int get_iCanCancel(IntPtr L)
        {
            var obj = Funcs.GetObj(L, 1) as ECPerform;
            if(obj == null) {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }
            // iCanCancel is an integer field and is exposed as a Lua integer, not as a boolean.
            LuaDLL.lua_pushinteger(L, obj.iCanCancel);
            return 1;
        }

        [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        public static int set_iCanCancel(IntPtr L)
        {
            var obj = Funcs.GetObj(L, 1) as ECPerform;
            if(obj == null) {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }
            obj.iCanCancel = LuaDLL.lua_tointeger(L, 2);
            return 0;
        }

        [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        public static int get_FrozenDur(IntPtr L)
        {
            var obj = Funcs.GetObj(L, 1) as ECPerform;
            if(obj == null) {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }
            // Float getter for FrozenDur, widened to double for Lua.
            LuaDLL.lua_pushnumber(L, obj.FrozenDur);
            return 1;
        }

        [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        public static int set_FrozenDur(IntPtr L)
        {
            var obj = Funcs.GetObj(L, 1) as ECPerform;
            if(obj == null) {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }
            obj.FrozenDur = (System.Single)LuaDLL.lua_tonumber(L, 2);
            return 0;
        }

        [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        public static int get_FrozenSpeed(IntPtr L)
        {
            var obj = Funcs.GetObj(L, 1) as ECPerform;
            if(obj == null) {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }
            LuaDLL.lua_pushnumber(L, obj.FrozenSpeed);
            return 1;
        }

        [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        public static int set_FrozenSpeed(IntPtr L)
        {
            var obj = Funcs.GetObj(L, 1) as ECPerform;
            if(obj == null) {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }
            // Float setter for FrozenSpeed, with the same narrowing from double.
            obj.FrozenSpeed = (System.Single)LuaDLL.lua_tonumber(L, 2);
            return 0;
        }

        [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        public static int get_RagdollMagMin(IntPtr L)
        {
            var obj = Funcs.GetObj(L, 1) as ECPerform;
            if(obj == null) {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }
            // RagdollMagMin and RagdollMagMax each have their own getter and setter, and nothing
            // here ties one value to the other.
            LuaDLL.lua_pushnumber(L, obj.RagdollMagMin);
            return 1;
        }

        [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        public static int set_RagdollMagMin(IntPtr L)
        {
            var obj = Funcs.GetObj(L, 1) as ECPerform;
            if(obj == null) {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }
            obj.RagdollMagMin = (System.Single)LuaDLL.lua_tonumber(L, 2);
            return 0;
        }

        [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        public static int get_RagdollMagMax(IntPtr L)
        {
            var obj = Funcs.GetObj(L, 1) as ECPerform;
            if(obj == null) {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }
            LuaDLL.lua_pushnumber(L, obj.RagdollMagMax);
            return 1;
        }

        [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        public static int set_RagdollMagMax(IntPtr L)
        {
            var obj = Funcs.GetObj(L, 1) as ECPerform;
            if(obj == null) {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }
            // Writes RagdollMagMax on its own, independent of RagdollMagMin.
            obj.RagdollMagMax = (System.Single)LuaDLL.lua_tonumber(L, 2);
            return 0;
        }

        [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        public static int get_Type(IntPtr L)
        {
            var obj = Funcs.GetObj(L, 1) as ECPerform;
            if(obj == null) {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }
            // Returns Type as an integer. get_type returns this value together with Type2 in one
            // call.
            LuaDLL.lua_pushinteger(L, (int)obj.Type);
            return 1;
        }

        [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        public static int set_Type(IntPtr L)
        {
            var obj = Funcs.GetObj(L, 1) as ECPerform;
            if(obj == null) {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }
            // Any integer is cast to e_Perform_Type without a range check.
            obj.Type = (e_Perform_Type)LuaDLL.lua_tointeger(L, 2);
            return 0;
        }

        [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        public static int get_Type2(IntPtr L)
        {
            var obj = Funcs.GetObj(L, 1) as ECPerform;
            if(obj == null) {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }
            LuaDLL.lua_pushinteger(L, (int)obj.Type2);
            return 1;
        }

        [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        public static int set_Type2(IntPtr L)
        {
            var obj = Funcs.GetObj(L, 1) as ECPerform;
            if(obj == null) {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }
            // Any integer is cast to e_Perform_Type2 without a range check.
            obj.Type2 = (e_Perform_Type2)LuaDLL.lua_tointeger(L, 2);
            return 0;
        }

        [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        public static int get_Grab(IntPtr L)
        {
            var obj = Funcs.GetObj(L, 1) as ECPerform;
            if(obj == null) {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }
            // Boolean fields are pushed as real Lua booleans, not as 0 or 1.
            LuaDLL.lua_pushboolean(L, obj.Grab);
            return 1;
        }

        [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        public static int set_Grab(IntPtr L)
        {
            var obj = Funcs.GetObj(L, 1) as ECPerform;
            if(obj == null) {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }
            // Follows Lua truthiness: only nil and false store false. The number 0 and the empty
            // string both store true.
            obj.Grab = LuaDLL.lua_toboolean(L, 2);
            return 0;
        }

        [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        public static int get_bHideWeapon(IntPtr L)
        {
            var obj = Funcs.GetObj(L, 1) as ECPerform;
            if(obj == null) {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }
            LuaDLL.lua_pushboolean(L, obj.bHideWeapon);
            return 1;
        }

        [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        public static int set_bHideWeapon(IntPtr L)
        {
            var obj = Funcs.GetObj(L, 1) as ECPerform;
            if(obj == null) {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }
            // Same truthiness rule as set_Grab, applied to bHideWeapon.
            obj.bHideWeapon = LuaDLL.lua_toboolean(L, 2);
            return 0;
        }

        [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        public static int get_Weak(IntPtr L)
        {
            var obj = Funcs.GetObj(L, 1) as ECPerform;
            if(obj == null) {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }
            LuaDLL.lua_pushboolean(L, obj.Weak);
            return 1;
        }

        [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        public static int set_Weak(IntPtr L)
        {
            var obj = Funcs.GetObj(L, 1) as ECPerform;
            if(obj == null) {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }
            // Same truthiness rule as set_Grab, applied to Weak.
            obj.Weak = LuaDLL.lua_toboolean(L, 2);
            return 0;
        }

        /// <summary>
        /// Metamethod installed by SetMtLink under __towatch. It produces a dump of the object
        /// through LuaDump.DumpValue, starting under the label "ECPerform".
        /// </summary>
        [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        public static int __towatch(IntPtr L)
        {
            var obj = Funcs.GetObj(L, 1) as ECPerform;
            if(obj == null) {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }
            // A new dictionary is made on every call, so state that DumpValue keeps in it does not
            // carry over from one dump to the next.
            var dict = new Dictionary<object, bool>();
            LuaDLL.lua_newtable(L);
            LuaDump.DumpValue(L, obj, "ECPerform", 0, dict);
            // Returns one value: whatever sits on top of the stack once DumpValue has run,
            // starting from the table pushed above.
            return 1;
        }

        /// <summary>
        /// Builds the method table and publishes it twice. The table itself becomes the global
        /// mtECPerform, and a second table whose __index points to it becomes the global
        /// mtpECPerform. The Lua stack is left as it was found.
        /// </summary>
        public static void Register(IntPtr L)
        {
            // The method table stays at index -1 between calls. Each pushed function briefly moves
            // it to -2, which is why every setfield below uses -2.
            LuaDLL.lua_newtable(L);

            LuaDLL.lua_pushstdcallcfunction(L, get_FxIDNum);
            LuaDLL.lua_setfield(L, -2, "get_FxIDNum");
            LuaDLL.lua_pushstdcallcfunction(L, get_SkillGfxIDs);
            LuaDLL.lua_setfield(L, -2, "get_SkillGfxIDs");
            LuaDLL.lua_pushstdcallcfunction(L, set_SkillGfxIDs);
            LuaDLL.lua_setfield(L, -2, "set_SkillGfxIDs");
            LuaDLL.lua_pushstdcallcfunction(L, get_SkillSfxIDs);
            LuaDLL.lua_setfield(L, -2, "get_SkillSfxIDs");
            LuaDLL.lua_pushstdcallcfunction(L, set_SkillSfxIDs);
            LuaDLL.lua_setfield(L, -2, "set_SkillSfxIDs");
            LuaDLL.lua_pushstdcallcfunction(L, get_ID);
            LuaDLL.lua_setfield(L, -2, "get_ID");
            LuaDLL.lua_pushstdcallcfunction(L, set_ID);
            LuaDLL.lua_setfield(L, -2, "set_ID");
            LuaDLL.lua_pushstdcallcfunction(L, get_TTL);
            LuaDLL.lua_setfield(L, -2, "get_TTL");
            LuaDLL.lua_pushstdcallcfunction(L, set_TTL);
            LuaDLL.lua_setfield(L, -2, "set_TTL");
            LuaDLL.lua_pushstdcallcfunction(L, get_AnmName);
            LuaDLL.lua_setfield(L, -2, "get_AnmName");
            LuaDLL.lua_pushstdcallcfunction(L, set_AnmName);
            LuaDLL.lua_setfield(L, -2, "set_AnmName");
            LuaDLL.lua_pushstdcallcfunction(L, get_AnmDamage);
            LuaDLL.lua_setfield(L, -2, "get_AnmDamage");
            LuaDLL.lua_pushstdcallcfunction(L, set_AnmDamage);
            LuaDLL.lua_setfield(L, -2, "set_AnmDamage");
            LuaDLL.lua_pushstdcallcfunction(L, get_AnmVehicle);
            LuaDLL.lua_setfield(L, -2, "get_AnmVehicle");
            LuaDLL.lua_pushstdcallcfunction(L, set_AnmVehicle);
            LuaDLL.lua_setfield(L, -2, "set_AnmVehicle");
            LuaDLL.lua_pushstdcallcfunction(L, get_AnmPet);
            LuaDLL.lua_setfield(L, -2, "get_AnmPet");
            LuaDLL.lua_pushstdcallcfunction(L, set_AnmPet);
            LuaDLL.lua_setfield(L, -2, "set_AnmPet");
            LuaDLL.lua_pushstdcallcfunction(L, get_CtrlType);
            LuaDLL.lua_setfield(L, -2, "get_CtrlType");
            LuaDLL.lua_pushstdcallcfunction(L, set_CtrlType);
            LuaDLL.lua_setfield(L, -2, "set_CtrlType");
            LuaDLL.lua_pushstdcallcfunction(L, get_CtrlArg);
            LuaDLL.lua_setfield(L, -2, "get_CtrlArg");
            LuaDLL.lua_pushstdcallcfunction(L, set_CtrlArg);
            LuaDLL.lua_setfield(L, -2, "set_CtrlArg");
            LuaDLL.lua_pushstdcallcfunction(L, get_AttackType);
            LuaDLL.lua_setfield(L, -2, "get_AttackType");
            LuaDLL.lua_pushstdcallcfunction(L, set_AttackType);
            LuaDLL.lua_setfield(L, -2, "set_AttackType");
            LuaDLL.lua_pushstdcallcfunction(L, get_Att);
            LuaDLL.lua_setfield(L, -2, "get_Att");
            LuaDLL.lua_pushstdcallcfunction(L, set_Att);
            LuaDLL.lua_setfield(L, -2, "set_Att");
            LuaDLL.lua_pushstdcallcfunction(L, get_HitGfxID);
            LuaDLL.lua_setfield(L, -2, "get_HitGfxID");
            LuaDLL.lua_pushstdcallcfunction(L, set_HitGfxID);
            LuaDLL.lua_setfield(L, -2, "set_HitGfxID");
            LuaDLL.lua_pushstdcallcfunction(L, get_HitSfxID);
            LuaDLL.lua_setfield(L, -2, "get_HitSfxID");
            LuaDLL.lua_pushstdcallcfunction(L, set_HitSfxID);
            LuaDLL.lua_setfield(L, -2, "set_HitSfxID");
            LuaDLL.lua_pushstdcallcfunction(L, get_ShoutOdds);
            LuaDLL.lua_setfield(L, -2, "get_ShoutOdds");
            LuaDLL.lua_pushstdcallcfunction(L, set_ShoutOdds);
            LuaDLL.lua_setfield(L, -2, "set_ShoutOdds");
            LuaDLL.lua_pushstdcallcfunction(L, get_iCanCancel);
            LuaDLL.lua_setfield(L, -2, "get_iCanCancel");
            LuaDLL.lua_pushstdcallcfunction(L, set_iCanCancel);
            LuaDLL.lua_setfield(L, -2, "set_iCanCancel");
            LuaDLL.lua_pushstdcallcfunction(L, get_FrozenDur);
            LuaDLL.lua_setfield(L, -2, "get_FrozenDur");
            LuaDLL.lua_pushstdcallcfunction(L, set_FrozenDur);
            LuaDLL.lua_setfield(L, -2, "set_FrozenDur");
            LuaDLL.lua_pushstdcallcfunction(L, get_FrozenSpeed);
            LuaDLL.lua_setfield(L, -2, "get_FrozenSpeed");
            LuaDLL.lua_pushstdcallcfunction(L, set_FrozenSpeed);
            LuaDLL.lua_setfield(L, -2, "set_FrozenSpeed");
            LuaDLL.lua_pushstdcallcfunction(L, get_RagdollMagMin);
            LuaDLL.lua_setfield(L, -2, "get_RagdollMagMin");
            LuaDLL.lua_pushstdcallcfunction(L, set_RagdollMagMin);
            LuaDLL.lua_setfield(L, -2, "set_RagdollMagMin");
            LuaDLL.lua_pushstdcallcfunction(L, get_RagdollMagMax);
            LuaDLL.lua_setfield(L, -2, "get_RagdollMagMax");
            LuaDLL.lua_pushstdcallcfunction(L, set_RagdollMagMax);
            LuaDLL.lua_setfield(L, -2, "set_RagdollMagMax");
            LuaDLL.lua_pushstdcallcfunction(L, get_Type);
            LuaDLL.lua_setfield(L, -2, "get_Type");
            LuaDLL.lua_pushstdcallcfunction(L, set_Type);
            LuaDLL.lua_setfield(L, -2, "set_Type");
            LuaDLL.lua_pushstdcallcfunction(L, get_Type2);
            LuaDLL.lua_setfield(L, -2, "get_Type2");
            LuaDLL.lua_pushstdcallcfunction(L, set_Type2);
            LuaDLL.lua_setfield(L, -2, "set_Type2");
            LuaDLL.lua_pushstdcallcfunction(L, get_Grab);
            LuaDLL.lua_setfield(L, -2, "get_Grab");
            LuaDLL.lua_pushstdcallcfunction(L, set_Grab);
            LuaDLL.lua_setfield(L, -2, "set_Grab");
            LuaDLL.lua_pushstdcallcfunction(L, get_bHideWeapon);
            LuaDLL.lua_setfield(L, -2, "get_bHideWeapon");
            LuaDLL.lua_pushstdcallcfunction(L, set_bHideWeapon);
            LuaDLL.lua_setfield(L, -2, "set_bHideWeapon");
            LuaDLL.lua_pushstdcallcfunction(L, get_Weak);
            LuaDLL.lua_setfield(L, -2, "get_Weak");
            LuaDLL.lua_pushstdcallcfunction(L, set_Weak);
            LuaDLL.lua_setfield(L, -2, "set_Weak");
            // The unbind entry is a shared LuaStatic routine, not a member of this class.
            LuaDLL.lua_pushstdcallcfunction(L, LuaStatic.removeGameObjectFrameCache);
            LuaDLL.lua_setfield(L, -2, "unbind");
            // These lowercase entries, registered from here to GetAttID, look the object up in
            // objs by userdata address instead of through Funcs.GetObj.
            LuaDLL.lua_pushstdcallcfunction(L, GetHitGfxID);
            LuaDLL.lua_setfield(L, -2, "GetHitGfxID");
            LuaDLL.lua_pushstdcallcfunction(L, get_type);
            LuaDLL.lua_setfield(L, -2, "get_type");
            LuaDLL.lua_pushstdcallcfunction(L, get_id);
            LuaDLL.lua_setfield(L, -2, "get_id");
            LuaDLL.lua_pushstdcallcfunction(L, get_ttl);
            LuaDLL.lua_setfield(L, -2, "get_ttl");
            LuaDLL.lua_pushstdcallcfunction(L, get_anm_name);
            LuaDLL.lua_setfield(L, -2, "get_anm_name");
            LuaDLL.lua_pushstdcallcfunction(L, get_skill_gfx_ids);
            LuaDLL.lua_setfield(L, -2, "get_skill_gfx_ids");
            LuaDLL.lua_pushstdcallcfunction(L, GetAttID);
            LuaDLL.lua_setfield(L, -2, "GetAttID");
            // Duplicates the method table so that setglobal consumes the copy and leaves the
            // original on the stack for the __index link.
            LuaDLL.lua_pushvalue(L, -1);
            LuaDLL.lua_setglobal(L, "mtECPerform");
            // This new table becomes mtpECPerform. Its only field is __index, pointing at the
            // method table.
            LuaDLL.lua_newtable(L);

            // After this push the stack holds the method table, the new table, and the method
            // table again, so setfield at -2 writes into the new table.
            LuaDLL.lua_pushvalue(L, -2);
            LuaDLL.lua_setfield(L, -2, "__index");
            // Pops the __index table into the global. The pop after it then removes the original
            // method table.
            LuaDLL.lua_setglobal(L, "mtpECPerform");
            LuaDLL.lua_pop(L, 1);
        }

        /// <summary>
        /// Builds the global ECPerform table. The stack is traced below, with the bottom of the
        /// stack listed first. Register must have run first, because the global mtECPerform is read
        /// back here.
        /// </summary>
        public static void SetMtLink(IntPtr L)
        {
            // The stack is now: mt, where mt is the method table.
            LuaDLL.lua_getglobal(L, "mtECPerform");
            // The stack is now: mt, meta. The fields name, __gc and __towatch are set on meta.
            LuaDLL.lua_newtable(L);
            LuaDLL.lua_pushstring(L, "ECPerform");
            LuaDLL.lua_setfield(L, -2, "name");


            LuaDLL.lua_pushstdcallcfunction(L, LuaStatic.GameObjectGC);
            LuaDLL.lua_setfield(L, -2, "__gc");
            LuaDLL.lua_pushstdcallcfunction(L, __towatch);
            LuaDLL.lua_setfield(L, -2, "__towatch");

            // The stack is now: mt, meta, cls.
            LuaDLL.lua_newtable(L);
            LuaDLL.lua_getglobal(L, "createcstable");
            // Pushing index -4 three times copies mt, then meta, then cls, because each push
            // shifts the earlier entries down by one. The stack becomes: mt, meta, cls,
            // createcstable, mt, meta, cls.
            LuaDLL.lua_pushvalue(L, -4);
            LuaDLL.lua_pushvalue(L, -4);
            LuaDLL.lua_pushvalue(L, -4);
            // Calls createcstable with (mt, meta, cls) and keeps no results. On success the stack
            // is back to: mt, meta, cls.
            LuaDLL.lua_pcall(L, 3, 0, 0);
            // Pops cls and sets it as the metatable of the value at -2, which is meta. The stack
            // is now: mt, meta.
            LuaDLL.lua_setmetatable(L, -2);
            // Pops meta into the global ECPerform. meta carries name, __gc and __towatch, and cls
            // is its metatable.
            LuaDLL.lua_setglobal(L, "ECPerform");
            // Removes mt, so the stack ends the same size it started.
            LuaDLL.lua_pop(L, 1);
        }

        /// <summary>
        /// Returns HitGfxID as one integer. This accessor has no nullobj check.
        /// </summary>
        [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        public static int GetHitGfxID(IntPtr L)
        {
            // The userdata address at argument 1 is the key into objs. A non-userdata argument
            // makes lua_touserdata give IntPtr.Zero, so the key becomes 0.
            IntPtr self = LuaDLL.lua_touserdata(L, 1);
            // The Dictionary indexer throws KeyNotFoundException for a missing key, and the cast
            // throws InvalidCastException if the stored object is not an ECPerform.
            ECPerform obj = (ECPerform)objs[self.ToInt64()];
            LuaDLL.lua_pushinteger(L, obj.HitGfxID);
            return 1;
        }

        /// <summary>
        /// Returns two results in one call: Type, then Type2, both as integers.
        /// </summary>
        [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        public static int get_type(IntPtr L)
        {
            IntPtr self = LuaDLL.lua_touserdata(L, 1);
            ECPerform obj = (ECPerform)objs[self.ToInt64()];
            LuaDLL.lua_pushinteger(L, (int)obj.Type);
            LuaDLL.lua_pushinteger(L, (int)obj.Type2);
            // Two values were pushed, so the function returns 2 to make Lua receive both.
            return 2;
        }

        /// <summary>
        /// Returns ID through the objs lookup, with the same failure cases as GetHitGfxID.
        /// </summary>
        [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        public static int get_id(IntPtr L)
        {
            IntPtr self = LuaDLL.lua_touserdata(L, 1);
            ECPerform obj = (ECPerform)objs[self.ToInt64()];
            LuaDLL.lua_pushinteger(L, obj.ID);
            return 1;
        }

        /// <summary>
        /// Returns TTL as a Lua number through the objs lookup.
        /// </summary>
        [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        public static int get_ttl(IntPtr L)
        {
            IntPtr self = LuaDLL.lua_touserdata(L, 1);
            ECPerform obj = (ECPerform)objs[self.ToInt64()];
            LuaDLL.lua_pushnumber(L, obj.TTL);
            return 1;
        }

        /// <summary>
        /// Returns AnmName through the objs lookup.
        /// </summary>
        [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        public static int get_anm_name(IntPtr L)
        {
            IntPtr self = LuaDLL.lua_touserdata(L, 1);
            ECPerform obj = (ECPerform)objs[self.ToInt64()];
            LuaDLL.lua_pushstring(L, obj.AnmName);
            return 1;
        }

        /// <summary>
        /// Returns the first four SkillGfxIDs as four separate return values, not as a table. The
        /// bound of 4 matches get_FxIDNum.
        /// </summary>
        [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        public static int get_skill_gfx_ids(IntPtr L)
        {
            IntPtr self = LuaDLL.lua_touserdata(L, 1);
            ECPerform obj = (ECPerform)objs[self.ToInt64()];
            int number = 0;

            // Reads indices 0 to 3. An array with fewer than 4 elements throws
            // IndexOutOfRangeException, and elements past index 3 are left out.
            for (int i = 0; i < 4; i++) {
                LuaDLL.lua_pushinteger(L, obj.SkillGfxIDs[i]);
                number++;
            }
            // If the loop finishes, number is 4, so Lua receives exactly four values. For example,
            // {11, 12, 13, 14, 15} yields 11, 12, 13, 14.
            return number;
        }

        /// <summary>
        /// Returns Att through the objs lookup, with the same failure cases as GetHitGfxID.
        /// </summary>
        [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        public static int GetAttID(IntPtr L)
        {
            IntPtr self = LuaDLL.lua_touserdata(L, 1);
            ECPerform obj = (ECPerform)objs[self.ToInt64()];
            LuaDLL.lua_pushinteger(L, obj.Att);
            return 1;
        }
    }
}
