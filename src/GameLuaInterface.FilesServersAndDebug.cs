/*
 * Static functions that Lua scripts call through the LuaCSFunction binding, grouped around file
 * access, directory-server queries, HTTP download and upload, local texture loading and debug or
 * profiler reporting. Most read their arguments from fixed positions on the Lua stack at L, call
 * into game singletons or .NET file APIs, push their results and return how many values they
 * pushed. The asynchronous functions store the Lua callback in the registry and start a coroutine
 * on EntryPoint.Instance. Once the WWW request finishes, that coroutine fetches and unreferences
 * the callback and calls it through wLua.L. The debug helpers write their reports as text files
 * under EntryPoint.Instance.AssetsPath.
 */
using UnityEngine;
using System;
using System.Security;
using System.Text;
using LuaInterface;

public partial class GameLuaInterface
{
    /// <summary>
    /// Takes a path and an integer timestamp and returns no values to Lua. A failure, such as a
    /// missing file or a denied write, is only logged as a warning, so the script cannot tell
    /// whether the time was changed.
    /// </summary>
    [MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
    public static int SetFileLastAccessTime(System.IntPtr L)
    {
        if (!LuaInterface.LuaDLL.lua_isstring(L, 1))
        {
            LuaInterface.LuaDLL.lua_pushstring(L, "SetFileLastAccessTime: param 1 must be string");
            LuaInterface.LuaDLL.lua_error(L);
            return 1;
        }

        if (!LuaInterface.LuaDLL.lua_isnumber(L, 2))
        {
            LuaInterface.LuaDLL.lua_pushstring(L, "SetFileLastAccessTime: param 2 must be number");
            LuaInterface.LuaDLL.lua_error(L);
            return 1;
        }

        string path = LuaInterface.LuaDLL.lua_tostring(L, 1);
        int timestamp = LuaInterface.LuaDLL.lua_tointeger(L, 2);
        // The integer is turned into a DateTime by the game's time manager rather than by a fixed
        // epoch here, so the conversion matches whatever GetTimeStampDateTime uses.
        System.DateTime last = ECGameInst.Instance.TimeMgr.GetTimeStampDateTime(timestamp);

        try
        {
            System.IO.File.SetLastAccessTime(path, last);
        }
        catch (Exception ex)
        {
            Debug.LogWarning(ex.Message);
            return 0;
        }
        
        return 0;
    }

    /// <summary>
    /// Returns the last access time as whole seconds since ECTimeManager.LocalEpoch. Any failure,
    /// including a missing file, pushes 0, so callers cannot tell a failure apart from a time
    /// exactly at the epoch.
    /// </summary>
    [MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
    public static int GetFileLastAccessTime(System.IntPtr L)
    {
        if (!LuaInterface.LuaDLL.lua_isstring(L, 1))
        {
            LuaInterface.LuaDLL.lua_pushstring(L, "GetFileLastAccessTime: param 1 must be string");
            LuaInterface.LuaDLL.lua_error(L);
            return 1;
        }

        string path = LuaInterface.LuaDLL.lua_tostring(L, 1);
        System.DateTime dt;
        try
        {
            // The explicit existence check sends a missing file down the same catch path as other
            // IO errors, so it also yields 0.
            if (!System.IO.File.Exists(path))
                throw new System.IO.FileNotFoundException("file not found: " + path);
            dt = System.IO.File.GetLastAccessTime(path);
        }
        catch (Exception ex)
        {
            Debug.LogWarning(ex.Message);
            LuaInterface.LuaDLL.lua_pushinteger(L, 0);
            return 1;
        }

        // Subtracting the epoch and truncating to int drops fractions of a second: an access 90.7
        // seconds after LocalEpoch is pushed as 90.
        int time_stamp = (int)(dt - ECTimeManager.LocalEpoch).TotalSeconds;
        LuaInterface.LuaDLL.lua_pushinteger(L, time_stamp);
        return 1;
    }

    /// <summary>
    /// Pushes true only when the path names an existing file. File.Exists does not count
    /// directories and returns false instead of throwing on bad paths.
    /// </summary>
    [MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
    public static int IsFileExist(System.IntPtr L)
    {
        if (!LuaInterface.LuaDLL.lua_isstring(L, 1))
        {
            LuaInterface.LuaDLL.lua_pushstring(L, "IsFileExist: param 1 must be string(path)");
            LuaInterface.LuaDLL.lua_error(L);
            return 1;
        }

        string path = LuaInterface.LuaDLL.lua_tostring(L, 1);
        bool ret = System.IO.File.Exists(path);

        LuaInterface.LuaDLL.lua_pushboolean(L, ret);
        return 1;
    }
    
    /// <summary>
    /// Pushes the server list string held by the DirClient singleton, or nil while that instance
    /// returns null.
    /// </summary>
    [MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
    public static int GetServerList(System.IntPtr L)
    {
        string t = LANRAREL.DirClient.GetInstance().GetServerList();
        if (t != null)
        {
            LuaInterface.LuaDLL.lua_pushstring(L, t);
            return 1;
        }
        
        LuaInterface.LuaDLL.lua_pushnil(L);
        return 1;
    }

    /// <summary>
    /// Reads the "address" and "port" attributes of the dir_server platform config entry and hands
    /// them to DirClient.RequestInfo.
    /// </summary>
    [MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
    public static int RequestDirInfo(System.IntPtr L)
    {
        SecurityElement se = PlatformConfig.GetConfig("dir_server");
		string address = se.Attributes["address"].ToString();
		// Convert.ToInt32 throws if the port attribute is not a decimal integer, so the config
		// value must be numeric.
		int port = System.Convert.ToInt32(se.Attributes["port"].ToString());
        LANRAREL.DirClient.RequestInfo(address, port);

        return 1;
    }

    /// <summary>
    /// Pushes the DirClient version string, or nil while the DirClient instance has none, using the
    /// same pattern as GetServerList.
    /// </summary>
    [MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
    public static int GetDirVersion(System.IntPtr L)
    {
        string t = LANRAREL.DirClient.GetInstance().GetVersion();
        if (t != null)
        {
            LuaInterface.LuaDLL.lua_pushstring(L, t);
            return 1;
        }
        LuaInterface.LuaDLL.lua_pushnil(L);
        return 1;
    }

    /// <summary>
    /// Returns a new table whose element 1 is the locally stored resource version. For example, a
    /// loaded ver of 42 gives the Lua value {42}.
    /// </summary>
    [MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
    public static int GetLocalResourceVersion(System.IntPtr L)
    {
        PatcherSpace.Patcher.VersionInfo version = PatcherSpace.Patcher.instance().loadLocalVersion();

        LuaInterface.LuaDLL.lua_newtable(L);

        LuaInterface.LuaDLL.lua_pushinteger(L, version.ver) ;
        // lua_rawseti assigns the integer on top of the stack to index 1 of the table just below
        // it and pops it, leaving only the table to return.
        LuaInterface.LuaDLL.lua_rawseti(L, -2, 1);
        return 1;
    }

    [MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
    public static int IsNoResourceUpdate(System.IntPtr L)
    {
        LuaInterface.LuaDLL.lua_pushboolean(L, EntryPoint.Instance.IsNoResourceUpdate());
        return 1;
    }

    /// <summary>
    /// Reads a whole file through AFileWrapper instead of System.IO, so the path is resolved the
    /// way that wrapper resolves it. The result is a Lua string, or nil when the wrapper returns
    /// null.
    /// </summary>
    [MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
    public static int ReadFileAllContent(System.IntPtr L)
    {
        if (!LuaInterface.LuaDLL.lua_isstring(L, 1))
        {
            LuaInterface.LuaDLL.lua_pushstring(L, "ReadFileAllContent: #1 param must be string");
            LuaInterface.LuaDLL.lua_error(L);
            return 0;
        }

        string path = LuaInterface.LuaDLL.lua_tostring(L, 1);
        byte[] b = AFileWrapper.af_ReadFileAllBytes(path);

        if (b != null)
        {
            // lua_pushlstring uses the explicit byte length, so binary content containing zero
            // bytes reaches Lua intact.
            LuaInterface.LuaDLL.lua_pushlstring(L, b, b.Length);
            return 1;
        }
        else
        {
            LuaInterface.LuaDLL.lua_pushnil(L);
            return 1;
        }
    }

    /// <summary>
    /// Deletes the file named by argument 1 and returns nothing. Exceptions are logged and not
    /// reported back to Lua.
    /// </summary>
    [MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
    public static int DeleteFile(System.IntPtr L)
    {
        string path = LuaInterface.LuaDLL.lua_tostring(L, 1);
        try
        {
            System.IO.File.Delete(path);
        }
        catch (Exception ex)
        {
            Debug.LogWarning(ex.Message);
            return 0;
        }

        return 0;
    }

    /// <summary>
    /// True when either the pack debug directory or the streaming-asset debug directory exists on
    /// disk.
    /// </summary>
    [MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
    public static int HasDebugPath(System.IntPtr L)
    {
        bool pack_debug = System.IO.Directory.Exists(AFileWrapper.PckDebugDir);
        bool resource_debug = System.IO.Directory.Exists(StreamingAssetHelper.DebugDir);

        LuaInterface.LuaDLL.lua_pushboolean(L, pack_debug || resource_debug);
        return 1;
    }

    [MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
    public static int IsiOSOfficial(System.IntPtr L)
    {
        LuaInterface.LuaDLL.lua_pushboolean(L, EntryPoint.Instance.isiOSOfficial);
        return 1;
    }

    [MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
    public static int IsOfficialEvaluation(System.IntPtr L)
    {
        LuaInterface.LuaDLL.lua_pushboolean(L, EntryPoint.Instance.OfficialEvaluation);
        return 1;
    }

    /// <summary>
    /// Passes the Lua state itself to the profiler record so that it can read its own arguments
    /// from the stack.
    /// </summary>
    [MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
    public static int InitProfilerRecord(System.IntPtr L)
    {
        QProfilerRecord.GetInstance().InitProfilerRecord(L);
        return 0;
    }

    /// <summary>
    /// The following counter functions each push one integer taken from a QProfilerRecord static
    /// getter, with no arguments read.
    /// </summary>
    [MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
    public static int GetGlobalTimerCount(System.IntPtr L)
    {
        LuaInterface.LuaDLL.lua_pushinteger(L, QProfilerRecord.GetGlobalTimerCount());
        return 1;
    }

    [MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
    public static int GetGlobalLateTimerCount(System.IntPtr L)
    {
        LuaInterface.LuaDLL.lua_pushinteger(L, QProfilerRecord.GetGlobalLateTimerCount());
        return 1;
    }

    [MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
    public static int GetBindUserdataCount(System.IntPtr L)
    {
        LuaInterface.LuaDLL.lua_pushinteger(L, QProfilerRecord.GetBindUserdataCount());
        return 1;
    }

    [MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
    public static int GetCurrentResCacheCount(System.IntPtr L)
    {
        LuaInterface.LuaDLL.lua_pushinteger(L, QProfilerRecord.GetCurrentResCacheCount());
        return 1;
    }

    [MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
    public static int GetCurrentFxCacheCount(System.IntPtr L)
    {
        LuaInterface.LuaDLL.lua_pushinteger(L, QProfilerRecord.GetCurrentFxCacheCount());
        return 1;
    }

    [MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
    public static int GetCurrentECOCCount(System.IntPtr L)
    {
        LuaInterface.LuaDLL.lua_pushinteger(L, QProfilerRecord.GetCurrentECOCCount());
        return 1;
    }

    /// <summary>
    /// Reads the flag from the top of the stack rather than from argument 1. With a single argument
    /// these are the same slot.
    /// </summary>
    [MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
    public static int QProfilerStart(System.IntPtr L)
    {
        bool enable = LuaInterface.LuaDLL.lua_toboolean(L, -1);
        QProfilerUtil.Instance().QProfilerStart(enable);
        return 0;
    }

    [MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
    public static int QProfilerStop(System.IntPtr L)
    {
        QProfilerUtil.Instance().QProfilerStop();
        return 0;
    }

    /// <summary>
    /// Sets the heightmap pixel error on the active terrain only. When no terrain is active, the
    /// value is read and ignored.
    /// </summary>
    [MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
    public static int SetTerrainPixelError(System.IntPtr L)
    {
        float errorValue = LuaInterface.LuaDLL.lua_tofloat(L, 1);
        Terrain terrain = Terrain.activeTerrain;
        if (terrain != null)
        {
            terrain.heightmapPixelError = errorValue;
        }
        return 0;
    }

    /// <summary>
    /// Hashes argument 1 as raw bytes and pushes the digest as hex with no separators. BitConverter
    /// gives "0A-FF" for the bytes 0x0A 0xFF, and removing the dashes yields "0AFF". A non-string
    /// argument gives nil.
    /// </summary>
    [MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
    public static int md5(System.IntPtr L)
    {
        byte[] t = LuaInterface.LuaDLL.lua_tolstring(L, 1);
        if (t == null)
        {
            LuaInterface.LuaDLL.lua_pushnil(L);
            return 1;
        }

        // The hasher is created once on first use and then kept in m_md5 for later calls.
        if (m_md5 == null)
        {
            m_md5 = ObveTec.Crypto.MD5.Create();
        }
        string str = BitConverter.ToString(m_md5.ComputeHash(t)).Replace("-", string.Empty).ToUpper();
        LuaInterface.LuaDLL.lua_pushstring(L, str);
        return 1;
    }

    /// <summary>
    /// Pushes the integer result of AFileWrapper.gifConvertPng for the given input path. The
    /// meaning of the value is defined by that wrapper.
    /// </summary>
    [MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
    public static int gifConvertPng(System.IntPtr L)
    {
        string inputPath = LuaInterface.LuaDLL.lua_tostring(L, 1);
        
        int ret = AFileWrapper.gifConvertPng(inputPath);
        LuaInterface.LuaDLL.lua_pushinteger(L, ret);
        return 1;
    }

    [MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
    public static int GetSpecialRegion(System.IntPtr L)
    {
        LuaInterface.LuaDLL.lua_pushstring(L, PlatformConfig.GetSpecialRegion());
        return 1;
    }

    /// <summary>
    /// Counts resource-cache entries whose asset is a Texture. The is-test also matches subclasses
    /// such as Texture2D.
    /// </summary>
    [MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
    public static int getTextureAssetCacheCount(System.IntPtr L)
    {
        int count = AssetUtility.ResourceManager.GetResourceCacheCount((UnityEngine.Object asset) => {
            return asset is UnityEngine.Texture;
        });

        LuaInterface.LuaDLL.lua_pushnumber(L, count);

        return 1;
    }

    /// <summary>
    /// Waits for the download and then calls the stored Lua callback once with (success, url,
    /// filename, ByteArray or nil).
    /// </summary>
    static System.Collections.IEnumerator downLoadCoroutine(WWW www, string url, string filename, int callbackRef)
    {
        yield return www;

        System.IntPtr L = wLua.L.L;
        // The callback is fetched and then its registry reference is released immediately, so the
        // reference is freed even when the callback slot turns out to be nil.
        LuaInterface.LuaDLL.lua_rawgeti(L, LuaInterface.LuaIndexes.LUA_REGISTRYINDEX, callbackRef);
        LuaInterface.LuaStatic.lua_unref(L, LuaInterface.LuaIndexes.LUA_REGISTRYINDEX, callbackRef);
        if (LuaInterface.LuaDLL.lua_isnil(L, -1))
        {
            LuaInterface.LuaDLL.lua_pop(L, 1);
        }
        else
        {
            // A request counts as successful only if it has finished and reported no error text. A
            // failed disk write below can still turn success back to false.
            bool noerror = string.IsNullOrEmpty(www.error);
            bool success = (www.isDone) && noerror;
            if (success)
            {
                try
                {
                    // FileMode.Create truncates an existing file, so the downloaded bytes fully
                    // replace the old content.
                    System.IO.FileStream fs = System.IO.File.Open(filename, System.IO.FileMode.Create);
                    if (fs == null)
                    {
                        success = false;
                        Debug.Log("download failed to create file:" + filename);
                    }
                    else
                    {
                        fs.Write(www.bytes, 0, www.bytes.Length);
                        fs.Close();
                    }
                }
                catch (System.Exception e)
                {
                    Debug.Log("download exception:" + e.ToString());
                    success = false;
                }
            }
            LuaInterface.LuaDLL.lua_pushboolean(L, success);
            LuaInterface.LuaDLL.lua_pushstring(L, url);
            LuaInterface.LuaDLL.lua_pushstring(L, filename);
            if (success)
            {
                // The bytes are wrapped in a ByteArray userdata so that Lua receives the payload
                // even though it has also been saved to disk.
                ByteArray ba = new ByteArray(www.bytes);
                LuaInterface.LuaStatic.addGameObject2Lua(L, ba, "ByteArray");
            }
            else
            {
                Debug.Log(url + "  download error:" + www.isDone + "  " + www.error);
                LuaInterface.LuaDLL.lua_pushnil(L);
            }
            // Four arguments are on the stack above the callback: success, url, filename and the
            // ByteArray or nil.
            wLua.L.Call(4);
        }
    }

    /// <summary>
    /// Arguments are the url, a target filename and a completion function. It pushes true once the
    /// coroutine has started, or false if the WWW constructor throws.
    /// </summary>
    [MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
    public static int downLoadUrl(System.IntPtr L)
    {
        if (!LuaInterface.LuaDLL.lua_isstring(L, 1))
        {
            LuaInterface.LuaDLL.lua_pushstring(L, "downLoadUrl: #1 param must be string");
            LuaInterface.LuaDLL.lua_error(L);
            return 0;
        }
        string url = LuaInterface.LuaDLL.lua_tostring(L, 1);

        WWW www = null;
        try
        {
            // The request is created here, before arguments 2 and 3 are checked, so it already
            // exists when either of those checks raises a Lua error.
            www = new WWW(url);    
        }
        catch (Exception ex)
        {
            Debug.LogWarning(ex.Message);
            LuaInterface.LuaDLL.lua_pushboolean(L, false);
            return 1;
        }

        if (!LuaInterface.LuaDLL.lua_isstring(L, 2))
        {
            LuaInterface.LuaDLL.lua_pushstring(L, "downLoadUrl: #2 param must be string");
            LuaInterface.LuaDLL.lua_error(L);
            return 0;
        }
        string filename = LuaInterface.LuaDLL.lua_tostring(L, 2);
        if (!LuaInterface.LuaDLL.lua_isfunction(L, 3))
        {
            LuaInterface.LuaDLL.lua_pushstring(L, "downLoadUrl: #3 param must be function");
            LuaInterface.LuaDLL.lua_error(L);
            return 0;
        }
        // The callback is copied to the stack top and then stored in the registry, so that it
        // survives until the coroutine resumes after this function returns.
        LuaInterface.LuaDLL.lua_pushvalue(L, 3);
        int callbackRef = LuaInterface.LuaStatic.lua_ref(L, LuaInterface.LuaIndexes.LUA_REGISTRYINDEX, 3);
        EntryPoint.Instance.StartCoroutine(downLoadCoroutine(www, url, filename, callbackRef));

        LuaInterface.LuaDLL.lua_pushboolean(L, true);
        return 1;
    }

    /// <summary>
    /// Calls the stored callback once with (success, url, filename, text). The text is the server
    /// response on success and the error text otherwise.
    /// </summary>
    static System.Collections.IEnumerator uploadCoroutine(WWW www, string url, string filename, int callbackRef)
    {
        yield return www;

        System.IntPtr L = wLua.L.L;
        LuaInterface.LuaDLL.lua_rawgeti(L, LuaInterface.LuaIndexes.LUA_REGISTRYINDEX, callbackRef);
        LuaInterface.LuaStatic.lua_unref(L, LuaInterface.LuaIndexes.LUA_REGISTRYINDEX, callbackRef);
        if (LuaInterface.LuaDLL.lua_isnil(L, -1))
        {
            LuaInterface.LuaDLL.lua_pop(L, 1);
        }
        else
        {
            bool noerror = string.IsNullOrEmpty(www.error);
            bool success = (www.isDone) && noerror;
            LuaInterface.LuaDLL.lua_pushboolean(L, success);
            LuaInterface.LuaDLL.lua_pushstring(L, url);
            LuaInterface.LuaDLL.lua_pushstring(L, filename);
            LuaInterface.LuaDLL.lua_pushstring(L, (!success) ? www.error : (www.text));
            wLua.L.Call(4);
        }
    }

    /// <summary>
    /// Arguments are the url, a filename that is passed back to the callback, a ByteArray userdata
    /// holding the payload and a completion function. It pushes true when the upload coroutine
    /// starts.
    /// </summary>
    [MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
    public static int upLoadFile(System.IntPtr L)
    {
        if (!LuaInterface.LuaDLL.lua_isstring(L, 1))
        {
            LuaInterface.LuaDLL.lua_pushstring(L, "upLoadFile: #1 param must be string");
            LuaInterface.LuaDLL.lua_error(L);
            return 0;
        }
        string url = LuaInterface.LuaDLL.lua_tostring(L, 1);
        if (!LuaInterface.LuaDLL.lua_isstring(L, 2))
        {
            LuaInterface.LuaDLL.lua_pushstring(L, "upLoadFile: #2 param must be string");
            LuaInterface.LuaDLL.lua_error(L);
            return 0;
        }
        string filename = LuaInterface.LuaDLL.lua_tostring(L, 2);

        ByteArray byteArray = null;
        byte[] bytes = null;
        // Argument 3 must be userdata that resolves to a ByteArray with non-null bytes. Any other
        // value, including a different userdata type, raises the same error.
        if (LuaInterface.LuaDLL.lua_isuserdata(L, 3))
        {
            byteArray = LuaInterface.Funcs.GetObj(L, 3) as ByteArray;
            if (byteArray != null)
                bytes = byteArray.bytes;
        }

        if (bytes == null)
        {
            LuaInterface.LuaDLL.lua_pushstring(L, "upLoadFile: #3 param must be ByteArray");
            LuaInterface.LuaDLL.lua_error(L);
            return 0;
        }
        if (!LuaInterface.LuaDLL.lua_isfunction(L, 4))
        {
            LuaInterface.LuaDLL.lua_pushstring(L, "upLoadFile: #4 param must be function");
            LuaInterface.LuaDLL.lua_error(L);
            return 0;
        }
        LuaInterface.LuaDLL.lua_pushvalue(L, 4);
        int callbackRef = LuaInterface.LuaStatic.lua_ref(L, LuaInterface.LuaIndexes.LUA_REGISTRYINDEX, 3);

        WWW www = null;
        try
        {
            // The form always carries the fixed fields Name, audioType and translate, plus the
            // payload as the binary field "post".
            WWWForm form = new WWWForm();
            form.AddField("Name", "uploadfile");
            form.AddField("audioType", "opus");
            form.AddField("translate", "1");
            form.AddBinaryData("post", bytes);
            www = new WWW(url, form);
        }
        catch (Exception ex)
        {
            Debug.LogWarning(ex.Message);
            LuaInterface.LuaDLL.lua_pushboolean(L, false);
            return 1;
        }
        EntryPoint.Instance.StartCoroutine(uploadCoroutine(www, url, filename, callbackRef));

        LuaInterface.LuaDLL.lua_pushboolean(L, true);
        return 1;
    }

    static System.Collections.IEnumerator LoadTextureCoroutine(WWW www, string imgPath, int callbackRef)
    {
        yield return www;

        System.IntPtr L = wLua.L.L;
        LuaInterface.LuaDLL.lua_rawgeti(L, LuaInterface.LuaIndexes.LUA_REGISTRYINDEX, callbackRef);
        LuaInterface.LuaStatic.lua_unref(L, LuaInterface.LuaIndexes.LUA_REGISTRYINDEX, callbackRef);
        if (LuaInterface.LuaDLL.lua_isnil(L, -1))
        {
            LuaInterface.LuaDLL.lua_pop(L, 1);
        }
        else
        {
            bool noerror = string.IsNullOrEmpty(www.error);
            bool success = (www.isDone) && noerror;
            LuaInterface.LuaDLL.lua_pushboolean(L, success);
            LuaInterface.LuaDLL.lua_pushstring(L, imgPath);
            if (success)
            {
                ByteArray ba = new ByteArray(www.bytes);
                LuaInterface.LuaStatic.addGameObject2Lua(L, ba, "ByteArray");
            }
            else
            {
                Debug.Log("download error:" + www.isDone + "  " + www.error);
                LuaInterface.LuaDLL.lua_pushnil(L);
            }

            wLua.L.Call(3);
        }
    }

    [MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
    public static int LoadTexture(System.IntPtr L)
    {
        if (!LuaInterface.LuaDLL.lua_isstring(L, 1))
        {
            LuaInterface.LuaDLL.lua_pushstring(L, "LoadTexture: #1 param must be string");
            LuaInterface.LuaDLL.lua_error(L);
            return 0;
        }

        string url = "file://" + LuaInterface.LuaDLL.lua_tostring(L, 1);
        WWW www = null;
        try
        {
            www = new WWW(url);
        }
        catch (Exception ex)
        {
            Debug.LogWarning(ex.Message);
            LuaInterface.LuaDLL.lua_pushboolean(L, false);
            return 1;
        }

        if (!LuaInterface.LuaDLL.lua_isfunction(L, 2))
        {
            LuaInterface.LuaDLL.lua_pushstring(L, "LoadTexture: #3 param must be function");
            LuaInterface.LuaDLL.lua_error(L);
            return 0;
        }
        LuaInterface.LuaDLL.lua_pushvalue(L, 2);
        int callbackRef = LuaInterface.LuaStatic.lua_ref(L, LuaInterface.LuaIndexes.LUA_REGISTRYINDEX, 3);
        EntryPoint.Instance.StartCoroutine(LoadTextureCoroutine(www, url, callbackRef));

        LuaInterface.LuaDLL.lua_pushboolean(L, true);
        return 1;
    }

    /// <summary>
    /// Pushes the world position of the GameObject bound to the userdata in argument 1 as three
    /// numbers x, y and z, and returns 3.
    /// </summary>
    [MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
    public static int RawGetPosition(System.IntPtr L)
    {
        object obj = null;
        System.IntPtr ptr = LuaInterface.LuaDLL.lua_touserdata(L, 1);
        GameObject go = null;
        // An unbound userdata raises a Lua error with a traceback. A bound object that is not a
        // GameObject makes the cast throw instead.
        if (LuaInterface.LuaStatic.GetObj(ptr, out obj))
            go = (GameObject)obj;
        else
        {
            LuaInterface.LuaStatic.traceback(L, "Lua traceback:");
            LuaInterface.LuaDLL.lua_error(L);
            return 1;
        }

        Vector3 p = go.transform.position;
        LuaInterface.LuaDLL.lua_pushnumber(L, p.x);
        LuaInterface.LuaDLL.lua_pushnumber(L, p.y);
        LuaInterface.LuaDLL.lua_pushnumber(L, p.z);

        return 3;
    }

    /// <summary>
    /// Same lookup as RawGetPosition, but pushes the transform's forward direction as x, y and z.
    /// </summary>
    [MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
    public static int RawGetForward(System.IntPtr L)
    {
        object obj = null;
        System.IntPtr ptr = LuaInterface.LuaDLL.lua_touserdata(L, 1);
        GameObject go = null;
        if (LuaInterface.LuaStatic.GetObj(ptr, out obj))
            go = (GameObject)obj;
        else
        {
            LuaInterface.LuaStatic.traceback(L, "Lua traceback:");
            LuaInterface.LuaDLL.lua_error(L);
            return 1;
        }

        Vector3 p = go.transform.forward;
        LuaInterface.LuaDLL.lua_pushnumber(L, p.x);
        LuaInterface.LuaDLL.lua_pushnumber(L, p.y);
        LuaInterface.LuaDLL.lua_pushnumber(L, p.z);

        return 3;
    }

    /// <summary>
    /// Counts the objects in the Lua object map by runtime type name, sorts the counts in
    /// descending order and writes the report to typecount.txt under AssetsPath.
    /// </summary>
    [MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
    public static int PrintObjMapTypesInfo(System.IntPtr L)
    {
        System.Collections.Generic.Dictionary<string, int> dict;
        dict = new System.Collections.Generic.Dictionary<string, int>();
        System.Collections.Generic.Dictionary<long, object> map = LuaInterface.LuaStatic.objs;
        foreach (var pair in map)
        {
            // Types are keyed by their short Name, so two types with the same name in different
            // namespaces are added into one entry.
            string name = pair.Value.GetType().Name;
            int val;
            if (dict.TryGetValue(name, out val))
                dict[name] = val + 1;
            else
                dict[name] = 1;
        }

        System.Collections.Generic.List<TypeNameCount> typelist;
        typelist = new System.Collections.Generic.List<TypeNameCount>();
        foreach (var pair in dict)
        {
            TypeNameCount typecount;
            typecount.name = pair.Key;
            typecount.count = pair.Value;
            typelist.Add(typecount);
        }

        typelist.Sort((TypeNameCount left, TypeNameCount right) => {
            // Negating CompareTo reverses the order, so the largest count comes first. For
            // example, GameObject:5 and Font:2 are listed in that order.
            return -left.count.CompareTo(right.count);
        });

        var builder = new System.Text.StringBuilder();
        // The first line holds the total number of map entries, which equals the sum of all
        // per-type counts below it.
        builder.AppendLine("objcount: " + map.Count);
        foreach (var pair in typelist)
        {
            builder.AppendLine(string.Format("Type: {0}, count: {1}", pair.name, pair.count));
        }

        System.IO.File.WriteAllText(EntryPoint.Instance.AssetsPath + "/typecount.txt", builder.ToString());
        Debug.LogWarning("save to typecount.txt");

        return 0;
    }

    [MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
    public static int PrintObjTraceInfo(System.IntPtr L)
    {
        return 0;
    }

    /// <summary>
    /// Pushes the number of entries in the Lua object map.
    /// </summary>
    [MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
    public static int GetObjMapCount(System.IntPtr L)
    {
        int count = LuaInterface.LuaStatic.objs.Count;
        LuaInterface.LuaDLL.lua_pushinteger(L, count);
        return 1;
    }

    /// <summary>
    /// Pushes the number of entries in lrefmap.
    /// </summary>
    [MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
    public static int GetLuaRefObjCount(System.IntPtr L)
    {
        int count = LuaInterface.LuaStatic.lrefmap.Count;
        LuaInterface.LuaDLL.lua_pushinteger(L, count);
        return 1;
    }

    /// <summary>
    /// Writes the text from DumpAllLuaRefObjs to luarefobjs.txt under AssetsPath, replacing any
    /// earlier dump.
    /// </summary>
    [MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
    public static int DumpLuaRefObjs(System.IntPtr L)
    {
        string content = LuaInterface.LuaStatic.DumpAllLuaRefObjs();
        System.IO.File.WriteAllText(EntryPoint.Instance.AssetsPath + "/luarefobjs.txt", content);

        return 0;
    }

    /// <summary>
    /// Passes the integer in argument 1 unchanged to UIDrawCall.ReleaseInactive.
    /// </summary>
    [MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
    public static int UIReleaseInactive(System.IntPtr L)
    {
        int releaseFlag = LuaInterface.LuaDLL.lua_tointeger(L, 1);
        UIDrawCall.ReleaseInactive(releaseFlag);
        return 0;
    }

    [MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
    public static int UnbindUserData(System.IntPtr L)
    {
        LuaInterface.LuaStatic.removeGameObjectFrameCache(L);

        return 0;
    }

    /// <summary>
    /// The unsigned heap size is pushed as a Lua number rather than an integer, so values above int
    /// range are not wrapped to negative.
    /// </summary>
    [MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
    public static int GetUsedHeap(System.IntPtr L)
    {
        uint size = UnityEngine.Profiler.usedHeapSize;
        LuaInterface.LuaDLL.lua_pushnumber(L, size);
        return 1;
    }

    /// <summary>
    /// Arguments are a Font userdata, the text, an integer size and an integer style. The style is
    /// cast directly to the FontStyle enum, so it must use that enum's numeric values.
    /// </summary>
    [LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
    public static int FontRequestCharactersInTexture(System.IntPtr L)
    {
        object obj = null;
        System.IntPtr ptr = LuaInterface.LuaDLL.lua_touserdata(L, 1);
        Font font = null;
        if (LuaInterface.LuaStatic.GetObj(ptr, out obj))
        {
            font = (Font)obj;
        }
        else
        {
            LuaInterface.LuaStatic.traceback(L, "Lua traceback:");
            LuaInterface.LuaDLL.lua_error(L);
            return 1;
        }

        string text = LuaInterface.LuaDLL.lua_tostring(L, 2);
        int size = LuaInterface.LuaDLL.lua_tointeger(L, 3);
        int style = LuaInterface.LuaDLL.lua_tointeger(L, 4);
        font.RequestCharactersInTexture(text, size, (FontStyle)style);

        return 0;
    }

    /// <summary>
    /// Loads the FilePath of each SkillGfx entry in SkillGfxData.xml one at a time, logging every
    /// path and the final count to checkskillgfx.txt.
    /// </summary>
    static System.Collections.IEnumerator CheckSkillGfxCoroutine()
    {
        string logPath = EntryPoint.Instance.AssetsPath + "/checkskillgfx.txt";
        // The log is emptied first, so each run starts with an empty file before the appends
        // below.
        System.IO.File.WriteAllText(logPath, string.Empty);

        Mono.Xml.SecurityParser doc = new Mono.Xml.SecurityParser();
        string gfxpath = "Configs/SkillGfxData.xml";
        doc.LoadXml(AFileWrapper.af_ReadAllText(gfxpath));
        int count = 0;
        SecurityElement root = doc.ToXml();
        foreach (SecurityElement child in root.Children)
        {
            if (child.Tag == "SkillGfx")
            {
                string path = child.Attributes["FilePath"].ToString();
                // Entries whose FilePath is empty are skipped and not counted.
                if (path != string.Empty)
                {
                    count++;
                    Debug.LogWarning("gfx load: " + path);
                    System.IO.File.AppendAllText(logPath, path + "\n");
                    {
                        bool loaded = false;
                        AssetUtility.ResourceManager.AsyncLoadResourceAndCleanUp(
                            path, false, false, (UnityEngine.Object asset) => {
                            loaded = true;
                            if (asset == null)
                            {
                                Debug.LogWarning("load failed");
                            }
                        }, 1);

                        // The coroutine yields a frame at a time until the load callback sets
                        // loaded, so the next path starts only after the previous load has
                        // finished.
                        while (!loaded)
                            yield return null;
                    }
                }
            }
        }

        Debug.LogWarning("Check skill gfx finished, count = " + count);
        System.IO.File.AppendAllText(logPath, "Check skill gfx finished, count = " + count);
    }

    /// <summary>
    /// Starts the check coroutine and returns at once. The progress and result appear only in the
    /// log and the text file.
    /// </summary>
    [LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
    public static int CheckSkillGfx(System.IntPtr L)
    {
        EntryPoint.Instance.StartCoroutine(CheckSkillGfxCoroutine());
        return 0;
    }

    /// <summary>
    /// Encodes argument 1 as raw bytes, so binary strings are handled as well. For example, "abc"
    /// becomes "YWJj". An exception is logged and no string is pushed.
    /// </summary>
    [MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
    public static int Base64Encode(System.IntPtr L)
    {
        string t = LuaInterface.LuaDLL.lua_tostring(L, 1);
        byte[] dataBytes = LuaInterface.LuaDLL.lua_tolstring(L, 1);
        try
        {
            string a = System.Convert.ToBase64String(dataBytes);
            LuaInterface.LuaDLL.lua_pushstring(L, a);
        }
        catch (System.Exception ex)
        {
            string tips = string.Empty;

            Debug.LogWarning("Base64Encode: error! " + ex.ToString() + tips);
        }
        return 1;
    }
}
