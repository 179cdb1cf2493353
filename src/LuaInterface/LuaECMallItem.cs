/*
 * Lets Lua scripts read and write the fields of an ECMallItem through static callbacks. Each
 * callback takes the item as argument 1 and either pushes one field value or assigns argument 2 to
 * that field. Register builds one table holding every get_/set_ callback plus unbind, publishes it
 * as the global mtECMallItem, and publishes mtpECMallItem, whose __index points at that table.
 * SetMtLink must run after Register because it reads mtECMallItem back, builds a table holding
 * name, __gc and __towatch, passes the three tables to the Lua function createcstable, and stores
 * that table as the global ECMallItem. Every callback here logs a traceback and raises a Lua error
 * when argument 1 is not an ECMallItem.
 */
namespace LuaInterface
{
    using System;
    using System.Collections.Generic;
    using UnityEngine;

    /// <summary>
    /// Holds only static members. Every callback takes the Lua state pointer and uses the Lua stack
    /// both for its arguments and for its results, so no state is kept between calls apart from the
    /// shared dictionary below.
    /// </summary>
    public class LuaECMallItem
    {
        /// <summary>
        /// Refers to the same dictionary instance as LuaStatic.objs, read once when this class is
        /// first initialized. Its keys are long values.
        /// </summary>
        public static readonly Dictionary<long, object> objs = LuaStatic.objs;

        /// <summary>
        /// The MonoPInvokeCallback attribute marks this static method as callable from native code.
        /// That lets Lua invoke it through the LuaCSFunction delegate that Register pushes.
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_BuyType(IntPtr L)
        {
            // Argument 1 is the receiver. Funcs.GetObj resolves it, and the as-cast turns anything
            // that is not an ECMallItem into null, so a wrong type and a missing object take the
            // same error path.
            ECMallItem ecmallitem = Funcs.GetObj(L, 1) as ECMallItem;
            if (ecmallitem == null)
            {
                // Logs the Lua call stack with a fixed message before raising, so the report shows
                // which script line used an accessor on something that is not an item.
                LuaStatic.traceback(L, "nullobj call");
                // Raises the failure as an ordinary Lua error, so the calling script can catch it
                // with pcall like any other error.
                LuaDLL.lua_error(L);
                return 1;
            }
            // Pushes exactly one value, which matches the return count of 1 that tells Lua how
            // many results to take from the top of the stack.
            LuaDLL.lua_pushinteger(L, ecmallitem.BuyType);
            return 1;
        }

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_cmn_uselimit_to_buy(IntPtr L)
        {
            ECMallItem ecmallitem = Funcs.GetObj(L, 1) as ECMallItem;
            if (ecmallitem == null)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }
            // Register exposes this under the key get_cmn_uselimit_to_buy, matching the field name
            // as written. The value goes out as a Lua integer.
            LuaDLL.lua_pushinteger(L, ecmallitem.cmn_uselimit_to_buy);
            return 1;
        }

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_Count(IntPtr L)
        {
            ECMallItem ecmallitem = Funcs.GetObj(L, 1) as ECMallItem;
            if (ecmallitem == null)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }
            // Uses the same null guard as every accessor here. On success the item's Count goes
            // back as an integer.
            LuaDLL.lua_pushinteger(L, ecmallitem.Count);
            return 1;
        }

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_CurrentPrice(IntPtr L)
        {
            ECMallItem ecmallitem = Funcs.GetObj(L, 1) as ECMallItem;
            if (ecmallitem == null)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }
            // CurrentPrice and OriginalPrice are both pushed as integers, so Lua sees whole
            // numbers and no conversion happens on this side.
            LuaDLL.lua_pushinteger(L, ecmallitem.CurrentPrice);
            return 1;
        }

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_Desc(IntPtr L)
        {
            ECMallItem ecmallitem = Funcs.GetObj(L, 1) as ECMallItem;
            if (ecmallitem == null)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }
            // Strings cross with lua_pushstring. The returned count of 1 covers the string left on
            // the stack.
            LuaDLL.lua_pushstring(L, ecmallitem.Desc);
            return 1;
        }

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_ID(IntPtr L)
        {
            ECMallItem ecmallitem = Funcs.GetObj(L, 1) as ECMallItem;
            if (ecmallitem == null)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }
            // ID is pushed as an integer. It is a separate field from TemplID, and each has its
            // own accessor pair.
            LuaDLL.lua_pushinteger(L, ecmallitem.ID);
            return 1;
        }

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_IsHot(IntPtr L)
        {
            ECMallItem ecmallitem = Funcs.GetObj(L, 1) as ECMallItem;
            if (ecmallitem == null)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }
            // Booleans go through lua_pushboolean, so Lua receives true or false rather than 1 or
            // 0.
            LuaDLL.lua_pushboolean(L, ecmallitem.IsHot);
            return 1;
        }

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_IsNew(IntPtr L)
        {
            ECMallItem ecmallitem = Funcs.GetObj(L, 1) as ECMallItem;
            if (ecmallitem == null)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }
            // Pushed as a Lua boolean, in the same way as IsHot, IsPromote and IsTimeLimit.
            LuaDLL.lua_pushboolean(L, ecmallitem.IsNew);
            return 1;
        }

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_IsPromote(IntPtr L)
        {
            ECMallItem ecmallitem = Funcs.GetObj(L, 1) as ECMallItem;
            if (ecmallitem == null)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }
            // Pushed as a Lua boolean. The flag is read straight from the item with nothing
            // derived from it.
            LuaDLL.lua_pushboolean(L, ecmallitem.IsPromote);
            return 1;
        }

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_IsTimeLimit(IntPtr L)
        {
            ECMallItem ecmallitem = Funcs.GetObj(L, 1) as ECMallItem;
            if (ecmallitem == null)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }
            // Pushed as a Lua boolean. No timing is evaluated here; SellBeginTime and SellEndTime
            // are separate fields.
            LuaDLL.lua_pushboolean(L, ecmallitem.IsTimeLimit);
            return 1;
        }

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_Name(IntPtr L)
        {
            ECMallItem ecmallitem = Funcs.GetObj(L, 1) as ECMallItem;
            if (ecmallitem == null)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }
            // Name is pushed with lua_pushstring, in the same way as Desc.
            LuaDLL.lua_pushstring(L, ecmallitem.Name);
            return 1;
        }

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_OriginalPrice(IntPtr L)
        {
            ECMallItem ecmallitem = Funcs.GetObj(L, 1) as ECMallItem;
            if (ecmallitem == null)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }
            // Pushed as an integer. Nothing here compares it with CurrentPrice.
            LuaDLL.lua_pushinteger(L, ecmallitem.OriginalPrice);
            return 1;
        }

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_PaymentID(IntPtr L)
        {
            ECMallItem ecmallitem = Funcs.GetObj(L, 1) as ECMallItem;
            if (ecmallitem == null)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }
            // PaymentID is pushed as an integer and is independent of PaymentType.
            LuaDLL.lua_pushinteger(L, ecmallitem.PaymentID);
            return 1;
        }

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_PaymentType(IntPtr L)
        {
            ECMallItem ecmallitem = Funcs.GetObj(L, 1) as ECMallItem;
            if (ecmallitem == null)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }
            // PaymentType is pushed as an integer. Its meaning is not interpreted in this class.
            LuaDLL.lua_pushinteger(L, ecmallitem.PaymentType);
            return 1;
        }

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_RestrictGender(IntPtr L)
        {
            ECMallItem ecmallitem = Funcs.GetObj(L, 1) as ECMallItem;
            if (ecmallitem == null)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }
            // Unlike the level and VIP fields, RestrictGender goes out through lua_pushnumber as a
            // Lua number. This pairs with the number-based read and uint cast in
            // set_RestrictGender.
            LuaDLL.lua_pushnumber(L, ecmallitem.RestrictGender);
            return 1;
        }

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_RestrictLevelMax(IntPtr L)
        {
            ECMallItem ecmallitem = Funcs.GetObj(L, 1) as ECMallItem;
            if (ecmallitem == null)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }
            // RestrictLevelMin and RestrictLevelMax are exposed separately. Nothing here requires
            // the minimum to stay at or below the maximum.
            LuaDLL.lua_pushinteger(L, ecmallitem.RestrictLevelMax);
            return 1;
        }

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_RestrictLevelMin(IntPtr L)
        {
            ECMallItem ecmallitem = Funcs.GetObj(L, 1) as ECMallItem;
            if (ecmallitem == null)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }
            // Pushed as an integer, independent of RestrictLevelMax.
            LuaDLL.lua_pushinteger(L, ecmallitem.RestrictLevelMin);
            return 1;
        }

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_RestrictProf(IntPtr L)
        {
            ECMallItem ecmallitem = Funcs.GetObj(L, 1) as ECMallItem;
            if (ecmallitem == null)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }
            // Goes out through lua_pushnumber, in the same way as RestrictGender, matching the
            // uint cast in its setter.
            LuaDLL.lua_pushnumber(L, ecmallitem.RestrictProf);
            return 1;
        }

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_RestrictVIPLevel(IntPtr L)
        {
            ECMallItem ecmallitem = Funcs.GetObj(L, 1) as ECMallItem;
            if (ecmallitem == null)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }
            // RestrictVIPLevel is pushed as an integer.
            LuaDLL.lua_pushinteger(L, ecmallitem.RestrictVIPLevel);
            return 1;
        }

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_SellBeginTime(IntPtr L)
        {
            ECMallItem ecmallitem = Funcs.GetObj(L, 1) as ECMallItem;
            if (ecmallitem == null)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }
            // SellBeginTime and SellEndTime pass through unchanged as integers. No ordering
            // between them is checked on this side.
            LuaDLL.lua_pushinteger(L, ecmallitem.SellBeginTime);
            return 1;
        }

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_SellEndTime(IntPtr L)
        {
            ECMallItem ecmallitem = Funcs.GetObj(L, 1) as ECMallItem;
            if (ecmallitem == null)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }
            // Pushed as an integer, independent of SellBeginTime.
            LuaDLL.lua_pushinteger(L, ecmallitem.SellEndTime);
            return 1;
        }

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_TemplID(IntPtr L)
        {
            ECMallItem ecmallitem = Funcs.GetObj(L, 1) as ECMallItem;
            if (ecmallitem == null)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }
            // TemplID is pushed as an integer, independent of ID.
            LuaDLL.lua_pushinteger(L, ecmallitem.TemplID);
            return 1;
        }

        /// <summary>
        /// Setter pattern: argument 1 is the item and argument 2 is the new value. Returning 0
        /// tells Lua the call produced no results.
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_BuyType(IntPtr L)
        {
            // Uses the same receiver resolution and null guard as the getters. On failure the
            // field is left untouched.
            ECMallItem ecmallitem = Funcs.GetObj(L, 1) as ECMallItem;
            if (ecmallitem == null)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }
            // lua_tointeger reads argument 2 without a type check here, and whatever it yields is
            // assigned directly.
            ecmallitem.BuyType = LuaDLL.lua_tointeger(L, 2);
            // Returns zero results, because the assignment is the only effect.
            return 0;
        }

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_cmn_uselimit_to_buy(IntPtr L)
        {
            ECMallItem ecmallitem = Funcs.GetObj(L, 1) as ECMallItem;
            if (ecmallitem == null)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }
            // The value at index 2 is converted with lua_tointeger and stored with no range check.
            ecmallitem.cmn_uselimit_to_buy = LuaDLL.lua_tointeger(L, 2);
            return 0;
        }

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_Count(IntPtr L)
        {
            ECMallItem ecmallitem = Funcs.GetObj(L, 1) as ECMallItem;
            if (ecmallitem == null)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }
            // Count is overwritten directly. Negative or zero values are not rejected here.
            ecmallitem.Count = LuaDLL.lua_tointeger(L, 2);
            return 0;
        }

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_CurrentPrice(IntPtr L)
        {
            ECMallItem ecmallitem = Funcs.GetObj(L, 1) as ECMallItem;
            if (ecmallitem == null)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }
            // Assigns CurrentPrice alone; OriginalPrice is not adjusted to match.
            ecmallitem.CurrentPrice = LuaDLL.lua_tointeger(L, 2);
            return 0;
        }

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_Desc(IntPtr L)
        {
            ECMallItem ecmallitem = Funcs.GetObj(L, 1) as ECMallItem;
            if (ecmallitem == null)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }
            // Desc takes whatever lua_tostring returns for argument 2.
            ecmallitem.Desc = LuaDLL.lua_tostring(L, 2);
            return 0;
        }

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_ID(IntPtr L)
        {
            ECMallItem ecmallitem = Funcs.GetObj(L, 1) as ECMallItem;
            if (ecmallitem == null)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }
            // The ID is replaced in place. The item object stays the same, so Lua references to it
            // remain valid.
            ecmallitem.ID = LuaDLL.lua_tointeger(L, 2);
            return 0;
        }

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_IsHot(IntPtr L)
        {
            ECMallItem ecmallitem = Funcs.GetObj(L, 1) as ECMallItem;
            if (ecmallitem == null)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }
            // lua_toboolean follows Lua truthiness: only nil and false become false. So 0 or an
            // empty string passed from Lua sets IsHot to true.
            ecmallitem.IsHot = LuaDLL.lua_toboolean(L, 2);
            return 0;
        }

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_IsNew(IntPtr L)
        {
            ECMallItem ecmallitem = Funcs.GetObj(L, 1) as ECMallItem;
            if (ecmallitem == null)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }
            // Follows the same truthiness rule as set_IsHot. A missing argument 2 reads as nil and
            // clears the flag.
            ecmallitem.IsNew = LuaDLL.lua_toboolean(L, 2);
            return 0;
        }

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_IsPromote(IntPtr L)
        {
            ECMallItem ecmallitem = Funcs.GetObj(L, 1) as ECMallItem;
            if (ecmallitem == null)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }
            // Follows Lua truthiness, so any value other than nil or false sets IsPromote.
            ecmallitem.IsPromote = LuaDLL.lua_toboolean(L, 2);
            return 0;
        }

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_IsTimeLimit(IntPtr L)
        {
            ECMallItem ecmallitem = Funcs.GetObj(L, 1) as ECMallItem;
            if (ecmallitem == null)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }
            // Follows Lua truthiness. Only the flag changes; the sell times are not touched.
            ecmallitem.IsTimeLimit = LuaDLL.lua_toboolean(L, 2);
            return 0;
        }

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_Name(IntPtr L)
        {
            ECMallItem ecmallitem = Funcs.GetObj(L, 1) as ECMallItem;
            if (ecmallitem == null)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }
            // Name takes whatever lua_tostring returns for argument 2.
            ecmallitem.Name = LuaDLL.lua_tostring(L, 2);
            return 0;
        }

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_OriginalPrice(IntPtr L)
        {
            ECMallItem ecmallitem = Funcs.GetObj(L, 1) as ECMallItem;
            if (ecmallitem == null)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }
            // Stored as an integer and independent of CurrentPrice.
            ecmallitem.OriginalPrice = LuaDLL.lua_tointeger(L, 2);
            return 0;
        }

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_PaymentID(IntPtr L)
        {
            ECMallItem ecmallitem = Funcs.GetObj(L, 1) as ECMallItem;
            if (ecmallitem == null)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }
            // PaymentID is set separately from PaymentType. Nothing keeps the two consistent.
            ecmallitem.PaymentID = LuaDLL.lua_tointeger(L, 2);
            return 0;
        }

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_PaymentType(IntPtr L)
        {
            ECMallItem ecmallitem = Funcs.GetObj(L, 1) as ECMallItem;
            if (ecmallitem == null)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }
            // Stored as an integer from argument 2, with no check against known payment kinds.
            ecmallitem.PaymentType = LuaDLL.lua_tointeger(L, 2);
            return 0;
        }

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_RestrictGender(IntPtr L)
        {
            ECMallItem ecmallitem = Funcs.GetObj(L, 1) as ECMallItem;
            if (ecmallitem == null)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }
            // Reads a Lua number (a double) and casts it to uint, which drops the fractional part.
            // For example, 2.7 from Lua is stored as 2.
            ecmallitem.RestrictGender = (uint) LuaDLL.lua_tonumber(L, 2);
            return 0;
        }

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_RestrictLevelMax(IntPtr L)
        {
            ECMallItem ecmallitem = Funcs.GetObj(L, 1) as ECMallItem;
            if (ecmallitem == null)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }
            // Set on its own; a maximum below RestrictLevelMin is not refused.
            ecmallitem.RestrictLevelMax = LuaDLL.lua_tointeger(L, 2);
            return 0;
        }

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_RestrictLevelMin(IntPtr L)
        {
            ECMallItem ecmallitem = Funcs.GetObj(L, 1) as ECMallItem;
            if (ecmallitem == null)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }
            // Set on its own; no check is made against RestrictLevelMax.
            ecmallitem.RestrictLevelMin = LuaDLL.lua_tointeger(L, 2);
            return 0;
        }

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_RestrictProf(IntPtr L)
        {
            ECMallItem ecmallitem = Funcs.GetObj(L, 1) as ECMallItem;
            if (ecmallitem == null)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }
            // Uses the same number-to-uint conversion as set_RestrictGender, so 3.9 is stored as
            // 3.
            ecmallitem.RestrictProf = (uint) LuaDLL.lua_tonumber(L, 2);
            return 0;
        }

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_RestrictVIPLevel(IntPtr L)
        {
            ECMallItem ecmallitem = Funcs.GetObj(L, 1) as ECMallItem;
            if (ecmallitem == null)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }
            // RestrictVIPLevel is stored from lua_tointeger with no bounds check.
            ecmallitem.RestrictVIPLevel = LuaDLL.lua_tointeger(L, 2);
            return 0;
        }

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_SellBeginTime(IntPtr L)
        {
            ECMallItem ecmallitem = Funcs.GetObj(L, 1) as ECMallItem;
            if (ecmallitem == null)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }
            // Stored as an integer. No check is made that it precedes SellEndTime.
            ecmallitem.SellBeginTime = LuaDLL.lua_tointeger(L, 2);
            return 0;
        }

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_SellEndTime(IntPtr L)
        {
            ECMallItem ecmallitem = Funcs.GetObj(L, 1) as ECMallItem;
            if (ecmallitem == null)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }
            // Stored as an integer, independent of SellBeginTime.
            ecmallitem.SellEndTime = LuaDLL.lua_tointeger(L, 2);
            return 0;
        }

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_TemplID(IntPtr L)
        {
            ECMallItem ecmallitem = Funcs.GetObj(L, 1) as ECMallItem;
            if (ecmallitem == null)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }
            // TemplID is set in place, with no lookup or validation of the new value.
            ecmallitem.TemplID = LuaDLL.lua_tointeger(L, 2);
            return 0;
        }

        /// <summary>
        /// Debug-view hook that SetMtLink installs as __towatch. It returns one result, built
        /// around a new table pushed before the dump.
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int __towatch(IntPtr L)
        {
            ECMallItem ecmallitem = Funcs.GetObj(L, 1) as ECMallItem;
            if (ecmallitem == null)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }
            // A new visitor map is made on each call, so records of objects already seen do not
            // carry over from one watch to the next.
            Dictionary<object, bool> visitor = new Dictionary<object, bool>();
            // The table is pushed before the dump, and the single returned result is whatever lies
            // on top of the stack when DumpValue finishes.
            LuaDLL.lua_newtable(L);
            // Passes the item, the label "ECMallItem", a starting depth of 0 and the fresh visitor
            // map.
            LuaDump.DumpValue(L, ecmallitem, "ECMallItem", 0, visitor);
            return 1;
        }

        /// <summary>
        /// Builds and publishes the accessor table. It must run before SetMtLink, which reads the
        /// global set here.
        /// </summary>
        public static void Register(IntPtr L)
        {
            // Creates table T to collect every accessor. Each push below pairs with
            // lua_setfield(L, -2, key), which stores the function into T and pops it, so T is back
            // on top between pairs.
            LuaDLL.lua_newtable(L);
            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(LuaECMallItem.get_ID));
            LuaDLL.lua_setfield(L, -2, "get_ID");
            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(LuaECMallItem.set_ID));
            LuaDLL.lua_setfield(L, -2, "set_ID");
            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(LuaECMallItem.get_Name));
            LuaDLL.lua_setfield(L, -2, "get_Name");
            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(LuaECMallItem.set_Name));
            LuaDLL.lua_setfield(L, -2, "set_Name");
            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(LuaECMallItem.get_Desc));
            LuaDLL.lua_setfield(L, -2, "get_Desc");
            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(LuaECMallItem.set_Desc));
            LuaDLL.lua_setfield(L, -2, "set_Desc");
            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(LuaECMallItem.get_TemplID));
            LuaDLL.lua_setfield(L, -2, "get_TemplID");
            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(LuaECMallItem.set_TemplID));
            LuaDLL.lua_setfield(L, -2, "set_TemplID");
            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(LuaECMallItem.get_Count));
            LuaDLL.lua_setfield(L, -2, "get_Count");
            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(LuaECMallItem.set_Count));
            LuaDLL.lua_setfield(L, -2, "set_Count");
            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(LuaECMallItem.get_IsNew));
            LuaDLL.lua_setfield(L, -2, "get_IsNew");
            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(LuaECMallItem.set_IsNew));
            LuaDLL.lua_setfield(L, -2, "set_IsNew");
            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(LuaECMallItem.get_IsPromote));
            LuaDLL.lua_setfield(L, -2, "get_IsPromote");
            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(LuaECMallItem.set_IsPromote));
            LuaDLL.lua_setfield(L, -2, "set_IsPromote");
            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(LuaECMallItem.get_IsHot));
            LuaDLL.lua_setfield(L, -2, "get_IsHot");
            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(LuaECMallItem.set_IsHot));
            LuaDLL.lua_setfield(L, -2, "set_IsHot");
            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(LuaECMallItem.get_IsTimeLimit));
            LuaDLL.lua_setfield(L, -2, "get_IsTimeLimit");
            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(LuaECMallItem.set_IsTimeLimit));
            LuaDLL.lua_setfield(L, -2, "set_IsTimeLimit");
            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(LuaECMallItem.get_OriginalPrice));
            LuaDLL.lua_setfield(L, -2, "get_OriginalPrice");
            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(LuaECMallItem.set_OriginalPrice));
            LuaDLL.lua_setfield(L, -2, "set_OriginalPrice");
            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(LuaECMallItem.get_RestrictLevelMin));
            LuaDLL.lua_setfield(L, -2, "get_RestrictLevelMin");
            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(LuaECMallItem.set_RestrictLevelMin));
            LuaDLL.lua_setfield(L, -2, "set_RestrictLevelMin");
            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(LuaECMallItem.get_RestrictLevelMax));
            LuaDLL.lua_setfield(L, -2, "get_RestrictLevelMax");
            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(LuaECMallItem.set_RestrictLevelMax));
            LuaDLL.lua_setfield(L, -2, "set_RestrictLevelMax");
            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(LuaECMallItem.get_RestrictVIPLevel));
            LuaDLL.lua_setfield(L, -2, "get_RestrictVIPLevel");
            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(LuaECMallItem.set_RestrictVIPLevel));
            LuaDLL.lua_setfield(L, -2, "set_RestrictVIPLevel");
            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(LuaECMallItem.get_RestrictProf));
            LuaDLL.lua_setfield(L, -2, "get_RestrictProf");
            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(LuaECMallItem.set_RestrictProf));
            LuaDLL.lua_setfield(L, -2, "set_RestrictProf");
            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(LuaECMallItem.get_RestrictGender));
            LuaDLL.lua_setfield(L, -2, "get_RestrictGender");
            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(LuaECMallItem.set_RestrictGender));
            LuaDLL.lua_setfield(L, -2, "set_RestrictGender");
            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(LuaECMallItem.get_SellBeginTime));
            LuaDLL.lua_setfield(L, -2, "get_SellBeginTime");
            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(LuaECMallItem.set_SellBeginTime));
            LuaDLL.lua_setfield(L, -2, "set_SellBeginTime");
            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(LuaECMallItem.get_SellEndTime));
            LuaDLL.lua_setfield(L, -2, "get_SellEndTime");
            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(LuaECMallItem.set_SellEndTime));
            LuaDLL.lua_setfield(L, -2, "set_SellEndTime");
            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(LuaECMallItem.get_cmn_uselimit_to_buy));
            LuaDLL.lua_setfield(L, -2, "get_cmn_uselimit_to_buy");
            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(LuaECMallItem.set_cmn_uselimit_to_buy));
            LuaDLL.lua_setfield(L, -2, "set_cmn_uselimit_to_buy");
            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(LuaECMallItem.get_BuyType));
            LuaDLL.lua_setfield(L, -2, "get_BuyType");
            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(LuaECMallItem.set_BuyType));
            LuaDLL.lua_setfield(L, -2, "set_BuyType");
            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(LuaECMallItem.get_PaymentType));
            LuaDLL.lua_setfield(L, -2, "get_PaymentType");
            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(LuaECMallItem.set_PaymentType));
            LuaDLL.lua_setfield(L, -2, "set_PaymentType");
            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(LuaECMallItem.get_PaymentID));
            LuaDLL.lua_setfield(L, -2, "get_PaymentID");
            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(LuaECMallItem.set_PaymentID));
            LuaDLL.lua_setfield(L, -2, "set_PaymentID");
            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(LuaECMallItem.get_CurrentPrice));
            LuaDLL.lua_setfield(L, -2, "get_CurrentPrice");
            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(LuaECMallItem.set_CurrentPrice));
            LuaDLL.lua_setfield(L, -2, "set_CurrentPrice");
            // unbind is backed by the shared LuaStatic.removeGameObjectFrameCache rather than by a
            // callback of this class.
            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(LuaStatic.removeGameObjectFrameCache));
            LuaDLL.lua_setfield(L, -2, "unbind");
            // Duplicates T so that lua_setglobal consumes one copy while the other stays on the
            // stack for the __index link.
            LuaDLL.lua_pushvalue(L, -1);
            LuaDLL.lua_setglobal(L, "mtECMallItem");
            // Creates table P and pushes T onto it, leaving the stack as T, P, T. Setting
            // P.__index to T makes any value using P as its metatable fall through to the
            // accessors.
            LuaDLL.lua_newtable(L);
            LuaDLL.lua_pushvalue(L, -2);
            LuaDLL.lua_setfield(L, -2, "__index");
            // Publishes P, which pops it. The final pop removes T, leaving the stack as it was on
            // entry.
            LuaDLL.lua_setglobal(L, "mtpECMallItem");
            LuaDLL.lua_pop(L, 1);
        }

        /// <summary>
        /// Builds the table published as the global ECMallItem and links it with the accessor table
        /// from Register through createcstable.
        /// </summary>
        public static void SetMtLink(IntPtr L)
        {
            // Pushes the accessor table T that Register stored. The stack positions below count
            // from this entry.
            LuaDLL.lua_getglobal(L, "mtECMallItem");
            // Creates table M. The setfield pairs that follow store name, __gc and __towatch in
            // it.
            LuaDLL.lua_newtable(L);
            LuaDLL.lua_pushstring(L, "ECMallItem");
            LuaDLL.lua_setfield(L, -2, "name");
            // __gc is served by the shared LuaStatic.GameObjectGC callback.
            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(LuaStatic.GameObjectGC));
            LuaDLL.lua_setfield(L, -2, "__gc");
            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(LuaECMallItem.__towatch));
            LuaDLL.lua_setfield(L, -2, "__towatch");
            // Creates table N, so the stack is now T, M, N.
            LuaDLL.lua_newtable(L);
            // Pushes the global Lua function createcstable, which must already be defined by
            // scripts when this runs.
            LuaDLL.lua_getglobal(L, "createcstable");
            // Each pushvalue(-4) copies the slot four from the top, and each push shifts the stack
            // by one. The three calls therefore push T, M and N in that order, so the stack
            // becomes T M N f T M N.
            LuaDLL.lua_pushvalue(L, -4);
            LuaDLL.lua_pushvalue(L, -4);
            LuaDLL.lua_pushvalue(L, -4);
            // Calls createcstable(T, M, N) in protected mode and keeps no results.
            LuaDLL.lua_pcall(L, 3, 0, 0);
            // Pops N and sets it as the metatable of M, which sits at -2.
            LuaDLL.lua_setmetatable(L, -2);
            // Pops M into the global ECMallItem.
            LuaDLL.lua_setglobal(L, "ECMallItem");
            // Removes T, restoring the caller's stack.
            LuaDLL.lua_pop(L, 1);
        }
    }
}
