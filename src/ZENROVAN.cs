/*
 * Bridges platform results into Lua and tracks login, init and product-list state. Awake records
 * the instance, the thread and a Java class handle, then starts Init, which waits for
 * EntryPoint.Instance before setting up callback lookup, crash handling and an optional debug
 * component. Most result handlers parse a JSON message, ask ZENROVANInterface.GetCallback for the
 * registry reference stored for one event type, push that function and some string fields onto the
 * Lua stack and call it. Many then pass a summary to showAndroidToast, which goes through a second
 * registered callback. Static fields hold state across calls, and DoCoroutine relies on the
 * instance recorded by Awake.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using LuaInterface;
using System;


/// <summary>
/// All state except the inspector fields is static, so it is shared by every instance. A second
/// instance's Awake replaces _instance and starts Init again.
/// </summary>
public class ZENROVAN : MonoBehaviour {

    public enum EventID:int {

        /// <summary>
        /// Only StartGame is used in this class: onInitSuccess casts it to int and formats it as
        /// decimal text, so 1 becomes "1" for printGameEventLog.
        /// </summary>
        StartGame =1,
        SplashLogo1 =26,
        SplashLogo2 =27,
        StartCG=28,
        SkipCG=29,
        CGFinish=30,
        CheckNetwork=31,

    }
    
    /// <summary>
    /// Public fields are set in the Unity inspector. With isDebug on, Init attaches ZENROVANDebug
    /// after setup.
    /// </summary>
    public bool isVerfy = true;
    public bool isDebug = false;

    /// <summary>
    /// Starts null and is replaced as a whole by onGetProductsListSuccess. A message that fails its
    /// leading-brace check leaves the previous list in place.
    /// </summary>
    private static JsonData goodlistjson = null;
    /// <summary>
    /// Read-only view of the cached product list. It is null until the first accepted product-list
    /// message.
    /// </summary>
    public static JsonData GoodListJson
    {
        get { return goodlistjson; }
    }

    /// <summary>
    /// Created once per Awake and kept for the lifetime of the process, since the field is static.
    /// </summary>
    public static AndroidJavaClass unityPlayer = null;

    /// <summary>
    /// Awake runs on Unity's main thread, so this holds that thread's managed ID. Code can compare
    /// it with Thread.CurrentThread.ManagedThreadId to tell whether it is running on that thread.
    /// </summary>
    public static int mainThreadID;

    /// <summary>
    /// True after onInitSuccess and false after onInitFailed. It keeps its value across instances
    /// because it is static.
    /// </summary>
    private static bool isInit = false;
    /// <summary>
    /// Set true by onLoginSuccess and false by onLogoutSuccess. A switch-user success leaves it
    /// unchanged.
    /// </summary>
    private static bool isLogin = false;

    public static ZENROVAN Instance
    {
        get { return _instance; }
    }

    /// <summary>
    /// Holds the instance from the most recent Awake. It stays null until an Awake runs, and
    /// DoCoroutine dereferences it without a check.
    /// </summary>
    private static ZENROVAN _instance;

    void Awake()
    {
        // The singleton is assigned before Init starts, so Instance is already valid when the
        // coroutine first runs.
        _instance = this;
        unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        mainThreadID = System.Threading.Thread.CurrentThread.ManagedThreadId;
        // Init is an IEnumerable, not an IEnumerator, so GetEnumerator is needed to get the form
        // StartCoroutine accepts.
        StartCoroutine(Init().GetEnumerator());
    }

    void Start()
    {
              
    }

    public System.Collections.IEnumerable Init()
    {
        // Polls once per frame until EntryPoint.Instance exists, so none of the setup below runs
        // earlier than that.
        while (EntryPoint.Instance == null)
        {
            yield return null;
        }

        // Callback setup happens only after EntryPoint is present. If EntryPoint appears after
        // this Awake, setup happens at least one frame later.
        ZENROVANInterface.InitCallback();

        BuglyAgent.EnableExceptionHandler();

        // The debug component is added last, after the exception handler, and only when isDebug
        // was set in the inspector.
        if (isDebug)
            this.gameObject.AddComponent<ZENROVANDebug>();
            
    }

    public void Login(string customparams)
    {
      
    }

    public void Logout(string customparams)
    {
      

    }

    public void StartGame(string gameparams)
    {
      
    }


    public void GetProductsList()
    {
      
    }

    public void DoPay(string goodsName, int goodsNumber, string goodsId, string goodsRegisterId, double goodsPrice, string customparams,string goodsDes)
    {
      
    }


    public void doAddLocalPush(string Title, string Content, string Date, string Hour, string Min)
    {
      
    }

    public void doFirstScreen()
    {
       
    }

    public void SwitchUser()
    {
      
    }


    public void userCenter()
    {
       
    }

    public void exit()
    {
      
    }

    public string GetPustToken()
    {
        string pushtoken = string.Empty;
       
        return pushtoken;
    }

    public string GetDeviceID()
    {
        string deviceid = string.Empty;
       
        return deviceid;

    }

    public int GetBattery()
    {
        int battery = 0;
       
        return battery;

    }

    public void WebInvestigation()
    {
        
    }
    public void PathOrder()
    {
        
    }

    public void ShowPayHelp()
    {
		
    }

    public void printGameEventLog(string eventID, string remark, bool bUpdateThread = true)
    {
		
    }

    public string doSetExtData(string data,string type)
    {
        string extData = string.Empty;
       
        return extData;
    }

    public string getChannelID()
    {
        string extData = string.Empty;
       
        return extData;
    }

    public void doSaveImageToPhotoLibrary(string data)
    {
       
    }

	public void doQQVIP()
	{
		
	}

	public void callWebView(string title, int fullscreen_flag , int title_flag, string action, string customparams)
	{
		
	}
    public void clearLocalNotifications()
	{
		
	}
	public void callCustomerServiceWeb()
	{
		
	}
    public void doshare(string data)
    {
        
    }
    public void doGetImagePath(int nType, int fromType)
    {
        
    }
    public void doStartRecord()
    {
        
    }
    public void doStopRecord()
    {
        
    }
    public void doBoradcast()
    {
        
    }

    public void CancelAllLocalNotifications()
    {
        
    }


    public void doOpenRequestReview()
    {

    }

    public void doStartQRLogin(string customParams)
    {
        
    }

    /// <summary>
    /// Expects a JSON object with data, opcode, channel_id and customparams. It forwards them to
    /// the login-success Lua callback as four strings in that order.
    /// </summary>
    public void onLoginSuccess(string msg)
    {
        Debug.Log("onLoginSuccess " + msg);
        // The flag is set before parsing, so it is already true even if the message cannot be
        // read.
        isLogin = true;
        JsonData jsonobj = JsonMapper.ToObject(msg);
        string data = (string)jsonobj["data"];
        string opcode = (string)jsonobj["opcode"];
        string channelid = (string)jsonobj["channel_id"];
        string customparams = (string)jsonobj["customparams"];
        int eventid = ZENROVANInterface.Type_LoginSuccess;
        int _luaFunc = ZENROVANInterface.GetCallback(eventid);
        // LUA_NOREF means no function is registered for this event. The Lua call is then skipped,
        // but the toast below is still attempted.
        if (_luaFunc != LUAREF.LUA_NOREF)
        {

            // Reading the registry at the stored reference pushes the registered function. The
            // four strings pushed after it become its arguments, and the count given to Call
            // matches them.
            LuaDLL.lua_rawgeti(wLua.L.L, LuaIndexes.LUA_REGISTRYINDEX, _luaFunc);
            LuaDLL.lua_pushstring(wLua.L.L, data);
            LuaDLL.lua_pushstring(wLua.L.L, opcode);
            LuaDLL.lua_pushstring(wLua.L.L, channelid);
            LuaDLL.lua_pushstring(wLua.L.L, customparams);
            wLua.L.Call(4);
        }

        // The toast goes through the separate warning callback, so it shows only if that callback
        // is also registered.
        showAndroidToast("login success" + msg);
    }

    public void onLoginFailed(string msg)
    {
        Debug.Log("onLoginFailed " + msg);
        JsonData jsonobj = JsonMapper.ToObject(msg);
        string message = (string)jsonobj["message"];
        string customparams = (string)jsonobj["customparams"];
        int eventid = ZENROVANInterface.Type_LoginFailed;
        int _luaFunc = ZENROVANInterface.GetCallback(eventid);
        if (_luaFunc != LUAREF.LUA_NOREF)
        {

            LuaDLL.lua_rawgeti(wLua.L.L, LuaIndexes.LUA_REGISTRYINDEX, _luaFunc);
            LuaDLL.lua_pushstring(wLua.L.L, message);
            LuaDLL.lua_pushstring(wLua.L.L, customparams);
            wLua.L.Call(2);
        }
        showAndroidToast("login failed" + message);
    }

    /// <summary>
    /// Uses the login-failed event type, so the same Lua function gets cancellations and failures
    /// with the same (message, customparams) arguments. Unlike failure, no toast follows.
    /// </summary>
    public void onLoginCancel(string msg)
    {
        Debug.Log("onLoginCancel " + msg);
        JsonData jsonobj = JsonMapper.ToObject(msg);
        string message = (string)jsonobj["message"];
        string customparams = (string)jsonobj["customparams"];
        int eventid = ZENROVANInterface.Type_LoginFailed;
        int _luaFunc = ZENROVANInterface.GetCallback(eventid);
        if (_luaFunc != LUAREF.LUA_NOREF)
        {

            LuaDLL.lua_rawgeti(wLua.L.L, LuaIndexes.LUA_REGISTRYINDEX, _luaFunc);
            LuaDLL.lua_pushstring(wLua.L.L, message);
            LuaDLL.lua_pushstring(wLua.L.L, customparams);
            wLua.L.Call(2);
        }
    }

    public void onLogoutSuccess(string msg)
    {
        Debug.Log("onLogoutSuccess " + msg);
        // Cleared before parsing, so the logout is recorded even if the message cannot be read.
        isLogin = false;
        JsonData jsonobj = JsonMapper.ToObject(msg);
        string customparams = (string)jsonobj["customparams"];
        int eventid = ZENROVANInterface.Type_LogoutSuccess;
        int _luaFunc = ZENROVANInterface.GetCallback(eventid);
        if (_luaFunc != LUAREF.LUA_NOREF)
        {

            LuaDLL.lua_rawgeti(wLua.L.L, LuaIndexes.LUA_REGISTRYINDEX, _luaFunc);
            LuaDLL.lua_pushstring(wLua.L.L, customparams);
            wLua.L.Call(1);
        }
        showAndroidToast("logout success");
    }

    /// <summary>
    /// Passes message then customparams to the logout-failed callback, the same argument shape as
    /// login failure.
    /// </summary>
    private void onLogoutFailed(string msg)
    {
        Debug.Log("onLogoutFailed " + msg);
        JsonData jsonobj = JsonMapper.ToObject(msg);
        string message = (string)jsonobj["message"];
        string customparams = (string)jsonobj["customparams"];
        int eventid = ZENROVANInterface.Type_LogoutFailed;
        int _luaFunc = ZENROVANInterface.GetCallback(eventid);
        if (_luaFunc != LUAREF.LUA_NOREF)
        {

            LuaDLL.lua_rawgeti(wLua.L.L, LuaIndexes.LUA_REGISTRYINDEX, _luaFunc);
            LuaDLL.lua_pushstring(wLua.L.L, message);
            LuaDLL.lua_pushstring(wLua.L.L, customparams);
            wLua.L.Call(2);
        }
        showAndroidToast("logout failed" + message);
    }

    /// <summary>
    /// Reads the fields but looks up no Lua callback; the only output is the toast.
    /// </summary>
    private void onLogoutCancel(string msg)
    {
        Debug.Log("onLogoutCancel " + msg);
        JsonData jsonobj = JsonMapper.ToObject(msg);
        string message = (string)jsonobj["message"];
        string customparams = (string)jsonobj["customparams"];
        showAndroidToast("logout cancel" + message);
    }

    /// <summary>
    /// Accepts only messages whose first character is '{', then caches the parsed data field and
    /// gives its text to Lua.
    /// </summary>
    public void onGetProductsListSuccess(string msg)
    {
        Debug.Log("onGetProductsListSuccess msg" + msg);

        // Substring(0, 1) needs at least one character: an empty msg throws
        // ArgumentOutOfRangeException and a null msg throws NullReferenceException before any
        // check.
        string check = msg.Substring(0, 1);
        // For example, a message starting with '[' returns here, with no cache update, no callback
        // and no toast.
        if (check != "{")
            return;

        // The data field is turned back into text so the same content can be cached as parsed
        // JsonData and also handed to Lua as a plain string.
        string data = JsonMapper.ToObject(msg)["data"].ToString();

        // The cache is updated before the Lua call, so anything reading GoodListJson during the
        // callback sees the new list.
        goodlistjson = JsonMapper.ToObject(data);
        
        int eventid = ZENROVANInterface.Type_GetProductsListSuccess;
        int _luaFunc = ZENROVANInterface.GetCallback(eventid);
        if (_luaFunc != LUAREF.LUA_NOREF)
        {

            LuaDLL.lua_rawgeti(wLua.L.L, LuaIndexes.LUA_REGISTRYINDEX, _luaFunc);
            LuaDLL.lua_pushstring(wLua.L.L, data);
            wLua.L.Call(1);
        }
    }

    /// <summary>
    /// Sends only the message field to Lua, but the toast shows the whole raw message.
    /// </summary>
    public void onGetProductsListFailed(string msg)
    {
        Debug.Log("onGetProductsListFailed " + msg);

        JsonData jsonobj = JsonMapper.ToObject(msg);
        string message = (string)jsonobj["message"];

        int eventid = ZENROVANInterface.Type_GetProductsListFailed;
        int _luaFunc = ZENROVANInterface.GetCallback(eventid);
        if (_luaFunc != LUAREF.LUA_NOREF)
        {

            LuaDLL.lua_rawgeti(wLua.L.L, LuaIndexes.LUA_REGISTRYINDEX, _luaFunc);
            LuaDLL.lua_pushstring(wLua.L.L, message);
            wLua.L.Call(1);
        }
        showAndroidToast("GetProductsList failed " + msg);
    }

    /// <summary>
    /// The Lua callback gets the whole raw message string, not one field, so Lua code does its own
    /// parsing of the pay result.
    /// </summary>
    public void onPaySuccess(string msg)
    {
        Debug.Log("onPaySuccess " + msg);
        

        JsonData jsonobj = JsonMapper.ToObject(msg);
        
        int eventid = ZENROVANInterface.Type_PaySuccess;
        int _luaFunc = ZENROVANInterface.GetCallback(eventid);
        if (_luaFunc != LUAREF.LUA_NOREF)
        {

            LuaDLL.lua_rawgeti(wLua.L.L, LuaIndexes.LUA_REGISTRYINDEX, _luaFunc);
            LuaDLL.lua_pushstring(wLua.L.L, msg);
            wLua.L.Call(1);
        }
        showAndroidToast("onPaySuccess success " + msg);
    }

    /// <summary>
    /// Pay failure and pay cancel use separate event types, and each passes only the message field.
    /// </summary>
    public void onPayFailed(string msg)
    {
        Debug.Log("onPayFailed " + msg);
        JsonData jsonobj = JsonMapper.ToObject(msg);
        string message = (string)jsonobj["message"];
        int eventid = ZENROVANInterface.Type_PayFailed;
        int _luaFunc = ZENROVANInterface.GetCallback(eventid);
        if (_luaFunc != LUAREF.LUA_NOREF)
        {

            LuaDLL.lua_rawgeti(wLua.L.L, LuaIndexes.LUA_REGISTRYINDEX, _luaFunc);
            LuaDLL.lua_pushstring(wLua.L.L, message);
            wLua.L.Call(1);
        }
        showAndroidToast("onPayFailed " + msg);
    }

    public void onPayCancel(string msg)
    {
        Debug.Log("onPayCancel " + msg);
        JsonData jsonobj = JsonMapper.ToObject(msg);
        string message = (string)jsonobj["message"];
        int eventid = ZENROVANInterface.Type_PayCancel;
        int _luaFunc = ZENROVANInterface.GetCallback(eventid);
        if (_luaFunc != LUAREF.LUA_NOREF)
        {

            LuaDLL.lua_rawgeti(wLua.L.L, LuaIndexes.LUA_REGISTRYINDEX, _luaFunc);
            LuaDLL.lua_pushstring(wLua.L.L, message);
            wLua.L.Call(1);
        }
        showAndroidToast("onPayCancel " + msg);
    }

    /// <summary>
    /// Like pay success, this passes the raw message unchanged to the pay-history callback.
    /// </summary>
    private void onGetPayHistorySuccess(string msg)
    {
        Debug.Log("onGetPayHistorySuccess " + msg);

        JsonData jsonobj = JsonMapper.ToObject(msg);

        int eventid = ZENROVANInterface.Type_GetPayHistorySuccess;
        int _luaFunc = ZENROVANInterface.GetCallback(eventid);
        if (_luaFunc != LUAREF.LUA_NOREF)
        {

            LuaDLL.lua_rawgeti(wLua.L.L, LuaIndexes.LUA_REGISTRYINDEX, _luaFunc);
            LuaDLL.lua_pushstring(wLua.L.L, msg);
            wLua.L.Call(1);
        }
        showAndroidToast("GetPayHistory success " + msg);
    }

    /// <summary>
    /// Passes the message field to Lua, while the toast shows the full message.
    /// </summary>
    public void onGetPayHistoryFailed(string msg)
    {
        Debug.Log("onGetPayHistoryFailed " + msg);
        JsonData jsonobj = JsonMapper.ToObject(msg);
        string message = (string)jsonobj["message"];
        int eventid = ZENROVANInterface.Type_GetPayHistoryFailed;
        int _luaFunc = ZENROVANInterface.GetCallback(eventid);
        if (_luaFunc != LUAREF.LUA_NOREF)
        {

            LuaDLL.lua_rawgeti(wLua.L.L, LuaIndexes.LUA_REGISTRYINDEX, _luaFunc);
            LuaDLL.lua_pushstring(wLua.L.L, message);
            wLua.L.Call(1);
        }
        showAndroidToast("GetPayHistory failed " + msg);
    }

    /// <summary>
    /// Sets the init flag before logging, then reports the StartGame event with an empty remark and
    /// bUpdateThread set to true.
    /// </summary>
    public void onInitSuccess(string msg)
    {
        isInit = true;
        Debug.Log("onInitSuccess " + msg);
        printGameEventLog(((int)ZENROVAN.EventID.StartGame).ToString("d"), string.Empty, true);
    }

    /// <summary>
    /// Resets the init flag. No Lua callback is looked up apart from the toast's warning callback.
    /// </summary>
    private void onInitFailed(string msg)
    {
        Debug.Log("onInitFailed " + msg);
        isInit = false;
        showAndroidToast("Init failed " + msg);
    }

    /// <summary>
    /// Same four fields in the same order as onLoginSuccess but sent to the switch-user callback,
    /// and isLogin is left unchanged.
    /// </summary>
    private void onswitchUserSuccess(string msg)
    {
        Debug.Log("onswitchUserSuccess " + msg);
        JsonData jsonobj = JsonMapper.ToObject(msg);
        string data = (string)jsonobj["data"];
        string opcode = (string)jsonobj["opcode"];
        string channelid = (string)jsonobj["channel_id"];
        string customparams = (string)jsonobj["customparams"];
        int eventid = ZENROVANInterface.Type_SwitchUserSuccess;
        int _luaFunc = ZENROVANInterface.GetCallback(eventid);
        if (_luaFunc != LUAREF.LUA_NOREF)
        {

            LuaDLL.lua_rawgeti(wLua.L.L, LuaIndexes.LUA_REGISTRYINDEX, _luaFunc);
            LuaDLL.lua_pushstring(wLua.L.L, data);
            LuaDLL.lua_pushstring(wLua.L.L, opcode);
            LuaDLL.lua_pushstring(wLua.L.L, channelid);
            LuaDLL.lua_pushstring(wLua.L.L, customparams);
            wLua.L.Call(4);
        }
        showAndroidToast("switchUser Success " + msg);
    }

    /// <summary>
    /// Does no JSON parsing, so any message text is accepted and goes straight into the log and
    /// toast.
    /// </summary>
    private void onswitchUserFailed(string msg)
    {
        Debug.Log("onswitchUserFailed " + msg);
        showAndroidToast("switchUser Failed " + msg);
    }

    private void onswitchUserCancel(string msg)
    {
        Debug.Log("onswitchUserCancel " + msg);
        showAndroidToast("switchUser Cancel " + msg);
    }

    /// <summary>
    /// Token verification results only log and show a toast; no token state is kept here.
    /// </summary>
    private void onVerifyTokenSuccess(string msg)
    {
        Debug.Log("onVerifyTokenSuccess " + msg);
        showAndroidToast("VerifyToken Success " + msg);
    }

    private void onVerifyTokenFailed(string msg)
    {
        Debug.Log("onVerifyTokenFailed " + msg);
        showAndroidToast("VerifyToken Failed " + msg);
    }

    /// <summary>
    /// No Lua callback is looked up; the data, message and type fields are only joined into the
    /// toast text.
    /// </summary>
    private void onDoSetExtDataSuccess(string msg)
    {
        Debug.Log("onDoSetExtDataSuccess " + msg);
        JsonData jsonobj = JsonMapper.ToObject(msg);
        string data = (string)jsonobj["data"];
        string message = (string)jsonobj["message"];
        string type = (string)jsonobj["type"];
        showAndroidToast("[onDoSetExtDataSuccess] message ：" + message + " data :" + data + " type ：" + type);
    }

    private void onDoSetExtDataFailed(string msg)
    {
        Debug.Log("onDoSetExtDataFailed " + msg);
        JsonData jsonobj = JsonMapper.ToObject(msg);
        string data = (string)jsonobj["data"];
        string message = (string)jsonobj["message"];
        string type = (string)jsonobj["type"];
        showAndroidToast("[onDoSetExtDataFailed] message ：" + message + " data :" + data + " type ：" + type);
    }

    /// <summary>
    /// Pushes data before message, the reverse of onGetImagePathSuccess, so Lua receives (data,
    /// message).
    /// </summary>
    public void onExitSuccess(string msg)
    {
        Debug.Log("onExitSuccess " + msg);
        JsonData jsonobj = JsonMapper.ToObject(msg);
        string data = (string)jsonobj["data"];
        string message = (string)jsonobj["message"];
        int eventid = ZENROVANInterface.Type_onExitSuccess;
        int _luaFunc = ZENROVANInterface.GetCallback(eventid);
        if (_luaFunc != LUAREF.LUA_NOREF)
        {

            LuaDLL.lua_rawgeti(wLua.L.L, LuaIndexes.LUA_REGISTRYINDEX, _luaFunc);
            LuaDLL.lua_pushstring(wLua.L.L, data);
            LuaDLL.lua_pushstring(wLua.L.L, message);
            wLua.L.Call(2);
        }

        showAndroidToast("onExitSuccess " + msg);
    }

    /// <summary>
    /// Same argument order as exit success, sent to the exit-failed callback.
    /// </summary>
    private void onExitFailed(string msg)
    {
        Debug.Log("onExitFailed " + msg);
        JsonData jsonobj = JsonMapper.ToObject(msg);
        string data = (string)jsonobj["data"];
        string message = (string)jsonobj["message"];
        int eventid = ZENROVANInterface.Type_onExitFailed;
        int _luaFunc = ZENROVANInterface.GetCallback(eventid);
        if (_luaFunc != LUAREF.LUA_NOREF)
        {

            LuaDLL.lua_rawgeti(wLua.L.L, LuaIndexes.LUA_REGISTRYINDEX, _luaFunc);
            LuaDLL.lua_pushstring(wLua.L.L, data);
            LuaDLL.lua_pushstring(wLua.L.L, message);
            wLua.L.Call(2);
        }
        showAndroidToast("onExitFailed " + msg);
    }
    /// <summary>
    /// Calls a global Lua function named onMemoryWarning instead of a registered reference, passing
    /// the code as an integer.
    /// </summary>
    private void onMemoryWarning(string recode)
    {
        // Parsing comes before the log, so non-numeric text such as "low" throws FormatException
        // and nothing is logged. "2" is passed to Lua as 2.
        int ncode = int.Parse(recode);
        Debug.Log("onMemoryWarning " + recode);

        LuaDLL.lua_getglobal(wLua.L.L, "onMemoryWarning");
        // lua_getglobal always pushes a value, even nil, so each branch must remove it from the
        // stack: the call consumes it, and the else branch pops it.
        if (!LuaDLL.lua_isnil(wLua.L.L, -1))
        {
            LuaDLL.lua_pushinteger(wLua.L.L, ncode);
            // Protected call with one argument, no results and no message handler, made directly
            // through the Lua API rather than through Call.
            LuaDLL.lua_pcall(wLua.L.L, 1, 0, 0);
        }
        else
        {
            LuaDLL.lua_pop(wLua.L.L, 1);
        }
    }

    /// <summary>
    /// The three share results each use their own event type and pass only the message field.
    /// </summary>
    private void onShareSuccess(string msg)
    {
        Debug.Log("onShareSuccess " + msg);
        JsonData jsonobj = JsonMapper.ToObject(msg);
        string message = (string)jsonobj["message"];
        int eventid = ZENROVANInterface.Type_onShareSuccess;
        int _luaFunc = ZENROVANInterface.GetCallback(eventid);
        if (_luaFunc != LUAREF.LUA_NOREF)
        {

            LuaDLL.lua_rawgeti(wLua.L.L, LuaIndexes.LUA_REGISTRYINDEX, _luaFunc);
            LuaDLL.lua_pushstring(wLua.L.L, message);
            wLua.L.Call(1);
        }
        showAndroidToast("onShareSuccess" + msg);
    }
    private void onShareFailed(string msg)
    {
        Debug.Log("onShareFailed " + msg);
        JsonData jsonobj = JsonMapper.ToObject(msg);
        string message = (string)jsonobj["message"];
        int eventid = ZENROVANInterface.Type_onShareFailed;
        int _luaFunc = ZENROVANInterface.GetCallback(eventid);
        if (_luaFunc != LUAREF.LUA_NOREF)
        {

            LuaDLL.lua_rawgeti(wLua.L.L, LuaIndexes.LUA_REGISTRYINDEX, _luaFunc);
            LuaDLL.lua_pushstring(wLua.L.L, message);
            wLua.L.Call(1);
        }
        showAndroidToast("onShareFailed" + msg);
    }
    private void onShareCancel(string msg)
    {
        Debug.Log("onShareCancel " + msg);
        JsonData jsonobj = JsonMapper.ToObject(msg);
        string message = (string)jsonobj["message"];
        int eventid = ZENROVANInterface.Type_onShareCancel;
        int _luaFunc = ZENROVANInterface.GetCallback(eventid);
        if (_luaFunc != LUAREF.LUA_NOREF)
        {

            LuaDLL.lua_rawgeti(wLua.L.L, LuaIndexes.LUA_REGISTRYINDEX, _luaFunc);
            LuaDLL.lua_pushstring(wLua.L.L, message);
            wLua.L.Call(1);
        }
        showAndroidToast("onShareCancel" + msg);
    }
    /// <summary>
    /// Passes the message field alone; the success handler below adds data as a second argument.
    /// </summary>
    private void onGetImagePathFailed(string msg)
    {
        Debug.Log("onGetImagePathFailed " + msg);
        JsonData jsonobj = JsonMapper.ToObject(msg);
        string message = (string)jsonobj["message"];
        int eventid = ZENROVANInterface.Type_onGetImagePathFailed;
        int _luaFunc = ZENROVANInterface.GetCallback(eventid);
        if (_luaFunc != LUAREF.LUA_NOREF)
        {

            LuaDLL.lua_rawgeti(wLua.L.L, LuaIndexes.LUA_REGISTRYINDEX, _luaFunc);
            LuaDLL.lua_pushstring(wLua.L.L, message);
            wLua.L.Call(1);
        }
        showAndroidToast("onGetImagePathFailed" + msg);
    }
    private void onGetImagePathSuccess(string msg)
    {
        Debug.Log("onGetImagePathSuccess " + msg);
        JsonData jsonobj = JsonMapper.ToObject(msg);
        string message = (string)jsonobj["message"];
        string data = (string)jsonobj["data"];
        int eventid = ZENROVANInterface.Type_onGetImagePathSuccess;
        int _luaFunc = ZENROVANInterface.GetCallback(eventid);
        if (_luaFunc != LUAREF.LUA_NOREF)
        {

            LuaDLL.lua_rawgeti(wLua.L.L, LuaIndexes.LUA_REGISTRYINDEX, _luaFunc);
            // Argument order is message then data, so Lua receives (message, data).
            LuaDLL.lua_pushstring(wLua.L.L, message);
            LuaDLL.lua_pushstring(wLua.L.L, data);
            wLua.L.Call(2);
        }
        showAndroidToast("onGetImagePathSuccess" + msg);
    }
    /// <summary>
    /// Recording and broadcast results only log and show a toast; none of them looks up a Lua
    /// callback.
    /// </summary>
    private void onRecordStartSuccess(string msg)
    {
        Debug.Log("onRecordStartSuccess " + msg);
        JsonData jsonobj = JsonMapper.ToObject(msg);
        string message = (string)jsonobj["message"];
        showAndroidToast("onShareCancel" + msg);
    }
    private void onRecordStartFail(string msg)
    {
        Debug.Log("onRecordStartFail " + msg);
        JsonData jsonobj = JsonMapper.ToObject(msg);
        string message = (string)jsonobj["message"];
        showAndroidToast("onShareCancel" + msg);
    }
    private void onRecordStopSuccess(string msg)
    {
        Debug.Log("onRecordStopSuccess " + msg);
        JsonData jsonobj = JsonMapper.ToObject(msg);
        string message = (string)jsonobj["message"];
        showAndroidToast("onShareCancel" + msg);
    }
    private void onRecordStopFail(string msg)
    {
        Debug.Log("onRecordStopFail " + msg);
        JsonData jsonobj = JsonMapper.ToObject(msg);
        string message = (string)jsonobj["message"];
        showAndroidToast("onShareCancel" + msg);
    }
    private void onBoradcastSuccess(string msg)
    {
        Debug.Log("onBoradcastSuccess " + msg);
        showAndroidToast("onShareCancel" + msg);
    }
    private void onBoradcastFail(string msg)
    {
        Debug.Log("onBoradcastFail " + msg);
        showAndroidToast("onShareCancel" + msg);
    }
    private void onDoQuestionSuccess(string msg)
    {
        Debug.Log("onDoQuestionSuccess " + msg);
        JsonData jsonobj = JsonMapper.ToObject(msg);
        string message = (string)jsonobj["message"];
        int eventid = ZENROVANInterface.Type_onDoQuestionSuccess;
        int _luaFunc = ZENROVANInterface.GetCallback(eventid);
        if (_luaFunc != LUAREF.LUA_NOREF)
        {

            LuaDLL.lua_rawgeti(wLua.L.L, LuaIndexes.LUA_REGISTRYINDEX, _luaFunc);
            LuaDLL.lua_pushstring(wLua.L.L, message);
            wLua.L.Call(1);
        }
        showAndroidToast("onDoQuestionSuccess" + msg);
    }
    private void onDoQuestionFailed(string msg)
    {
        Debug.Log("onDoQuestionFailed " + msg);
        JsonData jsonobj = JsonMapper.ToObject(msg);
        string message = (string)jsonobj["message"];
        int eventid = ZENROVANInterface.Type_onDoQuestionFailed;
        int _luaFunc = ZENROVANInterface.GetCallback(eventid);
        if (_luaFunc != LUAREF.LUA_NOREF)
        {

            LuaDLL.lua_rawgeti(wLua.L.L, LuaIndexes.LUA_REGISTRYINDEX, _luaFunc);
            LuaDLL.lua_pushstring(wLua.L.L, message);
            wLua.L.Call(1);
        }
        showAndroidToast("onDoQuestionFailed" + msg);
    }

	/// <summary>
	/// Passes the raw message to Lua, while the failed and cancel handlers below call no Lua
	/// callback and only show a toast.
	/// </summary>
	public void oncallWebViewSuccess(string msg)
	{
		Debug.Log("oncallWebViewSuccess " + msg);
		JsonData jsonobj = JsonMapper.ToObject(msg);
		string message = (string)jsonobj["message"];
		int eventid = ZENROVANInterface.Type_onDoCallWebViewSuccess;
		int _luaFunc = ZENROVANInterface.GetCallback(eventid);
		if (_luaFunc != LUAREF.LUA_NOREF)
		{
		
			LuaDLL.lua_rawgeti(wLua.L.L, LuaIndexes.LUA_REGISTRYINDEX, _luaFunc);
			LuaDLL.lua_pushstring(wLua.L.L, msg);
			wLua.L.Call(1);
		}
		showAndroidToast("oncallWebViewSuccess" + msg);
	}
	public void oncallWebViewFailed(string msg)
	{
		Debug.Log("oncallWebViewFailed " + msg);
		JsonData jsonobj = JsonMapper.ToObject(msg);
		string message = (string)jsonobj["message"];
		showAndroidToast("oncallWebViewFailed" + msg);
	}
	public void oncallWebViewCancel(string msg)
	{
		Debug.Log("oncallWebViewCancel " + msg);
		JsonData jsonobj = JsonMapper.ToObject(msg);
		string message = (string)jsonobj["message"];
		showAndroidToast("oncallWebViewCancel" + msg);
	}
    
	/// <summary>
	/// Turns off the UI camera and sets DisableCurFilter while a web view covers the game;
	/// onWebViewClose reverses both.
	/// </summary>
	public void onWebViewOpen()
	{
		Debug.Log("onWebViewOpen ");

		UICamera curcamera = GUIRoot.GetUICamera();
		// The UI camera may be missing, so only the input filter flag changes in that case.
		if (curcamera != null)
		{
			curcamera.enabled = false;

		}
        ECGameInst.Instance.InputCtrl.DisableCurFilter = true;
	}

	/// <summary>
	/// Both settings are plain assignments, not counts, so open, open, close leaves the camera
	/// enabled and the filter off.
	/// </summary>
	public void onWebViewClose()
	{
		Debug.Log("onWebViewClose ");

		UICamera curcamera = GUIRoot.GetUICamera();
		if (curcamera != null)
		{
			curcamera.enabled = true;
		}
        ECGameInst.Instance.InputCtrl.DisableCurFilter = false;
	}

    /// <summary>
    /// Each of the three QR login results has its own event type and passes only the message field.
    /// </summary>
    private void onQRLoginSuccess(string msg)
    {
        Debug.Log("onQRLoginSuccess " + msg);
        JsonData jsonobj = JsonMapper.ToObject(msg);
        string message = (string)jsonobj["message"];
        int eventid = ZENROVANInterface.Type_onQRLoginSuccess;
        int _luaFunc = ZENROVANInterface.GetCallback(eventid);
        if (_luaFunc != LUAREF.LUA_NOREF)
        {

            LuaDLL.lua_rawgeti(wLua.L.L, LuaIndexes.LUA_REGISTRYINDEX, _luaFunc);
            LuaDLL.lua_pushstring(wLua.L.L, message);
            wLua.L.Call(1);
        }
        showAndroidToast("onQRLoginSuccess" + msg);
    }
    private void onQRLoginFailed(string msg)
    {
        Debug.Log("onQRLoginFailed " + msg);
        JsonData jsonobj = JsonMapper.ToObject(msg);
        string message = (string)jsonobj["message"];
        int eventid = ZENROVANInterface.Type_onQRLoginFailed;
        int _luaFunc = ZENROVANInterface.GetCallback(eventid);
        if (_luaFunc != LUAREF.LUA_NOREF)
        {

            LuaDLL.lua_rawgeti(wLua.L.L, LuaIndexes.LUA_REGISTRYINDEX, _luaFunc);
            LuaDLL.lua_pushstring(wLua.L.L, message);
            wLua.L.Call(1);
        }
        showAndroidToast("onQRLoginFailed" + msg);
    }
    private void onQRLoginCancel(string msg)
    {
        Debug.Log("onQRLoginCancel " + msg);
        JsonData jsonobj = JsonMapper.ToObject(msg);
        string message = (string)jsonobj["message"];
        int eventid = ZENROVANInterface.Type_onQRLoginCancel;
        int _luaFunc = ZENROVANInterface.GetCallback(eventid);
        if (_luaFunc != LUAREF.LUA_NOREF)
        {

            LuaDLL.lua_rawgeti(wLua.L.L, LuaIndexes.LUA_REGISTRYINDEX, _luaFunc);
            LuaDLL.lua_pushstring(wLua.L.L, message);
            wLua.L.Call(1);
        }
        showAndroidToast("onQRLoginCancel" + msg);
    }

    public void verifyToken(string info)
    {
        
    }

    // show the message
    public void showAndroidToast(string info)
    {
        // Text goes to the Lua callback registered for the warning event. If none is registered,
        // nothing is shown from here, although most callers have already written the message to
        // the log.
        int eventid = ZENROVANInterface.Type_ShowFailedWarning;
        int _luaFunc = ZENROVANInterface.GetCallback(eventid);
        if (_luaFunc != LUAREF.LUA_NOREF)
        {
            LuaDLL.lua_rawgeti(wLua.L.L, LuaIndexes.LUA_REGISTRYINDEX, _luaFunc);
            LuaDLL.lua_pushstring(wLua.L.L, info);
            wLua.L.Call(1);
        }
    }

    /// <summary>
    /// Runs the given coroutine to completion as a nested coroutine, then invokes onComplete.
    /// </summary>
    private IEnumerator Perform(IEnumerator coroutine, Action onComplete = null)
    {
        // A null callback is replaced by a no-op, so the call after the yield needs no null check.
        onComplete = onComplete ?? (() => { });
        // Yielding the nested coroutine suspends this one until it finishes, so onComplete runs
        // only after the whole inner sequence.
        yield return StartCoroutine(coroutine);
        onComplete();
    }

    /// <summary>
    /// Lets static code start coroutines through the singleton. It needs Awake to have run, and the
    /// work stops if that component's GameObject is disabled or destroyed.
    /// </summary>
    public static void DoCoroutine(IEnumerator coroutine, Action onComplete = null)
    {
        _instance.StartCoroutine(_instance.Perform(coroutine, onComplete));
    }
}
