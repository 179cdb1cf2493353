/*
 * Lua-callable bridge functions that let scripts drive turn, jump and charge behaviors and timers
 * on a game object, plus global timers kept by EntryPoint.Instance. Object-bound functions share
 * one pattern: check the argument types on the Lua stack, resolve argument 1 from userdata to a
 * GameObject through LuaStatic.GetObj, fetch its ECObjectComponent, then read the remaining
 * arguments and forward them to the same-named component method. Bad input pushes a message or a
 * traceback and raises a Lua error. Timer functions store the callback function and optional self
 * value as registry references, so the C# side can call them later. Each returns the timer id for
 * later use with DelayTimer, ResetTimer, RemoveTimer and PrintTimer.
 */
using UnityEngine;
using System;
using LuaInterface;


public partial class GameLuaInterface
{
    #region 角色相關

    #region turn behavior

    /// <summary>
    /// Lua signature: (gameobject, dir vector3 table, angle number [, finish function]). The
    /// MonoPInvokeCallback attribute lets native Lua call this static method under AOT compilation.
    /// The return value is the count of results left on the Lua stack, so 0 means nothing is
    /// returned to the script.
    /// </summary>
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    public static int AddTurnBehavior(System.IntPtr L)
    {
        // All argument types are checked before anything is converted, so no conversion runs on a
        // wrong type. The message pushed just before lua_error becomes the error value seen by the
        // Lua caller.
        if (!LuaDLL.lua_isuserdata(L, 1))
        {
            LuaDLL.lua_pushstring(L, "AddTurnBehavior: param 1 must be gameobject");
            LuaDLL.lua_error(L);
            return 1;
        }

        if (!LuaDLL.lua_istable(L, 2))
        {
            LuaDLL.lua_pushstring(L, "AddTurnBehavior: param 2 must be vector3");
            LuaDLL.lua_error(L);
            return 1;
        }

        if (!LuaDLL.lua_isnumber(L, 3))
        {
            LuaDLL.lua_pushstring(L, "AddTurnBehavior: param 3 must be float");
            LuaDLL.lua_error(L);
            return 1;
        }

        // Any fourth argument counts as a callback, so a trailing nil here is rejected as a
        // non-function rather than treated as no callback.
        bool bHasCallBack = (LuaDLL.lua_gettop(L) > 3);
        if (bHasCallBack && !LuaDLL.lua_isfunction(L, 4))
        {
            LuaDLL.lua_pushstring(L, "AddMoveBehavior: param 4 must be function");
            LuaDLL.lua_error(L);
            return 1;
        }

        // lua_touserdata yields the raw pointer, and LuaStatic.GetObj maps it back to the managed
        // object it stands for. The cast to GameObject throws if the mapped object is of another
        // type.
        IntPtr ptr = LuaDLL.lua_touserdata(L, 1);
        GameObject go = null;
        object v;
        if (LuaStatic.GetObj(ptr, out v))
            go = (GameObject)v;
        else
        {
            LuaStatic.traceback(L, "Lua traceback:");
            LuaDLL.lua_error(L);
            return 1;
        }

        // Behaviors live on ECObjectComponent, so a GameObject without one is reported as a Lua
        // error carrying a traceback instead of a C# exception.
        ECObjectComponent oc = go.GetComponent<ECObjectComponent>();
        if (oc == null)
        {
            LuaStatic.traceback(L, "Lua traceback:");
            LuaDLL.lua_error(L);
            return 1;
        }

        Vector3 vDir = LuaStatic.ReadVector3FromLua(L, 2);
        float angle = LuaDLL.lua_tofloat(L, 3);
        OnBehaviorFinsh callBack = null;
        if (bHasCallBack)
        {
            // The Lua function at stack slot 4 is turned into the OnBehaviorFinsh delegate handed
            // to the component. With no fourth argument the behavior gets a null callback.
            callBack = SetBehaviorOnFinishCallback(L, 4);
        }

        oc.AddTurnBehavior(vDir, angle, callBack);

        return 0;
    }

    #endregion

    #region jump behavior
    /// <summary>
    /// Lua signature: (gameobject, vDest table, bDestYNeedFix bool, up_height, total_time,
    /// upward_time, idSkill [, callback]). Parameters 1 to 7 are required and checked in stack
    /// order, so the first bad one is the one reported.
    /// </summary>
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    public static int AddSpecJumpBehavior(System.IntPtr L)
    {
        if (!LuaDLL.lua_isuserdata(L, 1))
        {
            LuaDLL.lua_pushstring(L, "AddSpecJumpBehavior: param 1 must be gameobject");
            LuaDLL.lua_error(L);
            return 1;
        }

        if (!LuaDLL.lua_istable(L, 2))
        {
            LuaDLL.lua_pushstring(L, "AddSpecJumpBehavior: param 2 must be vector3(vDest)");
            LuaDLL.lua_error(L);
            return 1;
        }

        // lua_isboolean only accepts a real boolean, so nil or a number in slot 3 raises an error
        // here instead of reading as false.
        if (!LuaDLL.lua_isboolean(L, 3))
        {
            LuaDLL.lua_pushstring(L, "AddSpecJumpBehavior: param 3 must be bool(bDestYNeedFix)");
            LuaDLL.lua_error(L);
            return 1;
        }

        if (!LuaDLL.lua_isnumber(L, 4))
        {
            LuaDLL.lua_pushstring(L, "AddSpecJumpBehavior: param 4 must be float(up_height)");
            LuaDLL.lua_error(L);
            return 1;
        }

        if (!LuaDLL.lua_isnumber(L, 5))
        {
            LuaDLL.lua_pushstring(L, "AddSpecJumpBehavior: param 5 must be float(total_time)");
            LuaDLL.lua_error(L);
            return 1;
        }

        if (!LuaDLL.lua_isnumber(L, 6))
        {
            LuaDLL.lua_pushstring(L, "AddSpecJumpBehavior: param 6 must be float(upward_time)");
            LuaDLL.lua_error(L);
            return 1;
        }

        if (!LuaDLL.lua_isnumber(L, 7))
        {
            LuaDLL.lua_pushstring(L, "AddSpecJumpBehavior: param 7 must be int(idSkill)");
            LuaDLL.lua_error(L);
            return 1;
        }

        // A count of 8 or more means slot 8 exists. Anything beyond it is ignored.
        bool bHasCallBack = (LuaDLL.lua_gettop(L) >= 8);
        if (bHasCallBack && !LuaDLL.lua_isfunction(L, 8))
        {
            LuaDLL.lua_pushstring(L, "AddSpecJumpBehavior: param 8 must be function(callback)");
            LuaDLL.lua_error(L);
            return 1;
        }

        IntPtr ptr = LuaDLL.lua_touserdata(L, 1);
        GameObject go = null;
        object v;
        if (LuaStatic.GetObj(ptr, out v))
            go = (GameObject)v;
        else
        {
            LuaStatic.traceback(L, "Lua traceback:");
            LuaDLL.lua_error(L);
            return 1;
        }

        ECObjectComponent oc = go.GetComponent<ECObjectComponent>();
        if (oc == null)
        {
            LuaStatic.traceback(L, "Lua traceback:");
            LuaDLL.lua_error(L);
            return 1;
        }

        Vector3 vDest = LuaStatic.ReadVector3FromLua(L, 2);
        bool bDestYNeedFix = LuaDLL.lua_toboolean(L, 3);
        float up_height = LuaDLL.lua_tofloat(L, 4);
        float total_time = LuaDLL.lua_tofloat(L, 5);
        float upward_time = LuaDLL.lua_tofloat(L, 6);
        int idSkill = LuaDLL.lua_tointeger(L, 7);

        OnBehaviorFinsh callBack = null;
        if (bHasCallBack)
        {
            callBack = SetBehaviorOnFinishCallback(L, 8);
        }

        // The component takes idSkill first, unlike its Lua position 7, so a change to either
        // signature must keep this mapping.
        oc.AddSpecJumpBehavior(idSkill, vDest, bDestYNeedFix, up_height, total_time, upward_time, callBack);

        return 0;
    }

    /// <summary>
    /// Lua signature: (gameobject, vDest table). It moves the target of a jump already started and
    /// returns to Lua the integer skill id that the component reports for it.
    /// </summary>
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    public static int ChangeSpecJumpTargetPos(System.IntPtr L)
    {
        if (!LuaDLL.lua_isuserdata(L, 1))
        {
            LuaDLL.lua_pushstring(L, "ChangeSpecJumpTargetPos: param 1 must be gameobject");
            LuaDLL.lua_error(L);
            return 1;
        }

        if (!LuaDLL.lua_istable(L, 2))
        {
            LuaDLL.lua_pushstring(L, "ChangeSpecJumpTargetPos: param 2 must be vector3");
            LuaDLL.lua_error(L);
            return 1;
        }

        IntPtr ptr = LuaDLL.lua_touserdata(L, 1);
        GameObject go = null;
        object v;
        if (LuaStatic.GetObj(ptr, out v))
            go = (GameObject)v;
        else
        {
            LuaStatic.traceback(L, "Lua traceback:");
            LuaDLL.lua_error(L);
            return 1;
        }

        ECObjectComponent oc = go.GetComponent<ECObjectComponent>();
        if (oc == null)
        {
            LuaStatic.traceback(L, "Lua traceback:");
            LuaDLL.lua_error(L);
            return 1;
        }

        Vector3 vDest = LuaStatic.ReadVector3FromLua(L, 2);
        int idSkill = oc.ChangeSpecJumpTargetPos(vDest);
        // One value is pushed, which matches the return 1 below.
        LuaDLL.lua_pushinteger(L, idSkill);

        return 1;
    }

    #endregion

    #region charge behavior
    /// <summary>
    /// Lua signature: (gameobject, idSkill). Returns a boolean telling whether the component
    /// currently has a charge behavior for that skill.
    /// </summary>
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    public static int FindChargeBehavior(System.IntPtr L)
    {
        // A running index walks the stack. Each read post-increments it, and error messages print
        // the slot being checked.
        int index = 1;

        if (!LuaDLL.lua_isuserdata(L, index))
        {
            LuaDLL.lua_pushstring(L, string.Format("FindChargeBehavior: param {0} must be gameobject", index));
            LuaDLL.lua_error(L);
            return 1;
        }
        
        // Reading slot 1 with index++ leaves index at 2, so the following idSkill check and
        // message refer to slot 2.
        IntPtr ptr = LuaDLL.lua_touserdata(L, index++);
        GameObject go = null;
        object v;
        if (LuaStatic.GetObj(ptr, out v))
            go = (GameObject)v;
        else
        {
            LuaStatic.traceback(L, "Lua traceback:");
            LuaDLL.lua_error(L);
            return 1;
        }

        ECObjectComponent oc = go.GetComponent<ECObjectComponent>();
        if (oc == null)
        {
            LuaStatic.traceback(L, "Lua traceback:");
            LuaDLL.lua_error(L);
            return 1;
        }

        //idskill
        if (!LuaDLL.lua_isnumber(L, index))
        {
            LuaDLL.lua_pushstring(L, string.Format("FindChargeBehavior: param {0} must be number(idSkill)", index));
            LuaDLL.lua_error(L);
            return 1;
        }

        int idSkill = LuaDLL.lua_tointeger(L, index++);

        //bRet
        bool bRet = oc.FindChargeBehavior(idSkill);

        // The component's answer is pushed as a Lua boolean, giving the single result declared by
        // return 1.
        LuaDLL.lua_pushboolean(L, bRet);

        return 1;
    }
  
    /// <summary>
    /// Lua signature: (gameobject, idSkill, bDragToDest). Both trailing arguments are required.
    /// bDragToDest must be a real boolean, and it is forwarded with the skill id to the component.
    /// </summary>
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    public static int RemoveChargeBehavior(System.IntPtr L)
    {
        int index = 1;

        if (!LuaDLL.lua_isuserdata(L, index))
        {
            LuaDLL.lua_pushstring(L, string.Format("RemoveChargeBehavior: param {0} must be gameobject", index));
            LuaDLL.lua_error(L);
            return 1;
        }

        IntPtr ptr = LuaDLL.lua_touserdata(L, index++);
        GameObject go = null;
        object v;
        if (LuaStatic.GetObj(ptr, out v))
            go = (GameObject)v;
        else
        {
            LuaStatic.traceback(L, "Lua traceback:");
            LuaDLL.lua_error(L);
            return 1;
        }

        ECObjectComponent oc = go.GetComponent<ECObjectComponent>();
        if (oc == null)
        {
            LuaStatic.traceback(L, "Lua traceback:");
            LuaDLL.lua_error(L);
            return 1;
        }
        
        //idskill
        if (!LuaDLL.lua_isnumber(L, index))
        {
            LuaDLL.lua_pushstring(L, string.Format("RemoveChargeBehavior: param {0} must be number(idSkill)", index));
            LuaDLL.lua_error(L);
            return 1;
        }

        int idSkill = LuaDLL.lua_tointeger(L, index++);

        if (!LuaDLL.lua_isboolean(L, index))
        {
            LuaDLL.lua_pushstring(L, string.Format("RemoveChargeBehavior: param {0} must be boolean(bDragToDest)", index));
            LuaDLL.lua_error(L);
            return 1;
        }
        // The post-increment is not used afterwards. Only slots 1 to 3 are read.
        bool bDragToDest = LuaDLL.lua_toboolean(L, index++);

        oc.RemoveChargeBehavior(idSkill, bDragToDest);

        return 0;
    }
   
    /// <summary>
    /// Lua slots: 1 gameobject, 2 bHostPlayer, 3 idSkill, 4 subType, 5 vDir, 6 length, then
    /// optional 7 callback, 8 fExt, 9 fAboveHFinal, 10 fAboveH1, 11 fAboveH2. Optional numbers
    /// default to 0 when absent. For example, a call with 8 arguments sets fExt from slot 8 and
    /// leaves the three height values at 0.
    /// </summary>
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    public static int AddChargeBehavior(System.IntPtr L)
    {
        int index = 1;

        if (!LuaDLL.lua_isuserdata(L, index))
        {
            LuaDLL.lua_pushstring(L, string.Format("AddChargeBehavior: param {0} must be gameobject", index));
            LuaDLL.lua_error(L);
            return 1;
        }

        IntPtr ptr = LuaDLL.lua_touserdata(L, index++);
        GameObject go = null;
        object v;
		if (LuaStatic.GetObj(ptr, out v))
			go = (GameObject)v;
		else
        {
            LuaStatic.traceback(L, "Lua traceback:");
            LuaDLL.lua_error(L);
            return 1;
        }

        ECObjectComponent oc = go.GetComponent<ECObjectComponent>();
        if (oc == null)
        {
            LuaStatic.traceback(L, "Lua traceback:");
            LuaDLL.lua_error(L);
            return 1;
        }

        if (!LuaDLL.lua_isboolean(L, index))
        {
            LuaDLL.lua_pushstring(L, string.Format("AddChargeBehavior: param {0} must be boolean(bHostPlayer)", index));
            LuaDLL.lua_error(L);
            return 1;
        }
        bool bHostPlayer = LuaDLL.lua_toboolean(L, index++);



        //idskill
        if (!LuaDLL.lua_isnumber(L, index))
        {
            LuaDLL.lua_pushstring(L, string.Format("AddChargeBehavior: param {0} must be number(idSkill)", index));
            LuaDLL.lua_error(L);
            return 1;
        }

        int idSkill = LuaDLL.lua_tointeger(L, index++);


        //subtype
        if (!LuaDLL.lua_isnumber(L, index))
        {
            LuaDLL.lua_pushstring(L, string.Format("AddChargeBehavior: param {0} must be number(eSubType)", index));
            LuaDLL.lua_error(L);
            return 1;
        }

        // The number goes through int before the enum cast, so a fractional value is truncated
        // toward zero. For example, 2.7 becomes subtype 2. No range check is made against the
        // enum's members.
        BehaviorSubType subType = (BehaviorSubType)(int)LuaDLL.lua_tonumber(L, index++);


        //vdir
        if (!LuaDLL.lua_istable(L, index))
        {
            LuaDLL.lua_pushstring(L, string.Format("AddChargeBehavior: param {0} must be vector3", index));
            LuaDLL.lua_error(L);
            return 1;
        }

        Vector3 vDir = LuaStatic.ReadVector3FromLua(L, index++);


        //length
        if (!LuaDLL.lua_isnumber(L, index))
        {
            LuaDLL.lua_pushstring(L, string.Format("AddChargeBehavior: param {0} must be float", index));
            LuaDLL.lua_error(L);
            return 1;
        }

        float length = LuaDLL.lua_tofloat(L, index++);


        //callback
        OnBehaviorFinsh callBack = null;
        // The callback slot is optional. Passing nil in slot 7 keeps it null while still letting
        // scripts supply fExt and later values.
        bool bHasCallBack = (LuaDLL.lua_gettop(L) >= index);
        if (bHasCallBack)
        {
            if (!LuaDLL.lua_isnil(L, index))
            {
                if(!LuaDLL.lua_isfunction(L, index))
                {
                    LuaDLL.lua_pushstring(L, string.Format("AddChargeBehavior: param {0} must be function", index));
                    LuaDLL.lua_error(L);
                    return 1;
                }
                callBack = SetBehaviorOnFinishCallback(L, index); 
            }
        }
        // Each optional slot advances index whether or not it was present, so every optional
        // argument keeps a fixed stack position.
        index++;

        //fExt
        float fExt = 0;
        bool bHasExt = (LuaDLL.lua_gettop(L) >= index);
        if (bHasExt)
        {
            if (!LuaDLL.lua_isnumber(L, index))
            {
                LuaDLL.lua_pushstring(L, string.Format("AddChargeBehavior: param {0} must be float(fExt)", index));
                LuaDLL.lua_error(L);
                return 1;
            }
            fExt = LuaDLL.lua_tofloat(L, index);
        }
        index++;

        //fAboveHFinal
        float fAboveHFinal = 0;
        // In Lua order fAboveHFinal comes before fAboveH1 and fAboveH2. The component call below
        // lists it last, so the positions are not interchangeable.
        bool bHasAboveHFinal = (LuaDLL.lua_gettop(L) >= index);
        if (bHasAboveHFinal)
        {
            if(!LuaDLL.lua_isnumber(L, index))
            {
                LuaDLL.lua_pushstring(L, string.Format("AddChargeBehavior: param {0} must be float(fAboveHFinal)", index));
                LuaDLL.lua_error(L);
                return 1;
            }
            fAboveHFinal = LuaDLL.lua_tofloat(L, index);
        }
        index++;

        //fAboveH1
        float fAboveH1 = 0;
        bool bHasAboveH1 = (LuaDLL.lua_gettop(L) >= index);
        if (bHasAboveH1)
        {
            if (!LuaDLL.lua_isnumber(L, index))
            {
                LuaDLL.lua_pushstring(L, string.Format("AddChargeBehavior: param {0} must be float(fAboveH1)", index));
                LuaDLL.lua_error(L);
                return 1;
            }
            fAboveH1 = LuaDLL.lua_tofloat(L, index);
        }
        index++;

        //fAboveH2
        float fAboveH2 = 0;
        bool bHasAboveH2 = (LuaDLL.lua_gettop(L) >= index);
        if (bHasAboveH2)
        {
            if (!LuaDLL.lua_isnumber(L, index))
            {
                LuaDLL.lua_pushstring(L, string.Format("AddChargeBehavior: param {0} must be float(fAboveH2)", index));
                LuaDLL.lua_error(L);
                return 1;
            }
            fAboveH2 = LuaDLL.lua_tofloat(L, index);
        }
        index++;

        // Values are forwarded in the component's own order: fExt, fAboveH1, fAboveH2, then
        // fAboveHFinal.
        oc.AddChargeBehavior(bHostPlayer, idSkill, subType, vDir, length, callBack, fExt, fAboveH1, fAboveH2, fAboveHFinal);

        return 0;
    }
    #endregion

    /// <summary>
    /// Lua signature: (gameobject, behavior type number [, skill index]). Removes a behavior of the
    /// given type from the component, narrowed by the optional skill index.
    /// </summary>
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    public static int RemoveBehavior(System.IntPtr L)
    {
        if (!LuaDLL.lua_isuserdata(L, 1))
        {
            LuaDLL.lua_pushstring(L, "RemoveBehavior: param 1 must be gameobject");
            LuaDLL.lua_error(L);
            return 1;
        }

        if (!LuaDLL.lua_isnumber(L, 2))
        {
            LuaDLL.lua_pushstring(L, "RemoveBehavior: param 2 must be number");
            LuaDLL.lua_error(L);
            return 1;
        }

        IntPtr ptr = LuaDLL.lua_touserdata(L, 1);
        GameObject go = null;
        object v;
        if (LuaStatic.GetObj(ptr, out v))
            go = (GameObject)v;
        else
        {
            LuaStatic.traceback(L, "Lua traceback:");
            LuaDLL.lua_error(L);
            return 1;
        }

        ECObjectComponent oc = go.GetComponent<ECObjectComponent>();
        if (oc == null)
        {
            LuaStatic.traceback(L, "Lua traceback:");
            LuaDLL.lua_error(L);
            return 1;
        }

        // The integer is cast straight to BehaviorType with no check that it names a defined
        // member.
        BehaviorType type = (BehaviorType)LuaDLL.lua_tointeger(L, 2);
        int skillIdx = 0;
        // A missing or non-numeric slot 3 leaves skillIdx at 0 rather than raising an error.
        if (LuaDLL.lua_isnumber(L, 3))
        {
            skillIdx = LuaDLL.lua_tointeger(L, 3);
        }
        oc.RemoveBehavior(type, skillIdx);

        return 0;
    }

    /// <summary>
    /// Lua signature: (gameobject). Returns a boolean from the component. Slot 1 is not
    /// type-checked first, so a wrong argument surfaces through the GetObj failure path.
    /// </summary>
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    public static int IsMovingHorizontal(System.IntPtr L)
    {
        IntPtr ptr = LuaDLL.lua_touserdata(L, 1);
        GameObject go = null;
        object obj;
        if (LuaStatic.GetObj(ptr, out obj))
            go = (GameObject)obj;
        else
        {
            // The traceback text carries the pointer value, and a missing component reports the
            // object's name, which helps find the failing call.
            LuaStatic.traceback(L, string.Format("objptr {0}", ptr));
            LuaDLL.lua_error(L);
            return 1;
        }
        ECObjectComponent oc = go.GetComponent<ECObjectComponent>();
        if (oc == null)
        {
            string errorInfo = go.name + "has no ECObjectComponent";
            LuaStatic.traceback(L, errorInfo);
            LuaDLL.lua_error(L);
            return 1;
        }

       
        bool b = oc.IsMovingHorizontal();

        LuaDLL.lua_pushboolean(L, b);
        return 1;
    
    }

    #endregion

    #region timer相關

    /// <summary>
    /// Lua signature: (gameobject, ttl, isloop, func [, self [, bSingle]]). ttl and isloop are read
    /// without checks: a non-number ttl reads as 0, and a missing isloop reads as false. Returns
    /// the integer id from the component's AddTimer.
    /// </summary>
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    public static int AddTimer(System.IntPtr L)
    {
        IntPtr ptr = LuaDLL.lua_touserdata(L, 1);
        GameObject go = null;
        object obj;
        if (LuaStatic.GetObj(ptr, out obj))
            go = (GameObject)obj;
        else
        {
            LuaStatic.traceback(L, string.Format("objptr {0}", ptr));
            LuaDLL.lua_error(L);
            return 1;
        }
        ECObjectComponent oc = go.GetComponent<ECObjectComponent>();
        if (oc == null)
        {
            string errorInfo = go.name + "has no ECObjectComponent";
            LuaStatic.traceback(L, errorInfo);
            LuaDLL.lua_error(L);
            return 1;
        }
        //time
        float ttl = (float)LuaDLL.lua_tonumber(L, 2);
        //isloop
        bool isloop = LuaDLL.lua_toboolean(L, 3);
        int funcRef = LUAREF.LUA_NOREF;
        // Only the callback is mandatory. It is copied to the top of the stack and a registry
        // reference is taken of that copy, so the function stays reachable after this call
        // returns.
        if (LuaDLL.lua_isfunction(L, 4))
        {
            LuaDLL.lua_pushvalue(L, 4);
            funcRef = LuaStatic.lua_ref(L, LuaIndexes.LUA_REGISTRYINDEX, 3);
        }
        else
        {
            // The error path leaves funcRef unused, so no timer is created when slot 4 is not a
            // function.
            LuaStatic.traceback(L, "The forth parameter must be a function !");
            LuaDLL.lua_error(L);
            return 1;
        }
        //self
        int selfRef;
        // A nil self is stored as LUA_NOREF. Otherwise the value, typically the table the callback
        // belongs to, is kept by registry reference like the function.
        if (!LuaDLL.lua_isnil(L, 5))
        {
            LuaDLL.lua_pushvalue(L, 5);
            selfRef = LuaStatic.lua_ref(L, LuaIndexes.LUA_REGISTRYINDEX, 3);
        }
        else
            selfRef = LUAREF.LUA_NOREF;
        
        // bSingle stays false unless slot 6 holds a value. It is passed unchanged to the
        // component's AddTimer.
        bool bSingle = false;
        if (!LuaDLL.lua_isnil(L, 6))
        {
            bSingle = LuaDLL.lua_toboolean(L, 6);
        }
        
        // The timer id is handed back so the script can later delay, reset, print or remove this
        // timer.
        int timerId = oc.AddTimer(ttl, isloop, funcRef, selfRef, bSingle);
        LuaDLL.lua_pushinteger(L, timerId);
        return 1;
    }

    /// <summary>
    /// Lua signature: (gameobject, timer id, delay [, activeTime]). Forwards to the component's
    /// DelayTimer and pushes the integer id it returns.
    /// </summary>
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    public static int DelayTimer(System.IntPtr L)
    {
        IntPtr ptr = LuaDLL.lua_touserdata(L, 1);
        GameObject go = null;
        object obj;
        if (LuaStatic.GetObj(ptr, out obj))
            go = (GameObject)obj;
        else
        {
            LuaStatic.traceback(L, string.Format("objptr {0}", ptr));
            LuaDLL.lua_error(L);
            return 1;
        }
        ECObjectComponent oc = go.GetComponent<ECObjectComponent>();
        if (oc == null)
        {
            string errorInfo = go.name + "has no ECObjectComponent";
            LuaStatic.traceback(L, errorInfo);
            LuaDLL.lua_error(L);
            return 1;
        }
        int id = LuaDLL.lua_tointeger(L, 2);
        float delayTtl = (float)LuaDLL.lua_tonumber(L, 3);
        // activeTime stays -1 when only three arguments are given. A fourth argument is read with
        // lua_tonumber, so a non-number there becomes 0.
        float activeTime = -1;
        if (LuaDLL.lua_gettop(L) >= 4)
            activeTime = (float)LuaDLL.lua_tonumber(L, 4);

        int timerId = oc.DelayTimer(id, delayTtl, activeTime);
        LuaDLL.lua_pushinteger(L, timerId);
        return 1;
    }

    /// <summary>
    /// Works like AddTimer, but without a gameobject, so every argument sits one slot lower: (ttl,
    /// isloop, func [, self]). The timer is registered on EntryPoint.Instance rather than on a
    /// component.
    /// </summary>
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    public static int AddGlobalTimer(System.IntPtr L)
    {
        //time
        float ttl = (float)LuaDLL.lua_tonumber(L, 1);
        //isloop
        bool isloop = LuaDLL.lua_toboolean(L, 2);
        int funcRef = LUAREF.LUA_NOREF;
        if (LuaDLL.lua_isfunction(L, 3))
        {
            LuaDLL.lua_pushvalue(L, 3);
            funcRef = LuaStatic.lua_ref(L, LuaIndexes.LUA_REGISTRYINDEX, 3);
        }
        else
        {
            LuaStatic.traceback(L, "The third parameter must be function!");
            LuaDLL.lua_error(L);
            return 1;
        }
        //self
        int selfRef;
        if (!LuaDLL.lua_isnil(L, 4))
        {
            LuaDLL.lua_pushvalue(L, 4);
            selfRef = LuaStatic.lua_ref(L, LuaIndexes.LUA_REGISTRYINDEX, 3);
        }
        else
            selfRef = LUAREF.LUA_NOREF;

        // The final false keeps this on the regular timer list. AddGlobalLateTimer differs only by
        // passing true here.
        int timerId = EntryPoint.Instance.AddTimer(ttl, isloop, funcRef, selfRef, false);
        LuaDLL.lua_pushinteger(L, timerId);
        return 1;
    }

    /// <summary>
    /// Same arguments and registry handling as AddGlobalTimer. The true flag passed to
    /// EntryPoint.Instance.AddTimer is the only difference.
    /// </summary>
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    public static int AddGlobalLateTimer(System.IntPtr L)
    {
        //time
        float ttl = (float)LuaDLL.lua_tonumber(L, 1);
        //isloop
        bool isloop = LuaDLL.lua_toboolean(L, 2);
        int funcRef = LUAREF.LUA_NOREF;
        if (LuaDLL.lua_isfunction(L, 3))
        {
            LuaDLL.lua_pushvalue(L, 3);
            funcRef = LuaStatic.lua_ref(L, LuaIndexes.LUA_REGISTRYINDEX, 3);
        }
        else
        {
            LuaStatic.traceback(L, "The third parameter must be function!");
            LuaDLL.lua_error(L);
            return 1;
        }
        //self
        int selfRef;
        if (!LuaDLL.lua_isnil(L, 4))
        {
            LuaDLL.lua_pushvalue(L, 4);
            selfRef = LuaStatic.lua_ref(L, LuaIndexes.LUA_REGISTRYINDEX, 3);
        }
        else
            selfRef = LUAREF.LUA_NOREF;

        // PrintTimer searches the late-timer list second when looking up a global id, which is
        // where these flagged timers are expected.
        int timerId = EntryPoint.Instance.AddTimer(ttl, isloop, funcRef, selfRef, true);
        LuaDLL.lua_pushinteger(L, timerId);
        return 1;
    }

    /// <summary>
    /// Lua signature: (gameobject, timer id). The id is the one AddTimer returned for the same
    /// object, and it is read without a type check.
    /// </summary>
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    public static int RemoveTimer(System.IntPtr L)
    {
        IntPtr ptr = LuaDLL.lua_touserdata(L, 1);
        GameObject go = null;
        object obj;
        if (LuaStatic.GetObj(ptr, out obj))
            go = (GameObject)obj;
        else
        {
            LuaStatic.traceback(L, "Lua traceback:");
            LuaDLL.lua_error(L);
            return 1;
        }
        ECObjectComponent oc = go.GetComponent<ECObjectComponent>();
        if (oc == null)
        {
            LuaStatic.traceback(L, "Lua traceback:");
            LuaDLL.lua_error(L);
            return 1;
        }
        int id = LuaDLL.lua_tointeger(L, 2);
        oc.RemoveTimer(id);
        return 0;
    }

    /// <summary>
    /// Lua signature: (timer id). The id is passed unchecked to EntryPoint.Instance.RemoveTimer.
    /// </summary>
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    public static int RemoveGlobalTimer(System.IntPtr L)
    {
        int id = LuaDLL.lua_tointeger(L, 1);
        EntryPoint.Instance.RemoveTimer(id);
        return 0;
    }

    /// <summary>
    /// Lua signature: (gameobject, timer id [, new ttl]). Slot 3 is optional, but when present it
    /// must be a number.
    /// </summary>
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    public static int ResetTimer(System.IntPtr L)
    {
        IntPtr ptr = LuaDLL.lua_touserdata(L, 1);
        GameObject go = null;
        object obj;
        if (LuaStatic.GetObj(ptr, out obj))
            go = (GameObject)obj;
        else
        {
            LuaStatic.traceback(L, "Lua traceback:");
            LuaDLL.lua_error(L);
            return 1;
        }
        ECObjectComponent oc = go.GetComponent<ECObjectComponent>();
        if (oc == null)
        {
            LuaStatic.traceback(L, "Lua traceback:");
            LuaDLL.lua_error(L);
            return 1;
        }
        int id = LuaDLL.lua_tointeger(L, 2);


        // -1 is forwarded when no new ttl is given.
        float new_ttl = -1;
        if (LuaDLL.lua_gettop(L) >= 3)
        {
            if (LuaDLL.lua_isnumber(L, 3))
                new_ttl = LuaDLL.lua_tofloat(L, 3);
            else
            {
                LuaDLL.lua_pushstring(L, string.Format("ResetTimer: param 3 must be float(ttl_new)"));
                LuaDLL.lua_error(L);
                return 1;
            }
        }

        oc.ResetTimer(id, new_ttl);
        return 0;
    }

    /// <summary>
    /// Two call forms: (gameobject, id) prints a timer on that object's component, and any other
    /// argument count treats slot 1 as the id of a global timer. Either way one string is pushed.
    /// </summary>
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    public static int PrintTimer(System.IntPtr L)
    {
        // With exactly two arguments the call is taken as the object form. For example,
        // PrintTimer(go, 5) uses the component, while PrintTimer(5) uses the global lists.
        if (LuaDLL.lua_gettop(L) == 2)
        {
            IntPtr ptr = LuaDLL.lua_touserdata(L, 1);
            GameObject go = null;
            object obj;
            if (LuaStatic.GetObj(ptr, out obj))
                go = (GameObject)obj;
            else
            {
                LuaStatic.traceback(L, "Lua traceback:");
                LuaDLL.lua_error(L);
                return 1;
            }
            ECObjectComponent oc = go.GetComponent<ECObjectComponent>();
            if (oc == null)
            {
                LuaStatic.traceback(L, "Lua traceback:");
                LuaDLL.lua_error(L);
                return 1;
            }
            int id = LuaDLL.lua_tointeger(L, 2);
            LuaDLL.lua_pushstring(L, oc.PrintTimer(id));
        }
        else
        {
            int id = LuaDLL.lua_tointeger(L, 1);
            string print_info = EntryPoint.Instance.GetTimerList().PrintTimer(id);
            // An empty string from the regular global list means the id was not described there,
            // so the late-timer list is tried. If both are empty, the empty string is returned.
            if (print_info == string.Empty)
                print_info = EntryPoint.Instance.GetLateTimerList().PrintTimer(id);

            LuaDLL.lua_pushstring(L, print_info);
        }
        return 1;
    }


    #endregion
}
