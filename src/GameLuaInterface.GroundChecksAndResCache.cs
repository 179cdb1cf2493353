/*
 * Exposes ground queries, UI countdown and effect setup, debug logging switches and a resource
 * cache to Lua as LuaCSFunction callbacks on the shared GameLuaInterface partial class. Each
 * callback checks the Lua stack slot by slot, turns tables into Vector3 and userdata into Unity
 * objects, and hands the values to ECUtility, ResCacheMan, AssetUtility or a component. It then
 * pushes the results back, and its return value is the number of Lua results. On a type mismatch
 * it pushes a message naming the parameter and raises a Lua error. The ground queries raise the
 * probe position by a caller-supplied extraUp before delegating.
 */
using UnityEngine;
using System;
using LuaInterface;

public partial class GameLuaInterface
{
    /// <summary>
    /// Takes a destination vector, a current vector and fSplitDistH, plus up to four optional
    /// numbers, and returns the single height computed by ECUtility.GetDestPosHeightFromCurPos.
    /// </summary>
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    public static int GetDestPosHeightFromCurPos(IntPtr L)
    {
        // argCount decides which of params 4 to 7 are read. A missing trailing argument keeps its
        // default, while a present argument that is not a number raises an error. For example,
        // with 5 arguments ext and fAboveH1 come from Lua, and fAboveH2 stays 3.8 and fAboveFinale
        // stays 50.
        int argCount = LuaDLL.lua_gettop(L);

        // 目标位置
        if (!LuaDLL.lua_istable(L, 1))
        {
            LuaDLL.lua_pushstring(L, "GetDestPosHeightFromCurPos: param 1 must be vector3(vDestPos)");
            LuaDLL.lua_error(L);
            return 1;
        }
        // Only the table type is checked before ReadVector3FromLua, so the table's fields are not
        // validated here.
        Vector3 vDestPos = LuaStatic.ReadVector3FromLua(L, 1);

        // 当前位置
        if (!LuaDLL.lua_istable(L, 2))
        {
            LuaDLL.lua_pushstring(L, "GetDestPosHeightFromCurPos: param 2 must be vector3(vCurPos)");
            LuaDLL.lua_error(L);
            return 1;
        }
        Vector3 vCurPos = LuaStatic.ReadVector3FromLua(L, 2);

        if (!LuaDLL.lua_isnumber(L, 3))
        {
            LuaDLL.lua_pushstring(L, "GetDestPosHeightFromCurPos: param 3 must be float(fSplitDistH)");
            LuaDLL.lua_error(L);
            return 1;
        }
        float fSplitDistH = (float)LuaDLL.lua_tonumber(L, 3);

        // Defaults when the caller passes fewer arguments are ext 0, fAboveH1 1.8, fAboveH2 3.8
        // and fAboveFinale 50, and each is overwritten only when argCount reaches its index.
        float ext = 0;
        if (argCount >= 4)
        {
            if (!LuaDLL.lua_isnumber(L, 4))
            {
                LuaDLL.lua_pushstring(L, "GetDestPosHeightFromCurPos: param 4 must be float(ext)");
                LuaDLL.lua_error(L);
                return 1;
            }
            ext = (float)LuaDLL.lua_tonumber(L, 4);
        }

        float fAboveH1 = 1.8f;
        if (argCount >= 5)
        {
            if (!LuaDLL.lua_isnumber(L, 5))
            {
                LuaDLL.lua_pushstring(L, "GetDestPosHeightFromCurPos: param 5 must be number(fAboveH1)");
                LuaDLL.lua_error(L);
                return 1;
            }
            fAboveH1 = (float)LuaDLL.lua_tonumber(L, 5);
        }

        float fAboveH2 = 3.8f;
        if (argCount >= 6)
        {
            if (!LuaDLL.lua_isnumber(L, 6))
            {
                LuaDLL.lua_pushstring(L, "GetDestPosHeightFromCurPos: param 6 must be number(fAboveH2)");
                LuaDLL.lua_error(L);
                return 1;
            }
            fAboveH2 = (float)LuaDLL.lua_tonumber(L, 6);
        }

        float fAboveFinale = 50f;
        if (argCount >= 7)
        {
            if (!LuaDLL.lua_isnumber(L, 7))
            {
                LuaDLL.lua_pushstring(L, "GetDestPosHeightFromCurPos: param 7 must be number(fAboveFinale)");
                LuaDLL.lua_error(L);
                return 1;
            }
            fAboveFinale = (float)LuaDLL.lua_tonumber(L, 7);
        }

        // All seven values are passed by position in the order validated above, and the result
        // goes back to Lua as one number.
        float fDestHeight = ECUtility.GetDestPosHeightFromCurPos(vDestPos, vCurPos, fSplitDistH, ext, fAboveH1, fAboveH2, fAboveFinale);

        LuaDLL.lua_pushnumber(L, fDestHeight);
        return 1;
    }

    /// <summary>
    /// Takes a position, a vertical lift extraUp and a radius, and returns one height from
    /// ECUtility.GetSupportPlaneHeight.
    /// </summary>
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    public static int GetSupportPlaneHeight(IntPtr L)
    {
        if (!LuaDLL.lua_istable(L, 1))
        {
            LuaDLL.lua_pushstring(L, "GetSupportPlaneHeight: param 1 must be vector3(pos)");
            LuaDLL.lua_error(L);
            return 1;
        }
        Vector3 pos = LuaStatic.ReadVector3FromLua(L, 1);

        if (!LuaDLL.lua_isnumber(L, 2))
        {
            LuaDLL.lua_pushstring(L, "GetSupportPlaneHeight: param 2 must be float(extraUp)");
            LuaDLL.lua_error(L);
            return 1;
        }
        float extraUp = (float)LuaDLL.lua_tonumber(L, 2);

        // The lift is applied to the local copy before the query, so ECUtility sees the raised
        // point; pos.y 10 with extraUp 0.5 queries from y 10.5.
        pos.y += extraUp;

        if (!LuaDLL.lua_isnumber(L, 3))
        {
            LuaDLL.lua_pushstring(L, "GetSupportPlaneHeight: param 3 must be number(radius)");
            LuaDLL.lua_error(L);
            return 1;
        }
        float radius = (float)LuaDLL.lua_tonumber(L, 3);

        // The third argument is fixed to true and cannot be changed from Lua.
        float h = ECUtility.GetSupportPlaneHeight(pos, radius, true);
        LuaDLL.lua_pushnumber(L, h);
        return 1;
    }

    /// <summary>
    /// Returns two vector tables for a lifted position and a direction: the normal first, then the
    /// point the normal belongs to.
    /// </summary>
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    public static int GetSlopeGroundDirAndNormal(IntPtr L)
    {
        if (!LuaDLL.lua_istable(L, 1))
        {
            LuaDLL.lua_pushstring(L, "GetSlopeGroundDirAndNormal: param 1 must be vector3(pos)");
            LuaDLL.lua_error(L);
            return 1;
        }
        Vector3 pos = LuaStatic.ReadVector3FromLua(L, 1);

        if (!LuaDLL.lua_istable(L, 2))
        {
            LuaDLL.lua_pushstring(L, "GetSlopeGroundDirAndNormal: param 2 must be vector3(dir)");
            LuaDLL.lua_error(L);
            return 1;
        }
        Vector3 dir = LuaStatic.ReadVector3FromLua(L, 2);

        if (!LuaDLL.lua_isnumber(L, 3))
        {
            LuaDLL.lua_pushstring(L, "GetSlopeGroundDirAndNormal: param 3 must be float(extraUp)");
            LuaDLL.lua_error(L);
            return 1;
        }
        float extraUp = (float)LuaDLL.lua_tonumber(L, 3);

        // Same lift as the other ground queries; dir itself is passed unchanged.
        pos.y += extraUp;

        Vector3 normal;
        Vector3 normalPos;
        ECUtility.GetSlopeGroundDirAndNormal(pos, dir, out normalPos, out normal);

        // The normal table is built and pushed first, so Lua receives (normal, normalPos), which
        // is the reverse of the out-parameter order in the call above.
        LuaDLL.lua_newtable(L);
        LuaDLL.lua_pushnumber(L, normal.x);
        // After a number is pushed the new table sits at -2, and setfield pops the value, leaving
        // the table on top for the next field.
        LuaDLL.lua_setfield(L, -2, "x");
        LuaDLL.lua_pushnumber(L, normal.y);
        LuaDLL.lua_setfield(L, -2, "y");
        LuaDLL.lua_pushnumber(L, normal.z);
        LuaDLL.lua_setfield(L, -2, "z");

        // A second, separate table holds normalPos and ends above the normal table, giving the two
        // results.
        LuaDLL.lua_newtable(L);
        LuaDLL.lua_pushnumber(L, normalPos.x);
        LuaDLL.lua_setfield(L, -2, "x");
        LuaDLL.lua_pushnumber(L, normalPos.y);
        LuaDLL.lua_setfield(L, -2, "y");
        LuaDLL.lua_pushnumber(L, normalPos.z);
        LuaDLL.lua_setfield(L, -2, "z");
        return 2;
    }

    /// <summary>
    /// Returns a material id and a y value for a lifted position; the optional third argument
    /// supplies extraHeight.
    /// </summary>
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    public static int GetSurfaceMaterial(IntPtr L)
    {
        if (!LuaDLL.lua_istable(L, 1))
        {
            LuaDLL.lua_pushstring(L, "GetSurfaceMaterial: param 1 must be vector3(pos)");
            LuaDLL.lua_error(L);
            return 1;
        }
        Vector3 pos = LuaStatic.ReadVector3FromLua(L, 1);

        if (!LuaDLL.lua_isnumber(L, 2))
        {
            LuaDLL.lua_pushstring(L, "GetSurfaceMaterial: param 2 must be float(extraUp)");
            LuaDLL.lua_error(L);
            return 1;
        }
        float extraUp = (float)LuaDLL.lua_tonumber(L, 2);

        pos.y += extraUp;

        float y = 0;
        // Any non-number in slot 3, including an absent argument, yields 0 rather than an error.
        float extraHeight = !LuaDLL.lua_isnumber(L, 3) ? 0 : (float)LuaDLL.lua_tonumber(L, 3);
        // The material id is the return value and y is filled through the out parameter. Both are
        // pushed in that order as Lua numbers.
        int material = ECUtility.GetSurfaceMaterial(pos, extraHeight, out y);

        LuaDLL.lua_pushnumber(L, material);
        LuaDLL.lua_pushnumber(L, y);
        return 2;
    }

    /// <summary>
    /// Takes a lifted position, an integer layer, a string prefix and an optional extraHeight, and
    /// returns the boolean from ECUtility.CheckSupportPlaneType.
    /// </summary>
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    public static int CheckSupportPlaneType(IntPtr L)
    {
        if (!LuaDLL.lua_istable(L, 1))
        {
            LuaDLL.lua_pushstring(L, "CheckSupportPlaneType: param 1 must be vector3(pos)");
            LuaDLL.lua_error(L);
            return 1;
        }
        Vector3 pos = LuaStatic.ReadVector3FromLua(L, 1);

        if (!LuaDLL.lua_isnumber(L, 2))
        {
            LuaDLL.lua_pushstring(L, "CheckSupportPlaneType: param 2 must be float(extraUp)");
            LuaDLL.lua_error(L);
            return 1;
        }
        float extraUp = (float)LuaDLL.lua_tonumber(L, 2);

        pos.y += extraUp;

        if (!LuaDLL.lua_isnumber(L, 3))
        {
            LuaDLL.lua_pushstring(L, "CheckSupportPlaneType: param 3 must be int(layer)");
            LuaDLL.lua_error(L);
            return 1;
        }
        int layer = LuaDLL.lua_tointeger(L, 3);

        // In the Lua C API lua_isstring also accepts numbers, so a numeric prefix passes this
        // check and is converted to text by lua_tostring.
        if (!LuaDLL.lua_isstring(L, 4))
        {
            LuaDLL.lua_pushstring(L, "CheckSupportPlaneType: param4 must be string(prefix)");
            LuaDLL.lua_error(L);
            return 1;
        }
        string prefix = LuaDLL.lua_tostring(L, 4);


        // Optional like in GetSurfaceMaterial: a missing or non-number fifth argument becomes 0.
        float extraHeight = !LuaDLL.lua_isnumber(L, 5) ? 0 : (float)LuaDLL.lua_tonumber(L, 5);

        bool isContain = ECUtility.CheckSupportPlaneType(pos, layer, prefix, extraHeight);
        LuaDLL.lua_pushboolean(L, isContain);
        return 1;
    }

    /// <summary>
    /// Takes a boolean and three vectors (start, end, axis) and returns one boolean from
    /// ECUtility.CheckArcPointAvailable.
    /// </summary>
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    public static int CheckArcPointAvailable(IntPtr L)
    {
        // argNum tracks the slot being checked, so each error message reports its real index. A
        // non-table end vector reports "param 3".
        int argNum = 1;
        if (!LuaDLL.lua_isboolean(L, argNum))
        {
            LuaDLL.lua_pushstring(L, string.Format("CheckArcPointAvailable: param {0} must be bool(bRealReachable)", argNum));
            LuaDLL.lua_error(L);
            return 1;
        }
        bool bRealReachable = LuaDLL.lua_toboolean(L, argNum);
        ++argNum;

        if (!LuaDLL.lua_istable(L, argNum))
        {
            LuaDLL.lua_pushstring(L, string.Format("CheckArcPointAvailable: param {0} must be vector3(vStart)", argNum));
            LuaDLL.lua_error(L);
            return 1;
        }
        Vector3 vStart = LuaStatic.ReadVector3FromLua(L, argNum);
        ++argNum;

        if (!LuaDLL.lua_istable(L, argNum))
        {
            LuaDLL.lua_pushstring(L, string.Format("CheckArcPointAvailable: param {0} must be vector3(vEnd)", argNum));
            LuaDLL.lua_error(L);
            return 1;
        }
        Vector3 vEnd = LuaStatic.ReadVector3FromLua(L, argNum);
        ++argNum;

        if (!LuaDLL.lua_istable(L, argNum))
        {
            LuaDLL.lua_pushstring(L, string.Format("CheckArcPointAvailable: param {0} must be vector3(vAxis)", argNum));
            LuaDLL.lua_error(L);
            return 1;
        }
        Vector3 vAxis = LuaStatic.ReadVector3FromLua(L, argNum);
        ++argNum;

        bool isRes = ECUtility.CheckArcPointAvailable(bRealReachable, vStart, vEnd, vAxis);
        LuaDLL.lua_pushboolean(L, isRes);
        return 1;
    }

    /// <summary>
    /// Takes a boolean, an origin and a direction, plus an optional flag, and returns a result code
    /// and an x and z coordinate.
    /// </summary>
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    public static int CheckLinePointAvailable(IntPtr L)
    {
        if (!LuaDLL.lua_isboolean(L, 1))
        {
            LuaDLL.lua_pushstring(L, "CheckLinePointAvailable: param 1 must be bool(bRealReachable)");
            LuaDLL.lua_error(L);
            return 1;
        }
        bool bRealReachable = LuaDLL.lua_toboolean(L, 1);


        if (!LuaDLL.lua_istable(L, 2))
        {
            LuaDLL.lua_pushstring(L, "CheckLinePointAvailable: param 2 must be vector3");
            LuaDLL.lua_error(L);
            return 1;
        }
        Vector3 vOriginPos = LuaStatic.ReadVector3FromLua(L, 2);

        if (!LuaDLL.lua_istable(L, 3))
        {
            LuaDLL.lua_pushstring(L, "CheckLinePointAvailable: param 3 must be vector3");
            LuaDLL.lua_error(L);
            return 1;
        }
        Vector3 vDirection = LuaStatic.ReadVector3FromLua(L, 3);

        // Slot 4 is not type-checked. lua_toboolean gives false for nil or an absent value and
        // true for any other non-false value, including 0.
        bool bIgnoreSafeRadius = LuaDLL.lua_toboolean(L, 4);

        // vOut starts as the origin and is passed by ref, so if ECUtility leaves it unchanged Lua
        // gets the origin's x and z back.
        Vector3 vOut = vOriginPos;
        int nr = ECUtility.CheckLinePointAvailableEx(bRealReachable, vOriginPos, vDirection, ref vOut, bIgnoreSafeRadius);

        // Three results go back: the integer code, then vOut.x and vOut.z; the y component is not
        // returned.
        LuaDLL.lua_pushnumber(L, nr);
        LuaDLL.lua_pushnumber(L, vOut.x);
        LuaDLL.lua_pushnumber(L, vOut.z);
        return 3;
    }

    /// <summary>
    /// Attaches or reuses a CoolDownComponet on a UISprite GameObject and sets it up for
    /// index-driven countdown. The arguments are a cooldown index, a direction flag and an optional
    /// gray-sprite GameObject.
    /// </summary>
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    public static int AddCoolDownComponent(IntPtr L)
    {
        // All type checks run before any object is looked up, so a bad argument fails before the
        // GameObject is touched.
        int argCount = LuaDLL.lua_gettop(L);
        if (!LuaDLL.lua_isuserdata(L, 1))
        {
            LuaDLL.lua_pushstring(L, "AddCoolDownComponent: param 1 must be gameobject");
            LuaDLL.lua_error(L);
            return 1;
        }
        if (!LuaDLL.lua_isnumber(L, 2))
        {
            LuaDLL.lua_pushstring(L, "AddCoolDownComponent: param 2 must be int");
            LuaDLL.lua_error(L);
            return 1;
        }
        if (!LuaDLL.lua_isboolean(L, 3))
        {
            LuaDLL.lua_pushstring(L, "AddCoolDownComponent: param 3 must be boolean");
            LuaDLL.lua_error(L);
            return 1;
        }
        // Param 4 is optional, but an explicit nil still counts in lua_gettop and then fails the
        // userdata check.
        if (argCount >= 4)
        {
            if (!LuaDLL.lua_isuserdata(L, 4))
            {
                LuaDLL.lua_pushstring(L, "AddCoolDownComponent: param 4 must be gameobject");
                LuaDLL.lua_error(L);
                return 1;
            }
        }

        IntPtr ud = LuaDLL.lua_touserdata(L, 1);
        GameObject gameObject = null;

        object returnObj = null;

        // GetObj maps the userdata pointer back to its managed object. When that fails, a
        // traceback is pushed and raised as the Lua error.
        if (LuaStatic.GetObj(ud, out returnObj))
        {
            // The cast throws InvalidCastException if the mapped object is not a GameObject.
            gameObject = (GameObject)returnObj;
        }
        else
        {
            LuaStatic.traceback(L, "Lua traceback:");
            LuaDLL.lua_error(L);
            return 1;
        }

        // Both the target and the optional gray object must carry a UISprite, or the call raises
        // an error.
        if (gameObject.GetComponent<UISprite>() == null)
        {
            LuaDLL.lua_pushstring(L, "AddCoolDownComponent: gameobject must have UISprite Component");
            LuaDLL.lua_error(L);
            return 1;
        }

        GameObject graySprite = null;

        if (argCount >= 4)
        {
            ud = LuaDLL.lua_touserdata(L, 4);
            returnObj = null;
            if (LuaStatic.GetObj(ud, out returnObj))
            {
                graySprite = (GameObject)returnObj;
            }
            else
            {
                LuaStatic.traceback(L, "Lua traceback:");
                LuaDLL.lua_error(L);
                return 1;
            }

            if (graySprite.GetComponent<UISprite>() == null)
            {
                LuaDLL.lua_pushstring(L, "AddCoolDownComponent: gray gameobject must have UISprite Component");
                LuaDLL.lua_error(L);
                return 1;
            }
        }

        // An existing component is reused, so repeated calls reconfigure one instance instead of
        // stacking components.
        CoolDownComponet com = gameObject.GetComponent<CoolDownComponet>();
        if (com == null)
        {
            com = gameObject.AddComponent<CoolDownComponet>();
        }

        int nCDIndex = LuaDLL.lua_tointeger(L, 2);
        bool IsForward = LuaDLL.lua_toboolean(L, 3);

        if (com != null)
        {
            // isCD true puts the component in index-driven mode. AddTimeStampCountDownComponent
            // sets it false and fills the time-stamp fields instead.
            com.isCD = true;
            com.CDIndex = nCDIndex;
            com.IsForward = IsForward;
        }
        // GraySprite is only assigned when param 4 is given. Otherwise a reused component keeps
        // whatever gray sprite an earlier call set.
        if (graySprite != null)
        {
            com.GraySprite = graySprite.GetComponent<UISprite>();
        }

        // The object is activated only after its component is configured.
        gameObject.SetActive(true);

        return 0;
    }

    /// <summary>
    /// Same flow as AddCoolDownComponent, but params 2 and 3 are an end time stamp and a total
    /// time. The direction flag is param 4 and the optional gray sprite moves to param 5.
    /// </summary>
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    public static int AddTimeStampCountDownComponent(IntPtr L)
    {
        int argCount = LuaDLL.lua_gettop(L);
        if (!LuaDLL.lua_isuserdata(L, 1))
        {
            LuaDLL.lua_pushstring(L, "AddTimeStampCountDownComponent: param 1 must be gameobject");
            LuaDLL.lua_error(L);
            return 1;
        }
        if (!LuaDLL.lua_isnumber(L, 2))
        {
            LuaDLL.lua_pushstring(L, "AddTimeStampCountDownComponent: param 2 must be int");
            LuaDLL.lua_error(L);
            return 1;
        }
        if (!LuaDLL.lua_isnumber(L, 3))
        {
            LuaDLL.lua_pushstring(L, "AddTimeStampCountDownComponent: param 3 must be int");
            LuaDLL.lua_error(L);
            return 1;
        }
        if (!LuaDLL.lua_isboolean(L, 4))
        {
            LuaDLL.lua_pushstring(L, "AddTimeStampCountDownComponent: param 4 must be boolean");
            LuaDLL.lua_error(L);
            return 1;
        }
        if (argCount >= 5)
        {
            if (!LuaDLL.lua_isuserdata(L, 5))
            {
                LuaDLL.lua_pushstring(L, "AddTimeStampCountDownComponent: param 5 must be gameobject");
                LuaDLL.lua_error(L);
                return 1;
            }
        }

        IntPtr ud = LuaDLL.lua_touserdata(L, 1);
        GameObject gameObject = null;

        object returnObj = null;

        if (LuaStatic.GetObj(ud, out returnObj))
        {
            gameObject = (GameObject)returnObj;
        }
        else
        {
            LuaStatic.traceback(L, "Lua traceback:");
            LuaDLL.lua_error(L);
            return 1;
        }

        if (gameObject.GetComponent<UISprite>() == null)
        {
            LuaDLL.lua_pushstring(L, "AddCoolDownComponent: gameobject must have UISprite Component");
            LuaDLL.lua_error(L);
            return 1;
        }

        GameObject graySprite = null;

        if (argCount >= 5)
        {
            ud = LuaDLL.lua_touserdata(L, 5);
            returnObj = null;
            if (LuaStatic.GetObj(ud, out returnObj))
            {
                graySprite = (GameObject)returnObj;
            }
            else
            {
                LuaStatic.traceback(L, "Lua traceback:");
                LuaDLL.lua_error(L);
                return 1;
            }

            if (graySprite.GetComponent<UISprite>() == null)
            {
                LuaDLL.lua_pushstring(L, "AddCoolDownComponent: gray gameobject must have UISprite Component");
                LuaDLL.lua_error(L);
                return 1;
            }
        }

        CoolDownComponet com = gameObject.GetComponent<CoolDownComponet>();
        if (com == null)
        {
            com = gameObject.AddComponent<CoolDownComponet>();
        }

        // Both values are read with lua_tointeger, so they reach the component as ints.
        int nEndTimeStamp = LuaDLL.lua_tointeger(L, 2);
        int nTotalTime = LuaDLL.lua_tointeger(L, 3);
        bool IsForward = LuaDLL.lua_toboolean(L, 4);

        if (com != null)
        {
            // isCD false selects time-stamp mode. CDIndex is not reset, so a reused component
            // keeps its earlier index.
            com.isCD = false;
            com.EndTimeStamp = nEndTimeStamp;
            com.TotalTime = nTotalTime;
            com.IsForward = IsForward;
        }
        if (graySprite != null)
        {
            com.GraySprite = graySprite.GetComponent<UISprite>();
        }

        gameObject.SetActive(true);

        return 0;
    }

    /// <summary>
    /// Takes a GameObject, a target vector and an effect name string, and plays a DieFlyEffect on
    /// that object.
    /// </summary>
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    public static int AddDieFlyEffect(IntPtr L)
    {
        int argCount = LuaDLL.lua_gettop(L);
        if (!LuaDLL.lua_isuserdata(L, 1))
        {
            LuaDLL.lua_pushstring(L, "AddDieFlyEffect: param 1 must be gameobject");
            LuaDLL.lua_error(L);
            return 1;
        }
        if (!LuaDLL.lua_istable(L, 2))
        {
            LuaDLL.lua_pushstring(L, "AddDieFlyEffect: param 2 must be vector3");
            LuaDLL.lua_error(L);
            return 1;
        }
        if (!LuaDLL.lua_isstring(L, 3))
        {
            LuaDLL.lua_pushstring(L, "AddDieFlyEffect: param 3 must be string");
            LuaDLL.lua_error(L);
            return 1;
        }

        IntPtr ud = LuaDLL.lua_touserdata(L, 1);
        GameObject gameObject = null;

        object returnObj = null;

        if (LuaStatic.GetObj(ud, out returnObj))
        {
            gameObject = (GameObject)returnObj;
        }
        else
        {
            LuaStatic.traceback(L, "Lua traceback:");
            LuaDLL.lua_error(L);
            return 1;
        }

        // The vector is read only after the GameObject resolves, so a failed lookup never reads
        // the table.
        Vector3 FlyPos = LuaStatic.ReadVector3FromLua(L, 2);

        string _strEft = LuaDLL.lua_tostring(L, 3);

        // The component is added once and reused, and Play is called again on every call with the
        // new position and name.
        DieFlyEffect com = gameObject.GetComponent<DieFlyEffect>();
        if (com == null)
        {
            com = gameObject.AddComponent<DieFlyEffect>();
        }

        com.Play(FlyPos, _strEft);

        return 0;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    public static int EnableHudText(IntPtr L)
    {
        // The flag goes into a static field of ECObjectComponent, so the setting holds for every
        // instance rather than one object. A missing argument reads as false.
        bool bEnable = LuaDLL.lua_toboolean(L, 1);
        ECObjectComponent.EnableHudText = bEnable;
        return 0;
    }

    /// <summary>
    /// 启用文件IO调试日志
    /// </summary>
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    public static int EnableIOLog(IntPtr L)
    {
        // Passing nothing or nil turns the file-loader log off, because lua_toboolean reads them
        // as false.
        bool enabled = LuaDLL.lua_toboolean(L, 1);
        AssetUtility.FileLoader.EnableLog(enabled);
        return 0;
    }

    /// <summary>
    /// 获得文件IO日志
    /// </summary>
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    public static int GetIOLog(IntPtr L)
    {
        // Returns the current file-loader log as one Lua string.
        LuaDLL.lua_pushstring(L, AssetUtility.FileLoader.GetLog());
        return 1;
    }

    /// <summary>
    /// 切换UI调试面板
    /// </summary>
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    public static int ToggleUIDebug(IntPtr L)
    {
        // Reads no arguments; the toggle goes through the EntryPoint singleton.
        EntryPoint.Instance.ToggleUIDebug();
        return 0;
    }

    /// <summary>
    /// 启用资源管理器调试日志
    /// </summary>
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    public static int EnableResLog(IntPtr L)
    {
        // The two switches are independent: omitting the second argument turns event logging off
        // while the first still controls the resource log.
        bool resLog = LuaDLL.lua_toboolean(L, 1);
        bool eventLog = LuaDLL.lua_toboolean(L, 2);
        AssetUtility.ResourceManager.EnableLog(resLog, eventLog);
        return 0;
    }

    /// <summary>
    /// 获得资源管理器日志
    /// </summary>
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    public static int GetResLog(IntPtr L)
    {
        LuaDLL.lua_pushstring(L, AssetUtility.ResourceManager.GetLog());
        return 1;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    public static int GetAnnouncementDownloadURL(IntPtr L)
    {
        // Returns the announcement address held by the GameUpdateManager singleton as a Lua
        // string.
        LuaDLL.lua_pushstring(L, GameUpdateManager.Instance.AnnouncementAddress);
        return 1;
    }

    #region Cache Resource Management
    /// <summary>
    /// Always returns two values. On a hit they are the cached res and its asset, or nil when the
    /// entry has no asset; on a miss they are nil, nil.
    /// </summary>
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    public static int FindResCache(IntPtr L)
    {
        string resName = LuaDLL.lua_tostring(L, 1);
        ResCacheMan.entry resEntry;
        if (ResCacheMan.Instance.FindResCache(resName, out resEntry))
        {
            // Both objects are registered with the type name of res, so the asset is also pushed
            // under that name.
            string resType = resEntry.res.GetType().Name;
            LuaStatic.addGameObject2Lua(L, resEntry.res, resType);
            // Unity's Object bool conversion is false for null and for destroyed objects, so a
            // destroyed asset is returned as nil.
            if (resEntry.asset)
            {
                LuaStatic.addGameObject2Lua(L, resEntry.asset, resType);
            }
            else
            {
                LuaDLL.lua_pushnil(L);
            }
        }
        else
        {
            LuaDLL.lua_pushnil(L);
            LuaDLL.lua_pushnil(L);
        }
        return 2;
    }
    
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    public static int IsContainRes(IntPtr L)
    {
        // Pushes the boolean result of ResCacheMan.IsContainRes for the given name.
        string resName = LuaDLL.lua_tostring(L, 1);
        if (ResCacheMan.Instance.IsContainRes(resName))
        {
            LuaDLL.lua_pushboolean(L, true);
        }
        else
        {
            LuaDLL.lua_pushboolean(L, false);
        }
        return 1;
    }
    
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    public static int AddResCache(IntPtr L)
    {
        // Param 1 is the cache key, param 2 the resource userdata and param 3 an optional asset
        // userdata.
        string resName = LuaDLL.lua_tostring(L, 1);
        IntPtr ud;
        ud = LuaDLL.lua_touserdata(L, 2);
        // A zero pointer means slot 2 holds no userdata, for example nil, and the function returns
        // without adding anything to the cache.
        if (ud.ToInt64() == 0)
        {
            return 1; // nil
        }
        UnityEngine.Object resource = null;
        object returnObj = null;
        if (LuaStatic.GetObj(ud, out returnObj))
        {
            resource = (UnityEngine.Object)returnObj;
        } 
        else
        {
            LuaStatic.traceback(L, "Lua traceback:");
            LuaDLL.lua_error(L);
            return 2;
        }
        UnityEngine.Object resAsset = null;
        // An explicit nil in slot 3 stores the entry with a null asset; any other value must map
        // through GetObj or an error is raised.
        if (!LuaDLL.lua_isnil(L, 3))
        {
            ud = LuaDLL.lua_touserdata(L, 3);
            if (LuaStatic.GetObj(ud, out returnObj))
            {
                resAsset = (UnityEngine.Object)returnObj;
            }
            else
            {
                LuaStatic.traceback(L, "Lua traceback:");
                LuaDLL.lua_error(L);
                return 3;
            }
        }
        // Nothing reaches ResCacheMan until both lookups have succeeded.
        ResCacheMan.Instance.AddResCache(resName, resource, resAsset);
        return 0;
    }
    
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    public static int UpdateResCache(IntPtr L)
    {
        // The seconds value is passed straight to ResCacheMan.UpdateResCache, and the integer it
        // returns is pushed back to Lua.
        int seconds = LuaDLL.lua_tointeger(L, 1);
        int stale = ResCacheMan.Instance.UpdateResCache(seconds);
        LuaDLL.lua_pushinteger(L, stale);
        return 1;
    }
    
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    public static int RemoveAllResCache(IntPtr L)
    {
        // Clears every entry through the ResCacheMan singleton and returns nothing to Lua.
        ResCacheMan.Instance.RemoveAll();
        return 0;
    }
    
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    public static int GetResCacheCount(IntPtr L)
    {
        // Returns the singleton's current CacheCount as a Lua integer.
        int count = ResCacheMan.Instance.CacheCount;
        LuaDLL.lua_pushinteger(L, count);
        return 1;
    }

    /// <summary>
    /// Takes a GameObject and a Lua array of vector tables, and passes the points in order to
    /// ECFenceingMesh.CreateMesh for that object.
    /// </summary>
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    public static int CreateFencingMesh(IntPtr L)
    {
        IntPtr ud;
        ud = LuaDLL.lua_touserdata(L, 1);
        GameObject targetObject = null;

        object returnObj = null;
        if (LuaStatic.GetObj(ud, out returnObj))
        {
            targetObject = (UnityEngine.GameObject)returnObj;
        }
        else
        {
            LuaStatic.traceback(L, "Lua traceback:");
            LuaDLL.lua_error(L);
            return 1;
        }

        // lua_objlen gives the sequence length of the table in slot 2, and the loop maps Lua's
        // 1-based indices to the 0-based array. A table of 4 points fills pos[0] to pos[3].
        int length = LuaDLL.lua_objlen(L, 2);
        Vector3[] pos = new Vector3[length];
        for(int i = 1; i <= length; ++i)
        {
            // rawgeti pushes element i without metamethods. It is read at -1 and popped right
            // away, so the stack stays balanced and slot 2 still holds the array on the next pass.
            LuaDLL.lua_rawgeti(L, 2, i);
            pos[i - 1] = LuaStatic.ReadVector3FromLua(L, -1);
            LuaDLL.lua_pop(L, 1);
        }

        ECFenceingMesh.CreateMesh(targetObject, pos);
        return 0;
    }
    #endregion
}
