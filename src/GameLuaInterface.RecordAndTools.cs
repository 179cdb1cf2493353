/*
 * Gives Lua a set of GameUtil helpers: protocol recording and replay, screenshots, texture cutting
 * and saving, file, disk and random utilities, profiler and editor queries, NGUI depth and
 * progress changes, platform and version queries, and resource cache settings. Recording and
 * replay share one file stream, proto_fs, owned either by the writer proto_bw or by the reader
 * proto_br. Both Begin functions first close any running record and replay, so at most one of them
 * holds the file. A record runs RecordProtocolBegin, any number of RecordProtocol calls, then
 * RecordProtocolEnd; a replay runs ReplayProtocolBegin, then ReadProtocol until nil, then
 * ReplayProtocolEnd. Argument errors raise Lua errors, while most file failures are logged and
 * returned as false or nil.
 */
using System;
using System.Collections;
using System.IO;
using System.Text;
using UnityEngine;
using LuaInterface;

/// <summary>
/// GameUtil functions that GameLuaInterface.Register.cs registers and no file held.
/// </summary>
public partial class GameLuaInterface
{
    #region 协议录制与回放

    // A record file starts with this tag and a format version, then holds one entry per protocol:
    // float seconds since RecordProtocolBegin, int protocol type, int byte count, the bytes.
    private const string PROTO_RECORD_TAG = "PREC";
    /// <summary>
    /// Written as a 4-byte int after the 4 ASCII tag bytes, so the header takes 8 bytes and the
    /// first entry starts at offset 8. An entry holding 10 data bytes then takes 4 + 4 + 4 + 10 =
    /// 22 bytes.
    /// </summary>
    private const int PROTO_RECORD_VERSION = 1;

    /// <summary>
    /// Time.realtimeSinceStartup when the record began; each entry stores its time relative to
    /// this.
    /// </summary>
    private static float proto_record_start = 0f;
    /// <summary>
    /// Counts the entries of the current or last record. Only a successful RecordProtocolBegin
    /// resets it, so RecordProtocolEnd and ReportProtocolRecord still report it after the file is
    /// closed.
    /// </summary>
    private static int proto_record_count = 0;
    /// <summary>
    /// File offset of the first entry, read after the header (8 for a valid file);
    /// OnReplayProtocolStart seeks back to it.
    /// </summary>
    private static long proto_replay_first = 0;

    /// <summary>
    /// Raises a Lua error with the message and the traceback, as the neighbours do on a wrong
    /// argument. The caller returns right after.
    /// </summary>
    private static int ParamError(IntPtr L, string msg)
    {
        LuaStatic.traceback(L, msg);
        LuaDLL.lua_error(L);
        return 1;
    }

    /// <summary>
    /// Bytes of the value at idx: a Lua string, an Octets (or OctetsStream) or a ByteArray. Null
    /// for anything else.
    /// </summary>
    private static byte[] ReadBytesArg(IntPtr L, int idx)
    {
        // The userdata test comes first because lua_isstring is also true for numbers: a userdata
        // goes to the object lookup, while a number is read in its string form.
        if (!LuaDLL.lua_isuserdata(L, idx) && LuaDLL.lua_isstring(L, idx))
        {
            return LuaDLL.lua_tolstring(L, idx);
        }
        object obj = Funcs.GetObj(L, idx);
        LANRAREL.Common.Octets os = obj as LANRAREL.Common.Octets;
        if (os != null)
        {
            return os.getBytes();
        }
        ByteArray ba = obj as ByteArray;
        if (ba != null)
        {
            // A ByteArray without bytes counts as empty data, not as a wrong argument.
            return ba.bytes != null ? ba.bytes : new byte[0];
        }
        // Null makes RecordProtocol raise its argument error.
        return null;
    }

    /// <summary>
    /// Ends a record by flushing and closing the writer, which also closes proto_fs. The stream
    /// itself is closed and cleared only when no reader holds it, so a call made while a replay is
    /// open leaves the replay's stream alone.
    /// </summary>
    private static void CloseProtoRecord()
    {
        if (proto_bw != null)
        {
            proto_bw.Flush();
            proto_bw.Close();
            proto_bw = null;
        }
        if (proto_br == null && proto_fs != null)
        {
            proto_fs.Close();
        }
        if (proto_br == null)
        {
            proto_fs = null;
        }
    }

    /// <summary>
    /// Closing the reader also closes proto_fs, so both are cleared together. With no reader open,
    /// this does nothing.
    /// </summary>
    private static void CloseProtoReplay()
    {
        if (proto_br != null)
        {
            proto_br.Close();
            proto_br = null;
            proto_fs = null;
        }
    }

    // 开始录制协议: GameUtil.RecordProtocolBegin(path) -> bool
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    public static int RecordProtocolBegin(IntPtr L)
    {
        if (!LuaDLL.lua_isstring(L, 1))
        {
            return ParamError(L, "RecordProtocolBegin: param 1 must be string(path)");
        }
        string path = LuaDLL.lua_tostring(L, 1);

        // One file at a time: a running record or replay is closed first.
        CloseProtoRecord();
        // After these two calls, proto_fs, proto_bw and proto_br are all null, so the new file
        // never shares a stream with an earlier one.
        CloseProtoReplay();
        try
        {
            // A path with no directory part gives an empty or null dir, and nothing is created.
            string dir = Path.GetDirectoryName(path);
            if (!string.IsNullOrEmpty(dir) && !Directory.Exists(dir))
            {
                Directory.CreateDirectory(dir);
            }
            // FileMode.Create truncates an existing file, so beginning again at the same path
            // discards the earlier record.
            proto_fs = new FileStream(path, FileMode.Create, FileAccess.Write);
            proto_bw = new BinaryWriter(proto_fs);
            proto_bw.Write(Encoding.ASCII.GetBytes(PROTO_RECORD_TAG));
            proto_bw.Write(PROTO_RECORD_VERSION);
        }
        catch (Exception e)
        {
            Debug.LogWarning("RecordProtocolBegin failed: " + e.Message);
            // Releases whatever opened before the failure, for example a stream that opened before
            // the header write threw.
            CloseProtoRecord();
            LuaDLL.lua_pushboolean(L, false);
            return 1;
        }
        // Start time and count are set only on success, so a failed begin leaves the previous
        // count readable.
        proto_record_start = Time.realtimeSinceStartup;
        proto_record_count = 0;
        LuaDLL.lua_pushboolean(L, true);
        return 1;
    }

    // 录制一个协议: GameUtil.RecordProtocol(type, data) -> bool; data is a string, Octets or ByteArray
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    public static int RecordProtocol(IntPtr L)
    {
        // Arguments are validated before the record state is checked, so a wrong call raises an
        // error even when nothing is being recorded.
        if (!LuaDLL.lua_isnumber(L, 1))
        {
            return ParamError(L, "RecordProtocol: param 1 must be number(type)");
        }
        int type = LuaDLL.lua_tointeger(L, 1);
        byte[] data = ReadBytesArg(L, 2);
        if (data == null)
        {
            return ParamError(L, "RecordProtocol: param 2 must be string or Octets(data)");
        }

        // Nothing is written while no record is open.
        if (proto_bw == null)
        {
            LuaDLL.lua_pushboolean(L, false);
            return 1;
        }
        // Entry layout: float seconds since begin, int type, int length, then the raw bytes.
        // ReadProtocol reads the fields back in this order.
        proto_bw.Write(Time.realtimeSinceStartup - proto_record_start);
        proto_bw.Write(type);
        proto_bw.Write(data.Length);
        proto_bw.Write(data);
        proto_record_count++;
        LuaDLL.lua_pushboolean(L, true);
        return 1;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    public static int RecordProtocolFlush(IntPtr L)
    {
        // Writes buffered entries to the file without ending the record, so they are already on
        // disk if the game stops before RecordProtocolEnd.
        if (proto_bw != null)
        {
            proto_bw.Flush();
        }
        return 0;
    }

    // 结束录制: returns the number of protocols recorded
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    public static int RecordProtocolEnd(IntPtr L)
    {
        // Also works with no record open, returning the previous record's count, or 0 if none was
        // made.
        CloseProtoRecord();
        LuaDLL.lua_pushinteger(L, proto_record_count);
        return 1;
    }

    // 开始回放: GameUtil.ReplayProtocolBegin(path) -> bool (false for a missing file or another format)
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    public static int ReplayProtocolBegin(IntPtr L)
    {
        if (!LuaDLL.lua_isstring(L, 1))
        {
            return ParamError(L, "ReplayProtocolBegin: param 1 must be string(path)");
        }
        string path = LuaDLL.lua_tostring(L, 1);

        // Same reset as in RecordProtocolBegin; a missing file then returns false with nothing
        // open.
        CloseProtoRecord();
        CloseProtoReplay();
        bool ok = false;
        if (File.Exists(path))
        {
            try
            {
                proto_fs = new FileStream(path, FileMode.Open, FileAccess.Read);
                proto_br = new BinaryReader(proto_fs);
                byte[] tag = proto_br.ReadBytes(4);
                // A file shorter than the tag gives fewer than 4 bytes and fails the length test.
                // One that ends before the version makes ReadInt32 throw, which the catch below
                // turns into false.
                ok = tag.Length == 4 && Encoding.ASCII.GetString(tag) == PROTO_RECORD_TAG
                    && proto_br.ReadInt32() == PROTO_RECORD_VERSION;
                // Set even when the header doesn't match, but unused in that case because the
                // replay is closed below.
                proto_replay_first = proto_fs.Position;
            }
            catch (Exception e)
            {
                Debug.LogWarning("ReplayProtocolBegin failed: " + e.Message);
                ok = false;
            }
        }
        if (!ok)
        {
            CloseProtoReplay();
            // Covers a stream that opened while proto_br was never assigned, which
            // CloseProtoReplay does not see.
            if (proto_fs != null)
            {
                proto_fs.Close();
                proto_fs = null;
            }
        }
        LuaDLL.lua_pushboolean(L, ok);
        return 1;
    }

    // 回放开始: rewinds to the first recorded protocol; false when no replay is open
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    public static int OnReplayProtocolStart(IntPtr L)
    {
        if (proto_br == null)
        {
            LuaDLL.lua_pushboolean(L, false);
            return 1;
        }
        // Also works in the middle of reading, so a replay can restart without reopening the file.
        proto_fs.Position = proto_replay_first;
        LuaDLL.lua_pushboolean(L, true);
        return 1;
    }

    // 读取下一个协议: returns type, data (string), seconds since the record began; nil at the end
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    public static int ReadProtocol(IntPtr L)
    {
        // proto_fs is set whenever proto_br is, so the position test only runs with an open
        // replay. At the end a single nil is returned.
        if (proto_br == null || proto_fs.Position >= proto_fs.Length)
        {
            LuaDLL.lua_pushnil(L);
            return 1;
        }
        float time;
        int type;
        byte[] data;
        try
        {
            time = proto_br.ReadSingle();
            type = proto_br.ReadInt32();
            int len = proto_br.ReadInt32();
            data = proto_br.ReadBytes(len);
            // ReadBytes returns fewer bytes at end of file instead of throwing. The length check
            // sends that case down the same path as a cut-off header.
            if (data.Length != len)
            {
                throw new EndOfStreamException();
            }
        }
        catch (Exception)
        {
            // A record cut short (the game stopped before RecordProtocolEnd) ends the replay there.
            Debug.LogWarning("ReadProtocol: the record ends in the middle of a protocol");
            // Seeking to the end makes every later call return nil at once, without reading again.
            proto_fs.Position = proto_fs.Length;
            LuaDLL.lua_pushnil(L);
            return 1;
        }
        // Three results in this order: type, the data as a Lua string that may hold any byte, then
        // the time as a number.
        LuaDLL.lua_pushinteger(L, type);
        LuaDLL.lua_pushlstring(L, data, data.Length);
        LuaDLL.lua_pushnumber(L, time);
        return 3;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    public static int ReplayProtocolEnd(IntPtr L)
    {
        CloseProtoReplay();
        return 0;
    }

    // 录制状态: returns recording (bool), protocols recorded, replaying (bool)
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    public static int ReportProtocolRecord(IntPtr L)
    {
        bool recording = proto_bw != null;
        bool replaying = proto_br != null;
        Debug.Log(string.Format("ProtocolRecord: recording={0} count={1} replaying={2}", recording, proto_record_count, replaying));
        LuaDLL.lua_pushboolean(L, recording);
        LuaDLL.lua_pushinteger(L, proto_record_count);
        LuaDLL.lua_pushboolean(L, replaying);
        return 3;
    }

    #endregion

    #region 截图与贴图

    // 截屏: GameUtil.ScreenShot(function(tex) end); the screen is read into a Texture2D at the end
    // of the frame and handed to the callback
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    public static int ScreenShot(IntPtr L)
    {
        if (!LuaDLL.lua_isfunction(L, 1))
        {
            return ParamError(L, "ScreenShot: param 1 must be function(callback)");
        }
        LuaDLL.lua_pushvalue(L, 1);
        // The callback is held as a registry reference because its stack slot is gone once
        // ScreenShot returns.
        int callbackRef = LuaStatic.lua_ref(L, LuaIndexes.LUA_REGISTRYINDEX);
        EntryPoint.Instance.StartCoroutine(ScreenShotCoroutine(callbackRef));
        return 0;
    }

    static IEnumerator ScreenShotCoroutine(int callbackRef)
    {
        // ReadPixels needs the finished frame.
        yield return new WaitForEndOfFrame();

        // Whole screen, RGB without alpha, no mipmaps, and a new texture for each call.
        Texture2D tex = new Texture2D(Screen.width, Screen.height, TextureFormat.RGB24, false);
        tex.ReadPixels(new Rect(0, 0, Screen.width, Screen.height), 0, 0);
        tex.Apply();

        // Uses the state held by wLua.L, not the one ScreenShot was called from.
        IntPtr L = wLua.L.L;
        LuaDLL.lua_rawgeti(L, LuaIndexes.LUA_REGISTRYINDEX, callbackRef);
        // The reference is released only after the function has been pushed, so this one-shot
        // callback stays on the stack while its registry slot is freed.
        LuaStatic.lua_unref(L, LuaIndexes.LUA_REGISTRYINDEX, callbackRef);
        LuaStatic.addGameObject2Lua(L, tex, "Texture2D");
        wLua.L.Call(1);
    }

    // 裁剪图片: GameUtil.LuaCutImage(tex, x, y, width, height) -> Texture2D of that rectangle
    // (pixels from the bottom left, clamped to the image)
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    public static int LuaCutImage(IntPtr L)
    {
        Texture2D src = Funcs.GetObj(L, 1) as Texture2D;
        if (src == null)
        {
            return ParamError(L, "LuaCutImage: param 1 must be Texture2D");
        }
        for (int i = 2; i <= 5; i++)
        {
            if (!LuaDLL.lua_isnumber(L, i))
            {
                return ParamError(L, "LuaCutImage: param " + i + " must be number(x, y, width, height)");
            }
        }
        // Clamping keeps every row copy inside the source. Example on a 100x50 texture with x=90,
        // y=-5, w=20, h=80: x stays 90, y becomes 0, w becomes 10 (100 - 90) and h becomes 50.
        int x = Mathf.Clamp(LuaDLL.lua_tointeger(L, 2), 0, src.width);
        int y = Mathf.Clamp(LuaDLL.lua_tointeger(L, 3), 0, src.height);
        int w = Mathf.Clamp(LuaDLL.lua_tointeger(L, 4), 0, src.width - x);
        int h = Mathf.Clamp(LuaDLL.lua_tointeger(L, 5), 0, src.height - y);

        // GetPixels32 returns rows from the bottom up, each one width pixels long, so row r of the
        // cut starts at (y + r) * width + x. With x=90, y=0 and width 100, row 2 starts at 290.
        Color32[] all = src.GetPixels32();
        Color32[] cut = new Color32[w * h];
        for (int row = 0; row < h; row++)
        {
            Array.Copy(all, (y + row) * src.width + x, cut, row * w, w);
        }
        // Always RGBA32, whatever the source format.
        Texture2D dst = new Texture2D(w, h, TextureFormat.RGBA32, false);
        dst.SetPixels32(cut);
        dst.Apply();
        LuaStatic.addGameObject2Lua(L, dst, "Texture2D");
        return 1;
    }

    // 保存贴图: GameUtil.SaveTex2D(tex, path) -> bool; writes a PNG
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    public static int SaveTex2D(IntPtr L)
    {
        Texture2D tex = Funcs.GetObj(L, 1) as Texture2D;
        if (tex == null)
        {
            return ParamError(L, "SaveTex2D: param 1 must be Texture2D");
        }
        if (!LuaDLL.lua_isstring(L, 2))
        {
            return ParamError(L, "SaveTex2D: param 2 must be string(path)");
        }
        string path = LuaDLL.lua_tostring(L, 2);
        try
        {
            // Missing folders on the way to the file are created first; any exception here or in
            // the encoding gives false.
            string dir = Path.GetDirectoryName(path);
            if (!string.IsNullOrEmpty(dir) && !Directory.Exists(dir))
            {
                Directory.CreateDirectory(dir);
            }
            File.WriteAllBytes(path, tex.EncodeToPNG());
        }
        catch (Exception e)
        {
            Debug.LogWarning("SaveTex2D failed: " + e.Message);
            LuaDLL.lua_pushboolean(L, false);
            return 1;
        }
        LuaDLL.lua_pushboolean(L, true);
        return 1;
    }

    #endregion

    #region 文件与随机数

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    public static int NewGUID(IntPtr L)
    {
        LuaDLL.lua_pushstring(L, Guid.NewGuid().ToString());
        return 1;
    }

    // A fresh seed for math.randomseed: a positive 31-bit number.
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    public static int GenRandomSeed(IntPtr L)
    {
        // Masking the sign bit keeps the seed in 0..2147483647; a hash of -5 (0xFFFFFFFB) becomes
        // 2147483643.
        int seed = Guid.NewGuid().GetHashCode() & 0x7fffffff;
        LuaDLL.lua_pushinteger(L, seed);
        return 1;
    }

    // 为文件创建目录: GameUtil.CreateDirectoryForFile(filepath) -> bool
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    public static int CreateDirectoryForFile(IntPtr L)
    {
        if (!LuaDLL.lua_isstring(L, 1))
        {
            return ParamError(L, "CreateDirectoryForFile: param 1 must be string(path)");
        }
        string path = LuaDLL.lua_tostring(L, 1);
        bool ok = true;
        try
        {
            // A bare file name such as "a.txt" has no directory part, so nothing is created and
            // the result is true.
            string dir = Path.GetDirectoryName(path);
            if (!string.IsNullOrEmpty(dir) && !Directory.Exists(dir))
            {
                Directory.CreateDirectory(dir);
            }
        }
        catch (Exception e)
        {
            Debug.LogWarning("CreateDirectoryForFile failed: " + e.Message);
            ok = false;
        }
        LuaDLL.lua_pushboolean(L, ok);
        return 1;
    }

    // 剩余磁盘空间: free bytes on the disk holding the path (default persistentDataPath), -1 if unknown
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    public static int GetDiskFreeSpace(IntPtr L)
    {
        string path = Application.persistentDataPath;
        // An absent or nil argument keeps the default path; any other non-string raises an error.
        if (LuaDLL.lua_gettop(L) >= 1 && !LuaDLL.lua_isnil(L, 1))
        {
            if (!LuaDLL.lua_isstring(L, 1))
            {
                return ParamError(L, "GetDiskFreeSpace: param 1 must be string(path)");
            }
            path = LuaDLL.lua_tostring(L, 1);
        }
        // Pushed as a Lua number so byte counts beyond the int range survive; -1 remains when
        // DriveInfo throws.
        double free = -1;
        try
        {
            free = new DriveInfo(Path.GetFullPath(path)).AvailableFreeSpace;
        }
        catch (Exception e)
        {
            Debug.LogWarning("GetDiskFreeSpace failed: " + e.Message);
        }
        LuaDLL.lua_pushnumber(L, free);
        return 1;
    }

    #endregion

    #region 调试与编辑器

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    public static int BeginSamp(IntPtr L)
    {
        if (!LuaDLL.lua_isstring(L, 1))
        {
            return ParamError(L, "BeginSamp: param 1 must be string(name)");
        }
        // Each BeginSamp needs a matching EndSamp, as Profiler.BeginSample requires.
        Profiler.BeginSample(LuaDLL.lua_tostring(L, 1));
        return 0;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    public static int EndSamp(IntPtr L)
    {
        Profiler.EndSample();
        return 0;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    public static int IsRunningInEditor(IntPtr L)
    {
        LuaDLL.lua_pushboolean(L, Application.isEditor);
        return 1;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    public static int LuaProfilerStart(IntPtr L)
    {
        EntryPoint.Instance.SetLuaProfilerState(true);
        return 0;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    public static int LuaProfilerStop(IntPtr L)
    {
        EntryPoint.Instance.SetLuaProfilerState(false);
        return 0;
    }

    #endregion

    #region NGUI

    // 递归取最大深度: GameUtil.GetMaxNGUIDepthRecursively(go) -> the largest depth of the widgets
    // under go (go included, inactive ones too); 0 when there is none
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    public static int GetMaxNGUIDepthRecursively(IntPtr L)
    {
        GameObject go = Funcs.GetObj(L, 1) as GameObject;
        if (go == null)
        {
            return ParamError(L, "GetMaxNGUIDepthRecursively: param 1 must be GameObject");
        }
        // The true argument includes inactive children.
        UIWidget[] widgets = go.GetComponentsInChildren<UIWidget>(true);
        int maxDepth = 0;
        for (int i = 0; i < widgets.Length; i++)
        {
            // The i == 0 case takes the first depth even when it is negative, so the result is 0
            // for no widgets but can be below 0: depths -3 and -1 give -1.
            if (i == 0 || widgets[i].depth > maxDepth)
            {
                maxDepth = widgets[i].depth;
            }
        }
        LuaDLL.lua_pushinteger(L, maxDepth);
        return 1;
    }

    // 递归增加深度: GameUtil.AddNGUIDepthRecursively(go, delta) adds delta to every widget's depth
    // under go (go included, inactive ones too)
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    public static int AddNGUIDepthRecursively(IntPtr L)
    {
        GameObject go = Funcs.GetObj(L, 1) as GameObject;
        if (go == null)
        {
            return ParamError(L, "AddNGUIDepthRecursively: param 1 must be GameObject");
        }
        if (!LuaDLL.lua_isnumber(L, 2))
        {
            return ParamError(L, "AddNGUIDepthRecursively: param 2 must be number(delta)");
        }
        int delta = LuaDLL.lua_tointeger(L, 2);
        UIWidget[] widgets = go.GetComponentsInChildren<UIWidget>(true);
        for (int i = 0; i < widgets.Length; i++)
        {
            // Depths are not clamped, so a negative delta can take them below zero.
            widgets[i].depth += delta;
        }
        return 0;
    }

    // 设置进度条: GameUtil.SetProgress(go, value) sets the UIProgressBar (or UISlider) on go
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    public static int SetProgress(IntPtr L)
    {
        GameObject go = Funcs.GetObj(L, 1) as GameObject;
        if (go == null)
        {
            return ParamError(L, "SetProgress: param 1 must be GameObject");
        }
        if (!LuaDLL.lua_isnumber(L, 2))
        {
            return ParamError(L, "SetProgress: param 2 must be number(value)");
        }
        // GetComponent also finds a subclass such as UISlider. A GameObject with neither raises a
        // Lua error that names it.
        UIProgressBar bar = go.GetComponent<UIProgressBar>();
        if (bar == null)
        {
            return ParamError(L, "SetProgress: " + go.name + " has no UIProgressBar");
        }
        bar.value = (float)LuaDLL.lua_tonumber(L, 2);
        return 0;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    public static int DestroyGameUpdateBackgroundDialog(IntPtr L)
    {
        EntryPoint.Instance.DestroyGameUpdateBackgroundDialog();
        return 0;
    }

    #endregion

    #region 平台与版本

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    public static int IsEvaluation(IntPtr L)
    {
        LuaDLL.lua_pushboolean(L, EntryPoint.Instance.IsEvaluation());
        return 1;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    public static int IsForceGuest(IntPtr L)
    {
        LuaDLL.lua_pushboolean(L, EntryPoint.Instance.IsForceGuest());
        return 1;
    }

    // 摇一摇参数: GameUtil.SetShakeDetectorParam(accelerationThreshold, timeThreshold, interval)
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    public static int SetShakeDetectorParam(IntPtr L)
    {
        for (int i = 1; i <= 3; i++)
        {
            if (!LuaDLL.lua_isnumber(L, i))
            {
                return ParamError(L, "SetShakeDetectorParam: param " + i + " must be number");
            }
        }
        // All three arguments are validated before any is applied, so a wrong third argument
        // leaves the detector's settings as they were.
        ShakeDetector.SetParam(LuaDLL.lua_tofloat(L, 1), LuaDLL.lua_tofloat(L, 2), LuaDLL.lua_tofloat(L, 3));
        return 0;
    }

    // 当前程序版本: returns version, description name, description content of config/local_version.xml
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    public static int GetProgramCurrentVersionInfo(IntPtr L)
    {
        ProgramVersionInfo info = null;
        try
        {
            info = ProgramUpdate.GetProgramCurrentVersionInfo();
        }
        catch (Exception e)
        {
            Debug.LogWarning("GetProgramCurrentVersionInfo failed: " + e.Message);
        }
        // A thrown exception and a null result both give a single nil, so Lua checks the first
        // result before using the other two.
        if (info == null)
        {
            LuaDLL.lua_pushnil(L);
            return 1;
        }
        LuaDLL.lua_pushinteger(L, info.version);
        LuaDLL.lua_pushstring(L, info.descriptionName);
        LuaDLL.lua_pushstring(L, info.descriptionContent);
        return 3;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    public static int YYBCheckNeedUpdate(IntPtr L)
    {
        ProgramUpdateYYB.CheckNeedUpdate();
        return 0;
    }

    // Opens the store app's own update page (the save-update flow).
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    public static int YYBPopup(IntPtr L)
    {
        ProgramUpdateYYB.StartSaveUpdate();
        return 0;
    }

    #endregion

    #region 资源

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    public static int SetMaxResCacheCount(IntPtr L)
    {
        if (!LuaDLL.lua_isnumber(L, 1))
        {
            return ParamError(L, "SetMaxResCacheCount: param 1 must be number(count)");
        }
        // Stored as given, with no range check.
        ResCacheMan.Instance.max_cache_count = LuaDLL.lua_tointeger(L, 1);
        return 0;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    public static int SetMaxResCacheTime(IntPtr L)
    {
        if (!LuaDLL.lua_isnumber(L, 1))
        {
            return ParamError(L, "SetMaxResCacheTime: param 1 must be number(seconds)");
        }
        ResCacheMan.Instance.max_cache_time = LuaDLL.lua_tofloat(L, 1);
        return 0;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    public static int UnloadUnusedAssets(IntPtr L)
    {
        // Resources.UnloadUnusedAssets starts the unload and returns; this function doesn't wait
        // for it to finish.
        Resources.UnloadUnusedAssets();
        return 0;
    }

    // The release itself runs on EntryPoint's next update.
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    public static int ReleaseAll(IntPtr L)
    {
        EntryPoint.SetReleaseAllFlag();
        return 0;
    }

    #endregion
}
