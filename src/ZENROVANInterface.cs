/*
 * Exposes the ZENROVAN service to Lua. Register installs one global per static entry point, and
 * each entry point reads its arguments by stack position and forwards them to ZENROVAN.Instance.
 * Every entry point returns no Lua result when ZENROVAN.Instance is null. Functions saved in
 * callbackList, a fixed table of registry reference keys indexed by the Type_ ids, are filled by
 * ZENROVAN_SetCallBack, emptied by InitCallback and released by ZENROVAN_ClearCallBacks. Three
 * entry points push a return value directly, while ZENROVAN_GetDeviceID calls its stored callback
 * instead.
 */
using System;
using UnityEngine;

using LuaInterface;



/// <summary>
/// Static bridge between Lua and the ZENROVAN publisher service. Lua calls the ZENROVAN_* globals set
/// up by Register, and results go back through Lua functions stored per callback type in
/// callbackList.
/// </summary>
public class ZENROVANInterface
{
    /// <summary>
    /// Callback type ids used as indexes into callbackList. Each one must stay below Max_Callbacks,
    /// or ZENROVAN_SetCallBack will ignore it. Index 0 is never used because ZENROVAN_SetCallBack
    /// rejects types that are not greater than zero.
    /// </summary>
    public static int Type_LoginSuccess = 1;
    public static int Type_LoginFailed = 2;
    public static int Type_LogoutSuccess = 3;
    public static int Type_LogoutFailed = 4;
    public static int Type_GetProductsListSuccess = 5;
    public static int Type_GetProductsListFailed = 6;
    public static int Type_PaySuccess = 7;
    public static int Type_PayFailed = 8;
    public static int Type_PayCancel = 9;
    public static int Type_GetPayHistorySuccess = 10;
    public static int Type_GetPayHistoryFailed = 11;
    public static int Type_InitSuccess = 12;
    public static int Type_ShowFailedWarning = 13;
    public static int Type_GetDeviceID = 14;
    public static int Type_SwitchUserSuccess = 15;
    public static int Type_onExitSuccess = 16;
    public static int Type_onExitFailed = 17;
    public static int Type_onShareSuccess = 18;
    public static int Type_onShareFailed = 19;
    public static int Type_onShareCancel = 20;
    public static int Type_onGetImagePathSuccess = 21;
    public static int Type_onGetImagePathFailed = 22;
    public static int Type_onDoQuestionSuccess = 23;
    public static int Type_onDoQuestionFailed = 24;
    public static int Type_onQRLoginSuccess = 25;
    public static int Type_onQRLoginFailed = 26;
    public static int Type_onQRLoginCancel = 27;
    public static int Type_onDoCallWebViewSuccess = 28;
    /// <summary>
    /// 29 is the largest id that ZENROVAN_SetCallBack accepts while Max_Callbacks is 30, so a new
    /// id of 30 or more needs Max_Callbacks raised first.
    /// </summary>
    public static int Type_onDoCallWebViewFailed = 29;

    /// <summary>
    /// callbackList is sized from this value once, at class initialization. The loops in
    /// InitCallback and ZENROVAN_ClearCallBacks are also bounded by it, so the value must be
    /// changed in source and not at runtime.
    /// </summary>
    public static int Max_Callbacks = 30;

    static int[] callbackList = new int[Max_Callbacks];

    public static int GetCallback(int cbType)
    {
        // There is no range check here, so cbType must be 0 to 29 or an IndexOutOfRangeException
        // is thrown; an empty slot returns LUA_NOREF.
        return callbackList[cbType];
    }

    public static void InitCallback()
    {
        // GetCallback and ZENROVAN_ClearCallBacks treat LUA_NOREF as an empty slot, and every slot
        // holds 0 until this loop runs. Run it before any callback is set or cleared.
        for (int i = 0; i < Max_Callbacks; i++)
        {
            callbackList[i] = LUAREF.LUA_NOREF;
        }
    }

    /// <summary>
    /// Called from Lua as ZENROVAN_SetCallBack(type, fn). A non-function, or a type outside 1 to 29,
    /// is ignored without any error.
    /// </summary>
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    public static int ZENROVAN_SetCallBack(IntPtr L)
    {
        // lua_tointeger gives 0 for a missing or non-numeric type, which the cbType > 0 test then
        // rejects.
        int cbType = LuaDLL.lua_tointeger(L, 1);
        if (LuaDLL.lua_isfunction(L, 2) && cbType > 0 && cbType < (int)Max_Callbacks)
        {
            // The function is copied to the top of the stack because lua_ref stores and pops the
            // top value. The registry key it returns is what GetCallback later hands back.
            LuaDLL.lua_pushvalue(L, 2);
            callbackList[cbType] = LuaStatic.lua_ref(L, LuaIndexes.LUA_REGISTRYINDEX);
        }
        return 0;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    public static int ZENROVAN_ClearCallBacks(IntPtr L)
    {
        for (int i = 0; i < (int)Max_Callbacks; i++)
        {
            // Only filled slots are released, and each is reset to LUA_NOREF, so a second call in
            // a row releases nothing.
            if (callbackList[i] != LUAREF.LUA_NOREF)
            {
                LuaStatic.lua_unref(wLua.L.L, LuaIndexes.LUA_REGISTRYINDEX, callbackList[i]);
                callbackList[i] = LUAREF.LUA_NOREF;
            }
        }
        return 0;
    }

    //-----------------------------------------
    //登陆
    //-----------------------------------------
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    public static int ZENROVAN_Login(IntPtr L)
    {
        // Returning 0 pushes no results, so the Lua caller gets nothing back and no error when the
        // service is absent; the same guard opens every entry point below.
        if (ZENROVAN.Instance == null)
            return 0;
        
        // The id is read with lua_tostring, so a number passed from Lua arrives as its text form.
        string partner_id = LuaDLL.lua_tostring(L, 1);

        ZENROVAN.Instance.Login(partner_id);

        return 0;
    }

    //-----------------------------------------
    //登出
    //-----------------------------------------
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    public static int ZENROVAN_Logout(IntPtr L)
    {
        if (ZENROVAN.Instance == null)
            return 0;

        string partner_id = LuaDLL.lua_tostring(L, 1);

        ZENROVAN.Instance.Logout(partner_id);
        return 0;
    }

    //-----------------------------------------
    //发送游戏开始信号
    //-----------------------------------------
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    public static int ZENROVAN_StartGame(IntPtr L)
    {
        if (ZENROVAN.Instance == null)
            return 0;

        string partner_id = LuaDLL.lua_tostring(L, 1);

        ZENROVAN.Instance.StartGame(partner_id);

        return 0;
    }
    
    //-----------------------------------------
    //获取推送token
    //-----------------------------------------
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    public static int ZENROVAN_GetPushToken(IntPtr L)
    {
        if (ZENROVAN.Instance == null)
            return 0;

        // The token string is pushed as the one return value, which is why the method returns 1.
        LuaDLL.lua_pushstring(L, ZENROVAN.Instance.GetPustToken());
        return 1;
    }

    //-----------------------------------------
    //获取商品列表
    //-----------------------------------------
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    public static int ZENROVAN_GetProductsList(IntPtr L)
    {
        if (ZENROVAN.Instance == null)
            return 0;

        ZENROVAN.Instance.GetProductsList();

        return 0;
    }

    //-----------------------------------------
    //发起支付
    //-----------------------------------------
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    public static int ZENROVAN_DoPay(IntPtr L)
    {
        if (ZENROVAN.Instance == null)
            return 0;

        string product_id = LuaDLL.lua_tostring(L, 1);
        // The price is read twice, as an integer from argument 2 and as text from argument 3. Both
        // are passed on separately and are not compared here.
        Int32 check_price = LuaDLL.lua_tointeger(L, 2);
        string str_price = LuaDLL.lua_tostring(L, 3);
        string product_name = LuaDLL.lua_tostring(L, 4);
        // lua_tofloat reads argument 5 as a floating value held in a double; it is the only
        // fractional argument of the seven.
        double receive_virtual_price = LuaDLL.lua_tofloat(L, 5);
        string context_name = LuaDLL.lua_tostring(L, 6);
        string developer_payload = LuaDLL.lua_tostring(L, 7);

        // The seven arguments are forwarded in the same order they were read, 1 through 7.
        ZENROVAN.Instance.DoPay(product_id, check_price, str_price, product_name, receive_virtual_price, context_name, developer_payload);

        return 0;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    public static int ZENROVAN_DoAddLocalPush(IntPtr L)
    {
        if (ZENROVAN.Instance == null)
            return 0;

        string optionKey = LuaDLL.lua_tostring(L, 1);
        string pushTitle = LuaDLL.lua_tostring(L, 2);
        string pushMessage = LuaDLL.lua_tostring(L, 3);
        string soundName = LuaDLL.lua_tostring(L, 4);
        // The timestamp stays a string, so its format is not checked before doAddLocalPush
        // receives it.
        string timestamp = LuaDLL.lua_tostring(L, 5);

        ZENROVAN.Instance.doAddLocalPush(optionKey, pushTitle, pushMessage, soundName, timestamp);

        return 0;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    public static int ZENROVAN_ClearLocalNotifications(IntPtr L)
    {
        if (ZENROVAN.Instance == null)
            return 0;

        ZENROVAN.Instance.clearLocalNotifications();

        return 0;
    }



    
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    public static int ZENROVAN_CallCustomerServiceWeb(IntPtr L)
    {
        if (ZENROVAN.Instance == null)
            return 0;
        
        ZENROVAN.Instance.callCustomerServiceWeb();

        return 0;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    public static int ZENROVAN_CallWebView(IntPtr L)
    {
        if (ZENROVAN.Instance == null)
            return 0;

        string url = LuaDLL.lua_tostring(L, 1);
        int height = LuaDLL.lua_tointeger(L, 2);
        int width = LuaDLL.lua_tointeger(L, 3);
        string title = LuaDLL.lua_tostring(L, 4);
        string option = LuaDLL.lua_tostring(L, 5);

        // Arguments 2 and 3 reach callWebView as height then width, in the order they were read.
        ZENROVAN.Instance.callWebView(url, height, width, title, option);

        return 0;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    public static int ZENROVAN_CancelAllLocalNotifications(IntPtr L)
    {
        if (ZENROVAN.Instance == null)
            return 0;

        ZENROVAN.Instance.CancelAllLocalNotifications();

        return 0;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    public static int ZENROVAN_DoSetExtData(IntPtr L)
    {
        if (ZENROVAN.Instance == null)
            return 0;

        string channel_id = LuaDLL.lua_tostring(L, 1);
        string jsonstring = LuaDLL.lua_tostring(L, 2);

        string ret = ZENROVAN.Instance.doSetExtData(channel_id, jsonstring);
        // The string that doSetExtData returns is pushed as the single Lua return value.
        LuaDLL.lua_pushstring(L, ret);
        return 1;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    public static int ZENROVAN_DoFirstScreen(IntPtr L)
    {
        if (ZENROVAN.Instance == null)
            return 0;

        ZENROVAN.Instance.doFirstScreen();

        return 0;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    public static int ZENROVAN_GetDeviceID(IntPtr L)
    {
        if (ZENROVAN.Instance == null)
            return 0;

        // The ID is not returned to Lua directly; it is handed to the function stored for
        // Type_GetDeviceID before this call returns.
        string deviceInfo = ZENROVAN.Instance.GetDeviceID();

        int cbtype = (int)Type_GetDeviceID;
        int cbRef = GetCallback(cbtype);

        // When no callback is stored, the ID is dropped and Lua receives nothing.
        if (cbRef != LUAREF.LUA_NOREF)
        {
            // The function is pushed first and its one argument after it, the order a Lua call
            // needs. Both go on the state held by wLua.L rather than on L.
            LuaDLL.lua_rawgeti(wLua.L.L, LuaIndexes.LUA_REGISTRYINDEX, cbRef);
            LuaDLL.lua_pushstring(wLua.L.L, deviceInfo);
            wLua.L.Call(1);
        }

        return 0;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    public static int ZENROVAN_GetBattery(IntPtr L)
    {
        if (ZENROVAN.Instance == null)
            return 0;

        int pct = ZENROVAN.Instance.GetBattery();

        // lua_pushnumber takes a double, so an int result of 80 reaches Lua as the number 80.
        LuaDLL.lua_pushnumber(L, pct);

        return 1;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    public static int ZENROVAN_WebInvestigation(IntPtr L)
    {
        if (ZENROVAN.Instance == null)
            return 0;

        ZENROVAN.Instance.WebInvestigation();

        return 0;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    public static int ZENROVAN_DoShare(IntPtr L)
    {
        if (ZENROVAN.Instance == null)
            return 0;

        // The platform text is passed on as is and is not checked against any list here.
        string platform = LuaDLL.lua_tostring(L, 1);
        ZENROVAN.Instance.doshare(platform);
        return 0;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    public static int ZENROVAN_DoStartRecord(IntPtr L)
    {
        if (ZENROVAN.Instance == null)
            return 0;

        // Start and stop are separate calls and no recording state is kept in this class, so
        // pairing them is up to the Lua caller.
        ZENROVAN.Instance.doStartRecord();
        return 0;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    public static int ZENROVAN_DoStopRecord(IntPtr L)
    {
        if (ZENROVAN.Instance == null)
            return 0;

        ZENROVAN.Instance.doStopRecord();
        return 0;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    public static int ZENROVAN_PathOrder(IntPtr L)
    {
        if (ZENROVAN.Instance == null)
            return 0;

        ZENROVAN.Instance.PathOrder();
        return 0;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    public static int ZENROVAN_ShowPayHelp(IntPtr L)
    {
        if (ZENROVAN.Instance == null)
            return 0;

        ZENROVAN.Instance.ShowPayHelp();

        return 0;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    public static int ZENROVAN_SwitchUser(IntPtr L)
    {
        if (ZENROVAN.Instance == null)
            return 0;

        ZENROVAN.Instance.SwitchUser();

        return 0;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    public static int ZENROVAN_Exit(IntPtr L)
    {
        if (ZENROVAN.Instance == null)
            return 0;

        ZENROVAN.Instance.exit();

        return 0;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    public static int ZENROVAN_UserCenter(IntPtr L)
    {
        if (ZENROVAN.Instance == null)
            return 0;

        ZENROVAN.Instance.userCenter();

        return 0;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    public static int ZENROVAN_PrintGameEventLog(IntPtr L)
    {
        if (ZENROVAN.Instance == null)
            return 0;

        string eventName = LuaDLL.lua_tostring(L, 1);
        string titleLeft = LuaDLL.lua_tostring(L, 2);

        // The two strings are forwarded in the order read: the event name, then the second text.
        ZENROVAN.Instance.printGameEventLog(eventName, titleLeft);

        return 0;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    public static int ZENROVAN_DoGetImagePath(IntPtr L)
    {
        if (ZENROVAN.Instance == null)
            return 0;

        // Width is argument 1 and height is argument 2, which is the opposite order from
        // ZENROVAN_CallWebView.
        int width = LuaDLL.lua_tointeger(L, 1);
        int height = LuaDLL.lua_tointeger(L, 2);

        ZENROVAN.Instance.doGetImagePath(width, height);

        return 0;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    public static int ZENROVAN_DoOpenRequestReview(IntPtr L)
    {
        if (ZENROVAN.Instance == null)
            return 0;

        ZENROVAN.Instance.doOpenRequestReview();

        return 0;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    public static int ZENROVAN_DoStartQRLogin(IntPtr L)
    {
        if (ZENROVAN.Instance == null)
            return 0;

        // The API version is passed on as text without any check here.
        string apiversion = LuaDLL.lua_tostring(L, 1);

        ZENROVAN.Instance.doStartQRLogin(apiversion);

        return 0;
    }
    
    /// <summary>
    /// Each pair pushes an entry point and stores it as a global named after its method, so Lua
    /// calls for example ZENROVAN_Login(partner_id). A method left off this list cannot be reached
    /// from Lua.
    /// </summary>
    public static void Register(IntPtr L)
    {
        LuaDLL.lua_pushstdcallcfunction(L, ZENROVAN_SetCallBack);
        LuaDLL.lua_setfield(L, LuaIndexes.LUA_GLOBALSINDEX, "ZENROVAN_SetCallBack");

        LuaDLL.lua_pushstdcallcfunction(L, ZENROVAN_ClearCallBacks);
        LuaDLL.lua_setfield(L, LuaIndexes.LUA_GLOBALSINDEX, "ZENROVAN_ClearCallBacks");

        LuaDLL.lua_pushstdcallcfunction(L, ZENROVAN_Login);
        LuaDLL.lua_setfield(L, LuaIndexes.LUA_GLOBALSINDEX, "ZENROVAN_Login");

        LuaDLL.lua_pushstdcallcfunction(L, ZENROVAN_Logout);
        LuaDLL.lua_setfield(L, LuaIndexes.LUA_GLOBALSINDEX, "ZENROVAN_Logout");

        LuaDLL.lua_pushstdcallcfunction(L, ZENROVAN_StartGame);
        LuaDLL.lua_setfield(L, LuaIndexes.LUA_GLOBALSINDEX, "ZENROVAN_StartGame");

        LuaDLL.lua_pushstdcallcfunction(L, ZENROVAN_GetPushToken);
        LuaDLL.lua_setfield(L, LuaIndexes.LUA_GLOBALSINDEX, "ZENROVAN_GetPushToken");

        LuaDLL.lua_pushstdcallcfunction(L, ZENROVAN_GetProductsList);
        LuaDLL.lua_setfield(L, LuaIndexes.LUA_GLOBALSINDEX, "ZENROVAN_GetProductsList");

        LuaDLL.lua_pushstdcallcfunction(L, ZENROVAN_DoPay);
        LuaDLL.lua_setfield(L, LuaIndexes.LUA_GLOBALSINDEX, "ZENROVAN_DoPay");

        LuaDLL.lua_pushstdcallcfunction(L, ZENROVAN_DoAddLocalPush);
        LuaDLL.lua_setfield(L, LuaIndexes.LUA_GLOBALSINDEX, "ZENROVAN_DoAddLocalPush");

        LuaDLL.lua_pushstdcallcfunction(L, ZENROVAN_DoFirstScreen);
        LuaDLL.lua_setfield(L, LuaIndexes.LUA_GLOBALSINDEX, "ZENROVAN_DoFirstScreen");

        LuaDLL.lua_pushstdcallcfunction(L, ZENROVAN_GetDeviceID);
        LuaDLL.lua_setfield(L, LuaIndexes.LUA_GLOBALSINDEX, "ZENROVAN_GetDeviceID");

        LuaDLL.lua_pushstdcallcfunction(L, ZENROVAN_SwitchUser);
        LuaDLL.lua_setfield(L, LuaIndexes.LUA_GLOBALSINDEX, "ZENROVAN_SwitchUser");

        LuaDLL.lua_pushstdcallcfunction(L, ZENROVAN_Exit);
        LuaDLL.lua_setfield(L, LuaIndexes.LUA_GLOBALSINDEX, "ZENROVAN_Exit");

        LuaDLL.lua_pushstdcallcfunction(L, ZENROVAN_UserCenter);
        LuaDLL.lua_setfield(L, LuaIndexes.LUA_GLOBALSINDEX, "ZENROVAN_UserCenter");

        LuaDLL.lua_pushstdcallcfunction(L, ZENROVAN_PrintGameEventLog);
        LuaDLL.lua_setfield(L, LuaIndexes.LUA_GLOBALSINDEX, "ZENROVAN_PrintGameEventLog");

        LuaDLL.lua_pushstdcallcfunction(L, ZENROVAN_ClearLocalNotifications);
        LuaDLL.lua_setfield(L, LuaIndexes.LUA_GLOBALSINDEX, "ZENROVAN_ClearLocalNotifications");

        LuaDLL.lua_pushstdcallcfunction(L, ZENROVAN_CallCustomerServiceWeb);
        LuaDLL.lua_setfield(L, LuaIndexes.LUA_GLOBALSINDEX, "ZENROVAN_CallCustomerServiceWeb");

        LuaDLL.lua_pushstdcallcfunction(L, ZENROVAN_CallWebView);
        LuaDLL.lua_setfield(L, LuaIndexes.LUA_GLOBALSINDEX, "ZENROVAN_CallWebView");

        LuaDLL.lua_pushstdcallcfunction(L, ZENROVAN_CancelAllLocalNotifications);
        LuaDLL.lua_setfield(L, LuaIndexes.LUA_GLOBALSINDEX, "ZENROVAN_CancelAllLocalNotifications");

        LuaDLL.lua_pushstdcallcfunction(L, ZENROVAN_DoSetExtData);
        LuaDLL.lua_setfield(L, LuaIndexes.LUA_GLOBALSINDEX, "ZENROVAN_DoSetExtData");

        LuaDLL.lua_pushstdcallcfunction(L, ZENROVAN_GetBattery);
        LuaDLL.lua_setfield(L, LuaIndexes.LUA_GLOBALSINDEX, "ZENROVAN_GetBattery");

        LuaDLL.lua_pushstdcallcfunction(L, ZENROVAN_WebInvestigation);
        LuaDLL.lua_setfield(L, LuaIndexes.LUA_GLOBALSINDEX, "ZENROVAN_WebInvestigation");

        LuaDLL.lua_pushstdcallcfunction(L, ZENROVAN_DoShare);
        LuaDLL.lua_setfield(L, LuaIndexes.LUA_GLOBALSINDEX, "ZENROVAN_DoShare");

        LuaDLL.lua_pushstdcallcfunction(L, ZENROVAN_DoStartRecord);
        LuaDLL.lua_setfield(L, LuaIndexes.LUA_GLOBALSINDEX, "ZENROVAN_DoStartRecord");

        LuaDLL.lua_pushstdcallcfunction(L, ZENROVAN_DoStopRecord);
        LuaDLL.lua_setfield(L, LuaIndexes.LUA_GLOBALSINDEX, "ZENROVAN_DoStopRecord");

        LuaDLL.lua_pushstdcallcfunction(L, ZENROVAN_PathOrder);
        LuaDLL.lua_setfield(L, LuaIndexes.LUA_GLOBALSINDEX, "ZENROVAN_PathOrder");

        LuaDLL.lua_pushstdcallcfunction(L, ZENROVAN_ShowPayHelp);
        LuaDLL.lua_setfield(L, LuaIndexes.LUA_GLOBALSINDEX, "ZENROVAN_ShowPayHelp");

        LuaDLL.lua_pushstdcallcfunction(L, ZENROVAN_DoGetImagePath);
        LuaDLL.lua_setfield(L, LuaIndexes.LUA_GLOBALSINDEX, "ZENROVAN_DoGetImagePath");

        LuaDLL.lua_pushstdcallcfunction(L, ZENROVAN_DoOpenRequestReview);
        LuaDLL.lua_setfield(L, LuaIndexes.LUA_GLOBALSINDEX, "ZENROVAN_DoOpenRequestReview");

        LuaDLL.lua_pushstdcallcfunction(L, ZENROVAN_DoStartQRLogin);
        LuaDLL.lua_setfield(L, LuaIndexes.LUA_GLOBALSINDEX, "ZENROVAN_DoStartQRLogin");
    }
}
