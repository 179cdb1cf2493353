/*
 * Exposes ECSkill objects to Lua as a table of native callbacks. Each get_/set_ accessor takes the
 * wrapped skill from stack slot 1 through Funcs.GetObj, reads or writes one member, and reports
 * how many results it left on the stack. List members are copied element by element between C#
 * lists and 1-based Lua tables. Register builds the method table, stores it as the global
 * mtECSkill and wraps it in mtpECSkill, whose __index points at it. SetMtLink reads mtECSkill
 * back, so it has to run after Register. The helpers from GetSkillType on skip Funcs.GetObj and
 * look the skill up in the shared objs dictionary by userdata address.
 */
using System;
using System.Collections.Generic;

namespace LuaInterface {
    /// <summary>
    /// Holds only static members: the Lua-callable functions, the two registration routines that
    /// publish them, and an alias of the shared object table.
    /// </summary>
    public class LuaECSkill {
        /// <summary>
        /// Refers to the same dictionary object as LuaStatic.objs, so anything registered there is
        /// visible here. The helpers below key it by the userdata address of argument 1, converted
        /// with ToInt64.
        /// </summary>
        static public readonly Dictionary<long, object> objs = LuaStatic.objs;
        /// <summary>
        /// Every accessor has the same shape. Argument 1 is the wrapped skill and argument 2 is the
        /// new value for setters. The int returned is the number of values left on the Lua stack as
        /// results: getters return 1 and setters return 0, so obj:set_ID(5) yields nothing in Lua.
        /// The attribute marks the static method as a callback invoked from native code.
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static public int get_StartByClient(System.IntPtr L)
        {
            // The as cast turns both a missing object and an object of another type into null, so
            // a non-skill first argument takes the same error path.
            ECSkill obj = Funcs.GetObj(L, 1) as ECSkill;
            // On a null skill, the traceback helper receives the message and lua_error raises it
            // in Lua. The return 1 only gives the method a value to return on that path.
            if (obj == null) { LuaStatic.traceback(L, "nullobj call");LuaDLL.lua_error(L); return 1; }
            // The bool property is pushed as a Lua boolean, so Lua sees true or false, not 1 or 0.
            LuaDLL.lua_pushboolean(L, obj.StartByClient);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static public int get_UpdateByClient(System.IntPtr L)
        {
            ECSkill obj = Funcs.GetObj(L, 1) as ECSkill;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call");LuaDLL.lua_error(L); return 1; }
            LuaDLL.lua_pushboolean(L, obj.UpdateByClient);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static public int get_StopByClient(System.IntPtr L)
        {
            ECSkill obj = Funcs.GetObj(L, 1) as ECSkill;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call");LuaDLL.lua_error(L); return 1; }
            // StartByClient, UpdateByClient and StopByClient are read-only from Lua, because
            // Register adds no setter for any of the three.
            LuaDLL.lua_pushboolean(L, obj.StopByClient);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static public int get_ID(System.IntPtr L)
        {
            ECSkill obj = Funcs.GetObj(L, 1) as ECSkill;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call");LuaDLL.lua_error(L); return 1; }
            // ID is pushed as a Lua integer. GetID further down pushes the same value but finds
            // the skill through objs instead of Funcs.GetObj.
            LuaDLL.lua_pushinteger(L, obj.ID);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static public int set_ID(System.IntPtr L)
        {
            ECSkill obj = Funcs.GetObj(L, 1) as ECSkill;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call");LuaDLL.lua_error(L); return 1; }
            // lua_tointeger returns 0 when argument 2 is not a number or a numeric string, so
            // obj:set_ID("x") stores 0 instead of raising an error.
            obj.ID = (int)LuaDLL.lua_tointeger(L, 2);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static public int get_Name(System.IntPtr L)
        {
            ECSkill obj = Funcs.GetObj(L, 1) as ECSkill;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call");LuaDLL.lua_error(L); return 1; }
            // lua_pushstring gives Lua its own string value, so a change in Lua does not reach
            // obj.Name; writes back go through set_Name.
            LuaDLL.lua_pushstring(L, obj.Name);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static public int set_Name(System.IntPtr L)
        {
            ECSkill obj = Funcs.GetObj(L, 1) as ECSkill;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call");LuaDLL.lua_error(L); return 1; }
            // lua_tostring converts numbers to text, so obj:set_Name(12) stores the string "12".
            obj.Name = LuaDLL.lua_tostring(L, 2);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static public int get_PerformList(System.IntPtr L)
        {
            ECSkill obj = Funcs.GetObj(L, 1) as ECSkill;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call");LuaDLL.lua_error(L); return 1; }
            // _i3_ counts the entries pushed so far and becomes the 1-based Lua key of the next
            // entry.
            int _i3_ = 0;
            // The result table is created first so that it sits below every element the loop
            // pushes.
            LuaDLL.lua_newtable(L);
            foreach (ECPerform _e3_ in obj.PerformList)
            {
                // A null entry is still pushed and still gets its own key, which keeps positions
                // in the Lua table aligned with positions in the list.
                if (_e3_ == null)
                    LuaStatic.addGameObject2Lua(L, null, string.Empty);
                else
                    LuaStatic.addGameObject2Lua(L, _e3_, "ECPerform");
                _i3_++;
                // The stack is now table, element, key. lua_insert(-2) moves the key below the
                // element, giving table, key, element, which is the order lua_settable(-3)
                // expects. settable pops both and leaves only the table for the next round. A list
                // of three performs ends up as {[1]=p0, [2]=p1, [3]=p2}.
                LuaDLL.lua_pushnumber(L, _i3_);
                LuaDLL.lua_insert(L, -2);
                LuaDLL.lua_settable(L, -3);
            }
            
            // The filled table is the single result. An empty PerformList gives an empty table.
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static public int set_PerformList(System.IntPtr L)
        {
            ECSkill obj = Funcs.GetObj(L, 1) as ECSkill;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call");LuaDLL.lua_error(L); return 1; }
            // A new List replaces the old one instead of clearing it. Code still holding the
            // previous list keeps its old contents, and the new list's length depends only on the
            // Lua table passed in.
            obj.PerformList = new System.Collections.Generic.List<ECPerform>();
            
            // lua_objlen gives the sequence length of the table in slot 2. For {a, b, c} it is 3,
            // and the loop reads keys 1 to 3.
            int _l2_ = LuaDLL.lua_objlen(L, 2);
            for (int i = 0; i < _l2_; i++)
            {
                ECPerform _v02_ = null;
                // The key i+1 is pushed, and lua_gettable(L, 2) replaces it with t[i+1]. Slot 2 is
                // an absolute index, so values pushed on top do not shift it.
                LuaDLL.lua_pushinteger(L, i+1);
                LuaDLL.lua_gettable(L, 2);
                // nil becomes a null entry instead of being skipped, which keeps list index i
                // matched to Lua key i+1. Any other value must resolve to an ECPerform, or the
                // explicit cast throws InvalidCastException.
                if (!LuaDLL.lua_isnoneornil(L, -1)) _v02_ = (ECPerform)Funcs.GetObj(L, -1); else _v02_ = null;
                // Popping the fetched value restores the stack to its state before the iteration,
                // so -1 refers to the same kind of slot every round.
                LuaDLL.lua_pop(L, 1);
                obj.PerformList.Add(_v02_);
            }
            
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static public int get_PerformCount(System.IntPtr L)
        {
            ECSkill obj = Funcs.GetObj(L, 1) as ECSkill;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call");LuaDLL.lua_error(L); return 1; }
            LuaDLL.lua_pushinteger(L, obj.PerformCount);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static public int set_PerformCount(System.IntPtr L)
        {
            ECSkill obj = Funcs.GetObj(L, 1) as ECSkill;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call");LuaDLL.lua_error(L); return 1; }
            obj.PerformCount = (int)LuaDLL.lua_tointeger(L, 2);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static public int get_SkillMoveJumpInfoList(System.IntPtr L)
        {
            ECSkill obj = Funcs.GetObj(L, 1) as ECSkill;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call");LuaDLL.lua_error(L); return 1; }
            int _i3_ = 0;
            LuaDLL.lua_newtable(L);
            // Builds the table with the same steps as get_PerformList, but wraps entries under the
            // type name "ECSkillMoveJumpInfo".
            foreach (ECSkillMoveJumpInfo _e3_ in obj.SkillMoveJumpInfoList)
            {
                if (_e3_ == null)
                    LuaStatic.addGameObject2Lua(L, null, string.Empty);
                else
                    LuaStatic.addGameObject2Lua(L, _e3_, "ECSkillMoveJumpInfo");
                _i3_++;
                LuaDLL.lua_pushnumber(L, _i3_);
                LuaDLL.lua_insert(L, -2);
                LuaDLL.lua_settable(L, -3);
            }
            
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static public int set_SkillMoveJumpInfoList(System.IntPtr L)
        {
            ECSkill obj = Funcs.GetObj(L, 1) as ECSkill;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call");LuaDLL.lua_error(L); return 1; }
            // Uses the same replace-and-fill steps as set_PerformList. GetMoveJumpInfo later
            // searches the entries stored here by their PerformIdx.
            obj.SkillMoveJumpInfoList = new System.Collections.Generic.List<ECSkillMoveJumpInfo>();
            
            int _l2_ = LuaDLL.lua_objlen(L, 2);
            for (int i = 0; i < _l2_; i++)
            {
                ECSkillMoveJumpInfo _v02_ = null;
                LuaDLL.lua_pushinteger(L, i+1);
                LuaDLL.lua_gettable(L, 2);
                if (!LuaDLL.lua_isnoneornil(L, -1)) _v02_ = (ECSkillMoveJumpInfo)Funcs.GetObj(L, -1); else _v02_ = null;
                LuaDLL.lua_pop(L, 1);
                obj.SkillMoveJumpInfoList.Add(_v02_);
            }
            
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static public int get_TTL(System.IntPtr L)
        {
            ECSkill obj = Funcs.GetObj(L, 1) as ECSkill;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call");LuaDLL.lua_error(L); return 1; }
            // TTL is a float and is pushed as a Lua number.
            LuaDLL.lua_pushnumber(L, obj.TTL);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static public int set_TTL(System.IntPtr L)
        {
            ECSkill obj = Funcs.GetObj(L, 1) as ECSkill;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call");LuaDLL.lua_error(L); return 1; }
            // lua_tonumber returns 0 for values that are not numbers or numeric strings. The
            // double result is narrowed to float, so 0.1 is stored as the nearest float value.
            obj.TTL = (float)LuaDLL.lua_tonumber(L, 2);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static public int get_ForceParams(System.IntPtr L)
        {
            ECSkill obj = Funcs.GetObj(L, 1) as ECSkill;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call");LuaDLL.lua_error(L); return 1; }
            int _i3_ = 0;
            LuaDLL.lua_newtable(L);
            // Strings need no wrapping, so each element is pushed as a Lua string and keyed 1, 2,
            // 3 in list order.
            foreach (string _e3_ in obj.ForceParams)
            {
                LuaDLL.lua_pushstring(L, _e3_);
                _i3_++;
                LuaDLL.lua_pushnumber(L, _i3_);
                LuaDLL.lua_insert(L, -2);
                LuaDLL.lua_settable(L, -3);
            }
            
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static public int set_ForceParams(System.IntPtr L)
        {
            ECSkill obj = Funcs.GetObj(L, 1) as ECSkill;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call");LuaDLL.lua_error(L); return 1; }
            // The list is replaced the same way as the other list setters. Entries are read with
            // lua_tostring, so numbers become text: {5, "a"} is stored as ["5", "a"].
            obj.ForceParams = new System.Collections.Generic.List<string>();
            
            int _l2_ = LuaDLL.lua_objlen(L, 2);
            for (int i = 0; i < _l2_; i++)
            {
                string _v02_ = null;
                LuaDLL.lua_pushinteger(L, i+1);
                LuaDLL.lua_gettable(L, 2);
                {_v02_ = LuaDLL.lua_tostring(L, -1);}
                LuaDLL.lua_pop(L, 1);
                obj.ForceParams.Add(_v02_);
            }
            
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static public int get_Rank(System.IntPtr L)
        {
            ECSkill obj = Funcs.GetObj(L, 1) as ECSkill;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call");LuaDLL.lua_error(L); return 1; }
            // Rank is pushed as an integer. GetRank returns the same value through the objs
            // lookup.
            LuaDLL.lua_pushinteger(L, obj.Rank);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static public int set_Rank(System.IntPtr L)
        {
            ECSkill obj = Funcs.GetObj(L, 1) as ECSkill;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call");LuaDLL.lua_error(L); return 1; }
            obj.Rank = (int)LuaDLL.lua_tointeger(L, 2);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static public int get_CtrlRank(System.IntPtr L)
        {
            ECSkill obj = Funcs.GetObj(L, 1) as ECSkill;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call");LuaDLL.lua_error(L); return 1; }
            LuaDLL.lua_pushinteger(L, obj.CtrlRank);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static public int set_CtrlRank(System.IntPtr L)
        {
            ECSkill obj = Funcs.GetObj(L, 1) as ECSkill;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call");LuaDLL.lua_error(L); return 1; }
            obj.CtrlRank = (int)LuaDLL.lua_tointeger(L, 2);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static public int get_Class(System.IntPtr L)
        {
            ECSkill obj = Funcs.GetObj(L, 1) as ECSkill;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call");LuaDLL.lua_error(L); return 1; }
            // The enum is pushed as its underlying int, so Lua scripts compare it with plain
            // numbers.
            LuaDLL.lua_pushinteger(L, (int)obj.Class);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static public int set_Class(System.IntPtr L)
        {
            ECSkill obj = Funcs.GetObj(L, 1) as ECSkill;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call");LuaDLL.lua_error(L); return 1; }
            // The integer is cast straight to e_SkillClass. C# accepts any int in such a cast,
            // including values with no named member; the other enum setters below behave the same
            // way.
            obj.Class = (e_SkillClass)LuaDLL.lua_tointeger(L, 2);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static public int get_TimeType(System.IntPtr L)
        {
            ECSkill obj = Funcs.GetObj(L, 1) as ECSkill;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call");LuaDLL.lua_error(L); return 1; }
            LuaDLL.lua_pushinteger(L, (int)obj.TimeType);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static public int set_TimeType(System.IntPtr L)
        {
            ECSkill obj = Funcs.GetObj(L, 1) as ECSkill;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call");LuaDLL.lua_error(L); return 1; }
            obj.TimeType = (e_SkillTimeType)LuaDLL.lua_tointeger(L, 2);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static public int get_AttackType(System.IntPtr L)
        {
            ECSkill obj = Funcs.GetObj(L, 1) as ECSkill;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call");LuaDLL.lua_error(L); return 1; }
            LuaDLL.lua_pushinteger(L, (int)obj.AttackType);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static public int set_AttackType(System.IntPtr L)
        {
            ECSkill obj = Funcs.GetObj(L, 1) as ECSkill;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call");LuaDLL.lua_error(L); return 1; }
            obj.AttackType = (e_SkillTarget_Type)LuaDLL.lua_tointeger(L, 2);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static public int get_ChangeSelfPosType(System.IntPtr L)
        {
            ECSkill obj = Funcs.GetObj(L, 1) as ECSkill;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call");LuaDLL.lua_error(L); return 1; }
            LuaDLL.lua_pushinteger(L, (int)obj.ChangeSelfPosType);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static public int set_ChangeSelfPosType(System.IntPtr L)
        {
            ECSkill obj = Funcs.GetObj(L, 1) as ECSkill;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call");LuaDLL.lua_error(L); return 1; }
            obj.ChangeSelfPosType = (e_ChangeSelfPos_Type)LuaDLL.lua_tointeger(L, 2);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static public int get_Type(System.IntPtr L)
        {
            ECSkill obj = Funcs.GetObj(L, 1) as ECSkill;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call");LuaDLL.lua_error(L); return 1; }
            // Type is the same value that GetSkillType pushes further down.
            LuaDLL.lua_pushinteger(L, (int)obj.Type);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static public int set_Type(System.IntPtr L)
        {
            ECSkill obj = Funcs.GetObj(L, 1) as ECSkill;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call");LuaDLL.lua_error(L); return 1; }
            obj.Type = (e_Skill_Type)LuaDLL.lua_tointeger(L, 2);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static public int get_CastInCtrl(System.IntPtr L)
        {
            ECSkill obj = Funcs.GetObj(L, 1) as ECSkill;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call");LuaDLL.lua_error(L); return 1; }
            LuaDLL.lua_pushboolean(L, obj.CastInCtrl);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static public int set_CastInCtrl(System.IntPtr L)
        {
            ECSkill obj = Funcs.GetObj(L, 1) as ECSkill;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call");LuaDLL.lua_error(L); return 1; }
            // lua_toboolean follows Lua truth rules: only nil and false read as false. Passing 0
            // or an empty string therefore sets CastInCtrl to true.
            obj.CastInCtrl = (bool)LuaDLL.lua_toboolean(L, 2);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static public int get_CanPushMove(System.IntPtr L)
        {
            ECSkill obj = Funcs.GetObj(L, 1) as ECSkill;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call");LuaDLL.lua_error(L); return 1; }
            LuaDLL.lua_pushboolean(L, obj.CanPushMove);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static public int set_CanPushMove(System.IntPtr L)
        {
            ECSkill obj = Funcs.GetObj(L, 1) as ECSkill;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call");LuaDLL.lua_error(L); return 1; }
            // Uses the same truth rules as set_CastInCtrl. A missing argument 2 is not a valid
            // index, and lua_toboolean reports false for it.
            obj.CanPushMove = (bool)LuaDLL.lua_toboolean(L, 2);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static public int get_ChangeSelfPos(System.IntPtr L)
        {
            ECSkill obj = Funcs.GetObj(L, 1) as ECSkill;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call");LuaDLL.lua_error(L); return 1; }
            LuaDLL.lua_pushboolean(L, obj.ChangeSelfPos);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static public int set_ChangeSelfPos(System.IntPtr L)
        {
            ECSkill obj = Funcs.GetObj(L, 1) as ECSkill;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call");LuaDLL.lua_error(L); return 1; }
            obj.ChangeSelfPos = (bool)LuaDLL.lua_toboolean(L, 2);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static public int get_ChangeSelfPosPerformIdx(System.IntPtr L)
        {
            ECSkill obj = Funcs.GetObj(L, 1) as ECSkill;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call");LuaDLL.lua_error(L); return 1; }
            // The index is passed through as an integer. Nothing here checks it against
            // PerformList.
            LuaDLL.lua_pushinteger(L, obj.ChangeSelfPosPerformIdx);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static public int set_ChangeSelfPosPerformIdx(System.IntPtr L)
        {
            ECSkill obj = Funcs.GetObj(L, 1) as ECSkill;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call");LuaDLL.lua_error(L); return 1; }
            obj.ChangeSelfPosPerformIdx = (int)LuaDLL.lua_tointeger(L, 2);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static public int get_DistToDestRatio(System.IntPtr L)
        {
            ECSkill obj = Funcs.GetObj(L, 1) as ECSkill;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call");LuaDLL.lua_error(L); return 1; }
            // DistToDestRatio is a float and is pushed as a Lua number, like the other float
            // members.
            LuaDLL.lua_pushnumber(L, obj.DistToDestRatio);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static public int set_DistToDestRatio(System.IntPtr L)
        {
            ECSkill obj = Funcs.GetObj(L, 1) as ECSkill;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call");LuaDLL.lua_error(L); return 1; }
            obj.DistToDestRatio = (float)LuaDLL.lua_tonumber(L, 2);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static public int get_MinDisplace(System.IntPtr L)
        {
            ECSkill obj = Funcs.GetObj(L, 1) as ECSkill;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call");LuaDLL.lua_error(L); return 1; }
            LuaDLL.lua_pushnumber(L, obj.MinDisplace);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static public int set_MinDisplace(System.IntPtr L)
        {
            ECSkill obj = Funcs.GetObj(L, 1) as ECSkill;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call");LuaDLL.lua_error(L); return 1; }
            obj.MinDisplace = (float)LuaDLL.lua_tonumber(L, 2);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static public int get_MaxDisplace(System.IntPtr L)
        {
            ECSkill obj = Funcs.GetObj(L, 1) as ECSkill;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call");LuaDLL.lua_error(L); return 1; }
            LuaDLL.lua_pushnumber(L, obj.MaxDisplace);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static public int set_MaxDisplace(System.IntPtr L)
        {
            ECSkill obj = Funcs.GetObj(L, 1) as ECSkill;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call");LuaDLL.lua_error(L); return 1; }
            obj.MaxDisplace = (float)LuaDLL.lua_tonumber(L, 2);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static public int get_MountConditionMask(System.IntPtr L)
        {
            ECSkill obj = Funcs.GetObj(L, 1) as ECSkill;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call");LuaDLL.lua_error(L); return 1; }
            // The mask crosses to Lua as one integer; no individual bits are read or changed here.
            LuaDLL.lua_pushinteger(L, obj.MountConditionMask);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static public int set_MountConditionMask(System.IntPtr L)
        {
            ECSkill obj = Funcs.GetObj(L, 1) as ECSkill;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call");LuaDLL.lua_error(L); return 1; }
            obj.MountConditionMask = (int)LuaDLL.lua_tointeger(L, 2);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static public int get_CooldownID(System.IntPtr L)
        {
            ECSkill obj = Funcs.GetObj(L, 1) as ECSkill;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call");LuaDLL.lua_error(L); return 1; }
            LuaDLL.lua_pushinteger(L, obj.CooldownID);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static public int set_CooldownID(System.IntPtr L)
        {
            ECSkill obj = Funcs.GetObj(L, 1) as ECSkill;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call");LuaDLL.lua_error(L); return 1; }
            obj.CooldownID = (int)LuaDLL.lua_tointeger(L, 2);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static public int get_CooldownTime(System.IntPtr L)
        {
            ECSkill obj = Funcs.GetObj(L, 1) as ECSkill;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call");LuaDLL.lua_error(L); return 1; }
            LuaDLL.lua_pushnumber(L, obj.CooldownTime);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static public int set_CooldownTime(System.IntPtr L)
        {
            ECSkill obj = Funcs.GetObj(L, 1) as ECSkill;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call");LuaDLL.lua_error(L); return 1; }
            obj.CooldownTime = (float)LuaDLL.lua_tonumber(L, 2);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static public int get_MinDistance(System.IntPtr L)
        {
            ECSkill obj = Funcs.GetObj(L, 1) as ECSkill;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call");LuaDLL.lua_error(L); return 1; }
            // MinDistance and MaxDistance are also returned together, as two results, by
            // GetDistanceRange.
            LuaDLL.lua_pushnumber(L, obj.MinDistance);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static public int set_MinDistance(System.IntPtr L)
        {
            ECSkill obj = Funcs.GetObj(L, 1) as ECSkill;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call");LuaDLL.lua_error(L); return 1; }
            obj.MinDistance = (float)LuaDLL.lua_tonumber(L, 2);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static public int get_MaxDistance(System.IntPtr L)
        {
            ECSkill obj = Funcs.GetObj(L, 1) as ECSkill;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call");LuaDLL.lua_error(L); return 1; }
            LuaDLL.lua_pushnumber(L, obj.MaxDistance);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static public int set_MaxDistance(System.IntPtr L)
        {
            ECSkill obj = Funcs.GetObj(L, 1) as ECSkill;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call");LuaDLL.lua_error(L); return 1; }
            // Each distance setter stores only its own value; nothing here relates MaxDistance to
            // MinDistance.
            obj.MaxDistance = (float)LuaDLL.lua_tonumber(L, 2);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static public int get_Passable(System.IntPtr L)
        {
            ECSkill obj = Funcs.GetObj(L, 1) as ECSkill;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call");LuaDLL.lua_error(L); return 1; }
            LuaDLL.lua_pushboolean(L, obj.Passable);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static public int set_Passable(System.IntPtr L)
        {
            ECSkill obj = Funcs.GetObj(L, 1) as ECSkill;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call");LuaDLL.lua_error(L); return 1; }
            obj.Passable = (bool)LuaDLL.lua_toboolean(L, 2);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static public int get_ServerMove(System.IntPtr L)
        {
            ECSkill obj = Funcs.GetObj(L, 1) as ECSkill;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call");LuaDLL.lua_error(L); return 1; }
            LuaDLL.lua_pushboolean(L, obj.ServerMove);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static public int set_ServerMove(System.IntPtr L)
        {
            ECSkill obj = Funcs.GetObj(L, 1) as ECSkill;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call");LuaDLL.lua_error(L); return 1; }
            // Uses the same Lua truth rules as the other bool setters.
            obj.ServerMove = (bool)LuaDLL.lua_toboolean(L, 2);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static public int get_MultiMove(System.IntPtr L)
        {
            ECSkill obj = Funcs.GetObj(L, 1) as ECSkill;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call");LuaDLL.lua_error(L); return 1; }
            LuaDLL.lua_pushboolean(L, obj.MultiMove);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static public int set_MultiMove(System.IntPtr L)
        {
            ECSkill obj = Funcs.GetObj(L, 1) as ECSkill;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call");LuaDLL.lua_error(L); return 1; }
            obj.MultiMove = (bool)LuaDLL.lua_toboolean(L, 2);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static public int InDamageClass(System.IntPtr L)
        {
            ECSkill obj = Funcs.GetObj(L, 1) as ECSkill;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call");LuaDLL.lua_error(L); return 1; }
            // The result is computed by ECSkill.InDamageClass; this wrapper only turns it into a
            // Lua boolean.
            System.Boolean _r3_ = obj.InDamageClass();
            LuaDLL.lua_pushboolean(L, _r3_);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static public int InBlessClass(System.IntPtr L)
        {
            ECSkill obj = Funcs.GetObj(L, 1) as ECSkill;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call");LuaDLL.lua_error(L); return 1; }
            System.Boolean _r3_ = obj.InBlessClass();
            LuaDLL.lua_pushboolean(L, _r3_);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static public int __towatch(IntPtr L)
        {
            ECSkill obj = Funcs.GetObj(L, 1) as ECSkill;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call");LuaDLL.lua_error(L); return 1; }
            // Each call gets a fresh dictionary, so no entries from an earlier dump carry over.
            Dictionary<object, bool> _d = new Dictionary<object, bool>();
            // This new table is on the stack when LuaDump.DumpValue runs with the skill and the
            // type name, and the method reports one result.
            LuaDLL.lua_newtable(L);
            LuaDump.DumpValue(L, obj, "ECSkill", 0, _d);
            return 1;
        }

        /// <summary>
        /// Builds the method table on the stack. Each pair of calls pushes a callback, and
        /// lua_setfield(L, -2, name) stores it under that name and pops it, so the table stays at
        /// -1 throughout.
        /// </summary>
        static public void Register(IntPtr L) {
            LuaDLL.lua_newtable(L);
            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(LuaECSkill.get_StartByClient));
			LuaDLL.lua_setfield(L, -2, "get_StartByClient");
            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(LuaECSkill.get_UpdateByClient));
			LuaDLL.lua_setfield(L, -2, "get_UpdateByClient");
            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(LuaECSkill.get_StopByClient));
			LuaDLL.lua_setfield(L, -2, "get_StopByClient");
            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(LuaECSkill.get_ID));
			LuaDLL.lua_setfield(L, -2, "get_ID");
            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(LuaECSkill.set_ID));
			LuaDLL.lua_setfield(L, -2, "set_ID");
            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(LuaECSkill.get_Name));
			LuaDLL.lua_setfield(L, -2, "get_Name");
            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(LuaECSkill.set_Name));
			LuaDLL.lua_setfield(L, -2, "set_Name");
            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(LuaECSkill.get_PerformList));
			LuaDLL.lua_setfield(L, -2, "get_PerformList");
            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(LuaECSkill.set_PerformList));
			LuaDLL.lua_setfield(L, -2, "set_PerformList");
            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(LuaECSkill.get_PerformCount));
			LuaDLL.lua_setfield(L, -2, "get_PerformCount");
            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(LuaECSkill.set_PerformCount));
			LuaDLL.lua_setfield(L, -2, "set_PerformCount");
            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(LuaECSkill.get_SkillMoveJumpInfoList));
			LuaDLL.lua_setfield(L, -2, "get_SkillMoveJumpInfoList");
            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(LuaECSkill.set_SkillMoveJumpInfoList));
			LuaDLL.lua_setfield(L, -2, "set_SkillMoveJumpInfoList");
            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(LuaECSkill.get_TTL));
			LuaDLL.lua_setfield(L, -2, "get_TTL");
            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(LuaECSkill.set_TTL));
			LuaDLL.lua_setfield(L, -2, "set_TTL");
            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(LuaECSkill.get_ForceParams));
			LuaDLL.lua_setfield(L, -2, "get_ForceParams");
            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(LuaECSkill.set_ForceParams));
			LuaDLL.lua_setfield(L, -2, "set_ForceParams");
            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(LuaECSkill.get_Rank));
			LuaDLL.lua_setfield(L, -2, "get_Rank");
            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(LuaECSkill.set_Rank));
			LuaDLL.lua_setfield(L, -2, "set_Rank");
            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(LuaECSkill.get_CtrlRank));
			LuaDLL.lua_setfield(L, -2, "get_CtrlRank");
            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(LuaECSkill.set_CtrlRank));
			LuaDLL.lua_setfield(L, -2, "set_CtrlRank");
            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(LuaECSkill.get_Class));
			LuaDLL.lua_setfield(L, -2, "get_Class");
            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(LuaECSkill.set_Class));
			LuaDLL.lua_setfield(L, -2, "set_Class");
            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(LuaECSkill.get_TimeType));
			LuaDLL.lua_setfield(L, -2, "get_TimeType");
            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(LuaECSkill.set_TimeType));
			LuaDLL.lua_setfield(L, -2, "set_TimeType");
            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(LuaECSkill.get_AttackType));
			LuaDLL.lua_setfield(L, -2, "get_AttackType");
            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(LuaECSkill.set_AttackType));
			LuaDLL.lua_setfield(L, -2, "set_AttackType");
            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(LuaECSkill.get_ChangeSelfPosType));
			LuaDLL.lua_setfield(L, -2, "get_ChangeSelfPosType");
            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(LuaECSkill.set_ChangeSelfPosType));
			LuaDLL.lua_setfield(L, -2, "set_ChangeSelfPosType");
            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(LuaECSkill.get_Type));
			LuaDLL.lua_setfield(L, -2, "get_Type");
            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(LuaECSkill.set_Type));
			LuaDLL.lua_setfield(L, -2, "set_Type");
            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(LuaECSkill.get_CastInCtrl));
			LuaDLL.lua_setfield(L, -2, "get_CastInCtrl");
            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(LuaECSkill.set_CastInCtrl));
			LuaDLL.lua_setfield(L, -2, "set_CastInCtrl");
            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(LuaECSkill.get_CanPushMove));
			LuaDLL.lua_setfield(L, -2, "get_CanPushMove");
            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(LuaECSkill.set_CanPushMove));
			LuaDLL.lua_setfield(L, -2, "set_CanPushMove");
            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(LuaECSkill.get_ChangeSelfPos));
			LuaDLL.lua_setfield(L, -2, "get_ChangeSelfPos");
            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(LuaECSkill.set_ChangeSelfPos));
			LuaDLL.lua_setfield(L, -2, "set_ChangeSelfPos");
            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(LuaECSkill.get_ChangeSelfPosPerformIdx));
			LuaDLL.lua_setfield(L, -2, "get_ChangeSelfPosPerformIdx");
            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(LuaECSkill.set_ChangeSelfPosPerformIdx));
			LuaDLL.lua_setfield(L, -2, "set_ChangeSelfPosPerformIdx");
            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(LuaECSkill.get_DistToDestRatio));
			LuaDLL.lua_setfield(L, -2, "get_DistToDestRatio");
            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(LuaECSkill.set_DistToDestRatio));
			LuaDLL.lua_setfield(L, -2, "set_DistToDestRatio");
            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(LuaECSkill.get_MinDisplace));
			LuaDLL.lua_setfield(L, -2, "get_MinDisplace");
            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(LuaECSkill.set_MinDisplace));
			LuaDLL.lua_setfield(L, -2, "set_MinDisplace");
            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(LuaECSkill.get_MaxDisplace));
			LuaDLL.lua_setfield(L, -2, "get_MaxDisplace");
            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(LuaECSkill.set_MaxDisplace));
			LuaDLL.lua_setfield(L, -2, "set_MaxDisplace");
            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(LuaECSkill.get_MountConditionMask));
			LuaDLL.lua_setfield(L, -2, "get_MountConditionMask");
            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(LuaECSkill.set_MountConditionMask));
			LuaDLL.lua_setfield(L, -2, "set_MountConditionMask");
            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(LuaECSkill.get_CooldownID));
			LuaDLL.lua_setfield(L, -2, "get_CooldownID");
            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(LuaECSkill.set_CooldownID));
			LuaDLL.lua_setfield(L, -2, "set_CooldownID");
            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(LuaECSkill.get_CooldownTime));
			LuaDLL.lua_setfield(L, -2, "get_CooldownTime");
            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(LuaECSkill.set_CooldownTime));
			LuaDLL.lua_setfield(L, -2, "set_CooldownTime");
            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(LuaECSkill.get_MinDistance));
			LuaDLL.lua_setfield(L, -2, "get_MinDistance");
            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(LuaECSkill.set_MinDistance));
			LuaDLL.lua_setfield(L, -2, "set_MinDistance");
            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(LuaECSkill.get_MaxDistance));
			LuaDLL.lua_setfield(L, -2, "get_MaxDistance");
            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(LuaECSkill.set_MaxDistance));
			LuaDLL.lua_setfield(L, -2, "set_MaxDistance");
            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(LuaECSkill.get_Passable));
			LuaDLL.lua_setfield(L, -2, "get_Passable");
            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(LuaECSkill.set_Passable));
			LuaDLL.lua_setfield(L, -2, "set_Passable");
            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(LuaECSkill.get_ServerMove));
			LuaDLL.lua_setfield(L, -2, "get_ServerMove");
            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(LuaECSkill.set_ServerMove));
			LuaDLL.lua_setfield(L, -2, "set_ServerMove");
            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(LuaECSkill.get_MultiMove));
			LuaDLL.lua_setfield(L, -2, "get_MultiMove");
            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(LuaECSkill.set_MultiMove));
			LuaDLL.lua_setfield(L, -2, "set_MultiMove");
            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(LuaECSkill.InDamageClass));
			LuaDLL.lua_setfield(L, -2, "InDamageClass");
            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(LuaECSkill.InBlessClass));
			LuaDLL.lua_setfield(L, -2, "InBlessClass");

			// Besides the accessors, the table gets unbind, mapped to
			// LuaStatic.removeGameObjectFrameCache, and the helpers defined below, which find the
			// skill through objs.
			LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(LuaStatic.removeGameObjectFrameCache));
			LuaDLL.lua_setfield(L, -2, "unbind");
			LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(LuaECSkill.GetSkillType));
			LuaDLL.lua_setfield(L, -2, "GetSkillType");
			LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(LuaECSkill.GetID));
			LuaDLL.lua_setfield(L, -2, "GetID");
			LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(LuaECSkill.GetName));
			LuaDLL.lua_setfield(L, -2, "GetName");
			LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(LuaECSkill.GetRank));
			LuaDLL.lua_setfield(L, -2, "GetRank");
			LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(LuaECSkill.ContainsPerform));
			LuaDLL.lua_setfield(L, -2, "ContainsPerform");
			LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(LuaECSkill.GetPerform));
			LuaDLL.lua_setfield(L, -2, "GetPerform");
			LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(LuaECSkill.GetLifeTime));
			LuaDLL.lua_setfield(L, -2, "GetLifeTime");
			LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(LuaECSkill.GetNextPerform));
			LuaDLL.lua_setfield(L, -2, "GetNextPerform");
			LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(LuaECSkill.GetDistanceRange));
			LuaDLL.lua_setfield(L, -2, "GetDistanceRange");
			LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(LuaECSkill.GetForceParams));
			LuaDLL.lua_setfield(L, -2, "GetForceParams");
			LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(LuaECSkill.GetMoveJumpInfo));
			LuaDLL.lua_setfield(L, -2, "GetMoveJumpInfo");
			LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(LuaECSkill.GetGfxAddonDelayTime));
			LuaDLL.lua_setfield(L, -2, "GetGfxAddonDelayTime");

			// The copy pushed here is popped by lua_setglobal, so the global mtECSkill and the
			// table still on the stack are the same table.
			LuaDLL.lua_pushvalue(L, -1);
			LuaDLL.lua_setglobal(L, "mtECSkill");
            // A second table acts as a proxy. lua_pushvalue(-2) copies the method table to the
            // top, and setfield stores it as the proxy's __index, so lookups on a value with
            // mtpECSkill as its metatable fall through to the methods.
            LuaDLL.lua_newtable(L);
			LuaDLL.lua_pushvalue(L, -2);
			LuaDLL.lua_setfield(L, -2, "__index");
			// setglobal pops the proxy and the final pop removes the method table, so Register
			// leaves the stack as it found it.
			LuaDLL.lua_setglobal(L, "mtpECSkill");
			LuaDLL.lua_pop(L, 1);
        }

        /// <summary>
        /// Depends on Register having already set the global mtECSkill, because its first step
        /// reads that global back onto the stack.
        /// </summary>
        static public void SetMtLink(System.IntPtr L)
        {
			LuaDLL.lua_getglobal(L, "mtECSkill");
			// The stack is now mtECSkill and a new table. That table receives the name, __gc and
			// __towatch fields before anything else is pushed.
			LuaDLL.lua_newtable(L);
			LuaDLL.lua_pushstring(L, "ECSkill");
			LuaDLL.lua_setfield(L, -2, "name");
			LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(LuaStatic.GameObjectGC));
			LuaDLL.lua_setfield(L, -2, "__gc");
			LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(LuaECSkill.__towatch));
			LuaDLL.lua_setfield(L, -2, "__towatch");
			// The stack now holds mtECSkill, the named table and a third empty table, with
			// createcstable pushed on top.
			LuaDLL.lua_newtable(L);
			LuaDLL.lua_getglobal(L, "createcstable");
			// Each lua_pushvalue(-4) reaches one slot deeper than the previous push, so the three
			// pushes copy mtECSkill, the named table and the empty table, in that order, as
			// createcstable's arguments.
			LuaDLL.lua_pushvalue(L, -4);
			LuaDLL.lua_pushvalue(L, -4);
			LuaDLL.lua_pushvalue(L, -4);
			// Calls with three arguments and no results. On success, the function and its
			// arguments are removed and the three tables remain.
			LuaDLL.lua_pcall(L, 3, 0, 0);
			// lua_setmetatable pops the third table and makes it the metatable of the named table
			// below it.
			LuaDLL.lua_setmetatable(L, -2);
			// The named table, holding name, __gc and __towatch, becomes the global ECSkill, and
			// the pop then removes mtECSkill.
			LuaDLL.lua_setglobal(L, "ECSkill");
			LuaDLL.lua_pop(L, 1);
        }
        
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static public int GetSkillType(System.IntPtr L)
        {
            System.IntPtr ud = LuaDLL.lua_touserdata(L, 1);
	        // The indexer requires the address to be registered in objs; a missing key throws
	        // KeyNotFoundException instead of raising a Lua error.
	        ECSkill skill = (ECSkill)objs[ud.ToInt64()];
            
            // The skill type is pushed as its underlying int value.
            LuaDLL.lua_pushinteger(L, (int)skill.Type);
            return 1;
        }

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static public int GetID(System.IntPtr L)
        {
            System.IntPtr ud = LuaDLL.lua_touserdata(L, 1);
            ECSkill skill = (ECSkill)objs[ud.ToInt64()];

            LuaDLL.lua_pushinteger(L, skill.ID);
            return 1;
        }

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static public int GetName(System.IntPtr L)
        {
            System.IntPtr ud = LuaDLL.lua_touserdata(L, 1);
            ECSkill skill = (ECSkill)objs[ud.ToInt64()];

            LuaDLL.lua_pushstring(L, skill.Name);
            return 1;
        }

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static public int GetRank(System.IntPtr L)
        {
            System.IntPtr ud = LuaDLL.lua_touserdata(L, 1);
            ECSkill skill = (ECSkill)objs[ud.ToInt64()];

            LuaDLL.lua_pushinteger(L, skill.Rank);
            return 1;
        }

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static public int GetPerformCount(System.IntPtr L)
        {
            System.IntPtr ud = LuaDLL.lua_touserdata(L, 1);
	        ECSkill skill = (ECSkill)objs[ud.ToInt64()];
            // The count comes from PerformList.Count directly, not from the PerformCount property,
            // and is pushed as a Lua number.
            int count = skill.PerformList.Count;
	        LuaDLL.lua_pushnumber(L, count);
	        return 1;
        }

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static public int GetLifeTime(System.IntPtr L)
        {
            System.IntPtr ud = LuaDLL.lua_touserdata(L, 1);
            ECSkill skill = (ECSkill)objs[ud.ToInt64()];
            // The lifetime is computed by ECSkill.GetLifeTime; only the float result crosses to
            // Lua.
            float lifetime = skill.GetLifeTime();
            LuaDLL.lua_pushnumber(L, lifetime);
            return 1;
        }

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static public int GetPerform(System.IntPtr L)
        {
            System.IntPtr ud = LuaDLL.lua_touserdata(L, 1);
	        ECSkill skill = null;
            object skillobj = null;
	        // TryGetValue turns a missing object into a Lua error with a traceback instead of a
	        // .NET exception. Every helper below opens with the same check.
	        if (objs.TryGetValue(ud.ToInt64(), out skillobj))
	        {
		        skill = (ECSkill)skillobj;
	        }
            else
            {
                LuaStatic.traceback(L, "Lua traceback:");
                LuaDLL.lua_error(L);
                return 1;
            }

	        // index stays 0 when argument 2 is nil. An absent argument is not nil to lua_isnil,
	        // but lua_tointeger returns 0 for it, so skill:GetPerform() also asks for index 0.
	        int index = 0;
	        if (!LuaDLL.lua_isnil(L, 2))
	        {
		        index = LuaDLL.lua_tointeger(L, 2);
	        }
	        // How an out-of-range index is handled is left to ECSkill.GetPerform. The returned
	        // perform is wrapped under the type name "ECPerform".
	        ECPerform perform = skill.GetPerform(index);
	        LuaStatic.addGameObject2Lua(L,perform,"ECPerform");
	        return 1;
        }

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static public int ContainsPerform(System.IntPtr L)
        {
            System.IntPtr ud = LuaDLL.lua_touserdata(L, 1);
	        ECSkill skill = null;
            object skillobj = null;
	        if (objs.TryGetValue(ud.ToInt64(), out skillobj))
	        {
		        skill = (ECSkill)skillobj;
	        }
            else
            {
                LuaStatic.traceback(L, "Lua traceback:");
                LuaDLL.lua_error(L);
                return 1;
            }

	        // id defaults to 0, so a call without argument 2 looks for a perform whose ID is 0.
	        int id = 0;
	        if (!LuaDLL.lua_isnil(L, 2))
	        {
		        id = LuaDLL.lua_tointeger(L, 2);
	        }
	        int count = skill.PerformList.Count;
	        // Scans in list order and returns true at the first match, so duplicate IDs do not
	        // change the answer.
	        for (int i = 0; i < count; ++i)
	        {
		        if (skill.PerformList[i].ID == id)
		        {
			        LuaDLL.lua_pushboolean(L, true);
			        return 1;
		        }
	        }
	        LuaDLL.lua_pushboolean(L, false);
	        return 1;
        }

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static public int GetNextPerform(System.IntPtr L)
        {
            System.IntPtr ud = LuaDLL.lua_touserdata(L, 1);
	        ECSkill skill = null;
            object skillobj = null;
	        if (objs.TryGetValue(ud.ToInt64(), out skillobj))
	        {
		        skill = (ECSkill)skillobj;
	        }
            else
            {
                LuaStatic.traceback(L, "Lua traceback:");
                LuaDLL.lua_error(L);
                return 1;
            }
	        int id = 0;
	        if (!LuaDLL.lua_isnil(L, 2))
	        {
		        id = LuaDLL.lua_tointeger(L, 2);
	        }
            // -2 marks "no match": the call below then asks GetPerform for -1, while a match at
            // position i asks for i+1.
            int index = -2;

	        // There is no break, so with duplicate IDs the last matching position wins. For IDs
	        // [10, 20, 30] and id 20, index becomes 1 and GetPerform(2) returns the perform whose
	        // ID is 30.
	        for (int i = 0; i < skill.PerformList.Count; ++i)
	        {
		        if (skill.PerformList[i].ID == id)
		        {
			        index = i;
		        }
	        }

	        ECPerform perform = skill.GetPerform(index + 1);
	        LuaStatic.addGameObject2Lua(L,perform,"ECPerform");
	        return 1;
        }

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static public int GetDistanceRange(System.IntPtr L)
        {
            System.IntPtr ud = LuaDLL.lua_touserdata(L, 1);
	        ECSkill skill = null;
            object skillobj = null;
	        if (objs.TryGetValue(ud.ToInt64(), out skillobj))
	        {
		        skill = (ECSkill)skillobj;
	        }
            else
            {
                LuaStatic.traceback(L, "Lua traceback:");
                LuaDLL.lua_error(L);
                return 1;
            }
	        // Returns two results in a fixed order, minimum then maximum, so Lua can write local
	        // lo, hi = skill:GetDistanceRange().
	        LuaDLL.lua_pushnumber(L, skill.MinDistance);
	        LuaDLL.lua_pushnumber(L, skill.MaxDistance);
	        return 2;
        }

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static public int GetForceParams(System.IntPtr L)
        {
            System.IntPtr ud = LuaDLL.lua_touserdata(L, 1);
	        ECSkill skill = null;
            object skillobj = null;
	        if (objs.TryGetValue(ud.ToInt64(), out skillobj))
	        {
		        skill = (ECSkill)skillobj;
	        }
            else
            {
                LuaStatic.traceback(L, "Lua traceback:");
                LuaDLL.lua_error(L);
                return 1;
            }

            // Each string becomes its own return value instead of a table entry. With ["a", "b"]
            // Lua receives two values, and an empty list returns no values at all.
            int count = skill.ForceParams.Count;
	        for (int i = 0; i < count; ++i)
	        {
                LuaDLL.lua_pushstring(L, skill.ForceParams[i]);
	        }

	        return count;
        }

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static public int GetMoveJumpInfo(System.IntPtr L)
        {
            System.IntPtr ud = LuaDLL.lua_touserdata(L, 1);
	        ECSkill skill = null;
            object skillobj = null;
	        if (objs.TryGetValue(ud.ToInt64(), out skillobj))
	        {
		        skill = (ECSkill)skillobj;
	        }
            else
            {
                LuaStatic.traceback(L, "Lua traceback:");
                LuaDLL.lua_error(L);
                return 1;
            }
	        // index is compared with each entry's PerformIdx, not with positions in
	        // SkillMoveJumpInfoList. Like the other helpers, it defaults to 0.
	        int index = 0;
	        if (!LuaDLL.lua_isnil(L, 2))
	        {
		        index = LuaDLL.lua_tointeger(L, 2);
	        }
            ECSkillMoveJumpInfo jumpInfo = null;
            int count = skill.SkillMoveJumpInfoList.Count;
	        // break keeps the first entry with a matching PerformIdx, unlike GetNextPerform, which
	        // keeps the last match.
	        for (int i = 0; i < count; ++i)
	        {
                if (skill.SkillMoveJumpInfoList[i].PerformIdx == index)
		        {
                    jumpInfo = skill.SkillMoveJumpInfoList[i];
			        break;
		        }
	        }
        
            // A match yields five values in this order: Type as int, BeginTime, EndTime,
            // UpTimeRatio and UpDisplace. Lua callers must unpack them by position.
            if (jumpInfo != null)
	        {
		        LuaDLL.lua_pushinteger(L, (int)jumpInfo.Type);
		        LuaDLL.lua_pushnumber(L, jumpInfo.BeginTime);
		        LuaDLL.lua_pushnumber(L, jumpInfo.EndTime);
		        LuaDLL.lua_pushnumber(L, jumpInfo.UpTimeRatio);
		        LuaDLL.lua_pushnumber(L, jumpInfo.UpDisplace);
		        return 5;
	        }
	        // No match yields a single nil. Lua pads any extra unpacked variables with nil as
	        // well.
	        LuaDLL.lua_pushnil(L);
	        return 1;
        }

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static public int GetGfxAddonDelayTime(System.IntPtr L)
        {
            System.IntPtr ud = LuaDLL.lua_touserdata(L, 1);
	        ECSkill skill = null;
            object skillobj = null;
	        if (objs.TryGetValue(ud.ToInt64(), out skillobj))
	        {
		        skill = (ECSkill)skillobj;
	        }
            else
            {
                LuaStatic.traceback(L, "Lua traceback:");
                LuaDLL.lua_error(L);
                return 1;
            }

	        int index = 0;
	        if (!LuaDLL.lua_isnil(L, 2))
	        {
		        index = LuaDLL.lua_tointeger(L, 2);
	        }
	        ECPerform perform = skill.GetPerform(index);
	        // A perform with a non-empty AnmName has no delay, so 0 is returned at once. A null
	        // AnmName also takes this branch, because null != string.Empty is true in C#.
	        if (perform.AnmName != string.Empty)
	        {
		        LuaDLL.lua_pushnumber(L, 0);
		        return 1;
	        }
	        // Otherwise the delay is the sum of TTLs, walking back from the previous perform and
	        // stopping after the first earlier perform whose AnmName is set.
	        float sumTime = 0;
	        // Example: names ["a", "", "", ""], TTLs [1.0, 0.5, 0.25, 2.0] and index 3. The walk
	        // adds 0.25 at i=2, 0.5 at i=1, then 1.0 at i=0, where "a" stops it, so the result is
	        // 1.75.
	        for (int i = index - 1; i >= 0; --i)
	        {
		        perform = skill.GetPerform(i);
		        // A missing perform is logged and skipped without ending the walk, so it adds
		        // nothing to the sum.
		        if (perform == null)
		        {
                    UnityEngine.Debug.LogWarning("Can not find perform of index " + i + " in Skill " + skill.ID);
			        continue;
		        }
		        // TTL is added before the name check, so the stopping perform's own TTL is part of
		        // the sum.
		        sumTime += perform.TTL;
		        if (perform.AnmName != string.Empty)
		        {
			        break;
		        }
	        }
	        // If no earlier perform has a name, the sum covers every perform from index-1 down to
	        // 0. Index 0 with an empty name gives 0, because the loop never runs.
	        LuaDLL.lua_pushnumber(L, sumTime);
	        return 1;
        }

    }
}
