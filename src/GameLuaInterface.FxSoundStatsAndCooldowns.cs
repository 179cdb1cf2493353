/*
 * Exposes engine and game helpers to Lua as static C-callable functions that read their arguments
 * by stack position, call into game singletons and return the number of values they pushed back.
 * Many of them check argument types first and raise a Lua error with a message string when a check
 * fails, while others convert whatever is there. They cover effect and sound requests, sound mute
 * and concurrency settings, vector and angle interpolation, debug overlays, protocol statistics,
 * skinned-mesh bone binding, cooldown timers, text encoding and Base64. ProtocolStatistic shares
 * the protocol tables and their enable flag with the rest of the class, and SetSkinRenderBones
 * fills two static scratch collections that it empties again before returning.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using LuaInterface;



public partial class GameLuaInterface
{
    // 所有与工具函数相关的在这里

    // 设置地基碰撞Mask
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static public int SetSupportPlaneRaycastMask(IntPtr L)
    {
        // The mask is stored in a static on ECUtility, so it applies to every later support-plane
        // raycast that reads it, not just to this caller.
        int layerMask = LuaDLL.lua_tointeger(L, 1);
        ECUtility.supportplaneraycastmask = layerMask;
        return 0;
    }

    // 获取地基碰撞Mask
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static public int GetSupportPlaneRaycastMask(IntPtr L)
    {
        int layerMask = ECUtility.supportplaneraycastmask;
        // The int mask is pushed as a Lua number, so Lua sees the same bit pattern as a plain
        // numeric value.
        LuaDLL.lua_pushnumber(L, layerMask);
        return 1;
    }

    // 请求特效文件
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static public int RequestFx(IntPtr L)
    {
        // The stack height shows whether the optional expiry argument was passed at all.
        int argcount = LuaDLL.lua_gettop(L);

        if (!LuaDLL.lua_isstring(L, 1))
        {
            LuaDLL.lua_pushstring(L, "RequestFx: param 1 must be string");
            LuaDLL.lua_error(L);
            return 1;
        }
        string strFxPath = LuaDLL.lua_tostring(L, 1);
        int nExpire = 0;
        // Without a second argument the expiry stays 0 and is passed to the cache as is.
        if (argcount > 1)
        {
            nExpire = LuaDLL.lua_tointeger(L, 2);
        }
        FxOne fx = FxCacheMan.Instance.RequestFx(strFxPath, nExpire);
        // When the cache returns no effect, a null GameObject is pushed, so Lua always gets one
        // result and must check it.
        LuaStatic.addGameObject2Lua(L, fx == null ? null : fx.gameObject, "GameObject");
        return 1;
    }

    // 请求声音文件
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static public int RequestSound(IntPtr L)
    {
        // The first three arguments are required and are checked in order, so the error names the
        // first bad one.
        if (!LuaDLL.lua_isstring(L, 1))
        {
            LuaDLL.lua_pushstring(L, "RequestSound: param 1 must be string");
            LuaDLL.lua_error(L);
            return 1;
        }
        if (!LuaDLL.lua_isstring(L, 2))
        {
            LuaDLL.lua_pushstring(L, "RequestSound: param 2 must be string");
            LuaDLL.lua_error(L);
            return 1;
        }
        if (!LuaDLL.lua_isnumber(L, 3))
        {
            LuaDLL.lua_pushstring(L, "RequestSound: param 3 must be number [0-255]");
            LuaDLL.lua_error(L);
            return 1;
        }
        string strSoundName = LuaDLL.lua_tostring(L, 1);
        string strVolumeName = LuaDLL.lua_tostring(L, 2);
        int nVolumePriorityLevel = LuaDLL.lua_tointeger(L, 3);

        LUACALLBACKFUNC callback = null;
        // A missing or nil fourth argument means no load callback; any other non-function value is
        // an error.
        if (LuaDLL.lua_gettop(L) >= 4 && !LuaDLL.lua_isnil(L, 4))
        {
            if (!LuaDLL.lua_isfunction(L, 4))
            {
                LuaDLL.lua_pushstring(L, "RequestSound: param 4 must be function(LoadedCallback)");
                LuaDLL.lua_error(L);
                return 1;
            }
            // A copy of the function is pushed to the top before the registry reference is taken,
            // and that reference is wrapped as the callback handed to the sound cache.
            LuaDLL.lua_pushvalue(L, 4);
            callback = new LUACALLBACKFUNC(LuaStatic.lua_ref(L, LuaIndexes.LUA_REGISTRYINDEX, 3)); // 回调函数
        }

        SoundOne sound = SoundCacheMan.Instance.RequestSound(strSoundName, strVolumeName, nVolumePriorityLevel, callback);
        // The SoundOne object is pushed whatever the cache returned, so Lua always receives
        // exactly one result.
        LuaStatic.addGameObject2Lua(L, sound, "SoundOne");
        return 1;
    }

    // 获取声音是否静音，第一个参数为声音的Type名
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static public int GetSoundMute(IntPtr L)
    {
        if (!LuaDLL.lua_isstring(L, 1))
        {
            LuaDLL.lua_pushstring(L, "GetSoundMute: param 1 must be string");
            LuaDLL.lua_error(L);
            return 1;
        }

        string SoundType = LuaDLL.lua_tostring(L, 1);
        LuaDLL.lua_pushboolean(L, SoundCacheMan.Instance.GetMute(SoundType));

        return 1;
    }

    // 设置声音是否静音，第一个参数为声音的Type名
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static public int SetSoundMute(IntPtr L)
    {
        if (!LuaDLL.lua_isstring(L, 1))
        {
            LuaDLL.lua_pushstring(L, "SetSoundMute: param 1 must be string");
            LuaDLL.lua_error(L);
            return 1;
        }
        if (!LuaDLL.lua_isboolean(L, 2))
        {
            LuaDLL.lua_pushstring(L, "SetSoundMute: param 2 must be boolean");
            LuaDLL.lua_error(L);
            return 1;
        }
        string SoundType = LuaDLL.lua_tostring(L, 1);
        bool bMute = LuaDLL.lua_toboolean(L, 2);
        // Defaults to true when only two arguments are given; a third argument is read with
        // lua_toboolean, so nil or false there both give false.
        bool bEffectAll = true;

        int argcount = LuaDLL.lua_gettop(L);
        if (argcount >= 3)
        {
            bEffectAll = LuaDLL.lua_toboolean(L, 3);
        }

        SoundCacheMan.Instance.SetMute(SoundType, bMute, bEffectAll);

        return 0;
    }

    // 设置声音的最大并行个数
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static public int SetSoundMaxCount(IntPtr L)
    {
        if (!LuaDLL.lua_isstring(L, 1))
        {
            LuaDLL.lua_pushstring(L, "SetSoundMaxCount: param 1 must be string");
            LuaDLL.lua_error(L);
            return 1;
        }
        if (!LuaDLL.lua_isnumber(L, 2))
        {
            LuaDLL.lua_pushstring(L, "SetSoundMaxCount: param 2 must be number");
            LuaDLL.lua_error(L);
            return 1;
        }
        string SoundType = LuaDLL.lua_tostring(L, 1);
        int max = LuaDLL.lua_tointeger(L, 2);

        // The type name and count are passed straight through; the value is not range-checked
        // here.
        SoundCacheMan.Instance.SetVolumeMaxCount(SoundType, max);

        return 0;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static public int Distance(IntPtr L)
    {
        Vector3 vector1 = new Vector3();
        Vector3 vector2 = new Vector3();
        vector1 = LuaStatic.ReadVector3FromLua(L, 1);
        vector2 = LuaStatic.ReadVector3FromLua(L, 2);
        // Full 3D distance: from (0,5,0) to (3,0,4) this is sqrt(9+25+16), about 7.07.
        float f = Vector3.Distance(vector1, vector2);
        LuaDLL.lua_pushnumber(L, f);
        return 1;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static public int DistanceH(IntPtr L)
    {
        Vector3 vector1 = new Vector3();
        Vector3 vector2 = new Vector3();
        vector1 = LuaStatic.ReadVector3FromLua(L, 1);
        // Zeroing y on both points gives the horizontal distance only: the same points (0,5,0) and
        // (3,0,4) give sqrt(9+16) = 5.
        vector1.y = 0;
        vector2 = LuaStatic.ReadVector3FromLua(L, 2);
        vector2.y = 0;
        float f = Vector3.Distance(vector1, vector2);
        LuaDLL.lua_pushnumber(L, f);
        return 1;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static public int Lerp(IntPtr L)
    {
        Vector3 a = new Vector3();

        Vector3 b = new Vector3();

        double dv = 0;

        float f = 0;

        Vector3 retVector3 = new Vector3();

        a = LuaStatic.ReadVector3FromLua(L, 1);
        b = LuaStatic.ReadVector3FromLua(L, 2);
        // The Lua number is a double and is narrowed to float for Unity; Vector3.Lerp clamps the
        // factor to 0..1, so 1.5 returns b.
        dv = LuaDLL.lua_tonumber(L, 3);

        f = (float)dv;

        retVector3 = Vector3.Lerp(a, b, f);

        LuaStatic.WriteVector3ToLua(L, retVector3);

        return 1;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static public int Lerpf(IntPtr L)
    {
        double dvSource = 0;

        double dvTarget = 0;

        double dvF = 0;

        dvSource = LuaDLL.lua_tonumber(L, 1);

        dvTarget = LuaDLL.lua_tonumber(L, 2);

        dvF = LuaDLL.lua_tonumber(L, 3);

        // Mathf.Lerp also clamps the factor, so Lerpf(10, 20, 0.25) gives 12.5 while a factor of
        // -1 gives 10.
        float retFloat = Mathf.Lerp((float)dvSource, (float)dvTarget, (float)dvF);

        LuaDLL.lua_pushnumber(L, retFloat);

        return 1;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static public int LerpAngle(IntPtr L)
    {
        double dvSource = 0;

        double dvTarget = 0;

        double dvF = 0;

        dvSource = LuaDLL.lua_tonumber(L, 1);

        dvTarget = LuaDLL.lua_tonumber(L, 2);

        dvF = LuaDLL.lua_tonumber(L, 3);

        // LerpAngle takes the short way round 360 degrees: LerpAngle(350, 10, 0.5) gives 360, the
        // same direction as 0, and not 180.
        float retFloat = Mathf.LerpAngle((float)dvSource, (float)dvTarget, (float)dvF);

        LuaDLL.lua_pushnumber(L, retFloat);

        return 1;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static public int ShowFPS(IntPtr L)
    {
        bool show = LuaDLL.lua_toboolean(L, 1);
        EntryPoint.Instance.ShowFPS(show);
        return 0;
    }

    // 协议统计
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static public int ProtocolStatistic(IntPtr L)
    {
        // True starts a fresh run by emptying both tables and enabling collection; false writes
        // the collected results and then disables collection.
        bool start = LuaDLL.lua_toboolean(L, 1);
        if (start)
        {
            protocols.Clear();
            proto_times.Clear();
            m_bProtoStaticEnable = true;
        }
        else
        {
            string filename = "prot_static.csv";
            // The CSV file name is relative, so it is resolved against the process working
            // directory.
            System.IO.FileStream fs = new System.IO.FileStream(filename, System.IO.FileMode.OpenOrCreate, System.IO.FileAccess.ReadWrite);
            System.IO.StreamWriter sw = new System.IO.StreamWriter(fs);

            UnityEngine.Debug.Log("======= Protocol Statistic Start=======");
            foreach (KeyValuePair<int, int> pair in protocols)
            {
                int key = pair.Key;
                int value = pair.Value;

                // The third column is total time divided by call count, for example a total of 30
                // over 3 calls gives 10. Each key in protocols must also be present in
                // proto_times, or this indexer throws.
                double time = proto_times[key] / value;

                string str = key + "," + value + "," + time + "\n";

                UnityEngine.Debug.Log(str);
                sw.Write(str);
            }
            UnityEngine.Debug.Log("======= Protocol Statistic End=======");
            // The writer is flushed before the writer and the stream are closed, so buffered rows
            // reach the file.
            sw.Flush();
            sw.Close();
            fs.Close();

            m_bProtoStaticEnable = false;
        }
        
        return 0;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static public int ShowStat(IntPtr L)
    {
        bool show = LuaDLL.lua_toboolean(L, 1);
        EntryPoint.Instance.ShowStat(show);
        return 0;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static public int ShowMemAlloc(IntPtr L)
    {
        // Always passes true, so from Lua this call can only switch the memory display on.
        EntryPoint.Instance.ShowMemAlloc(true);
        return 0;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static public int GetAssetsPath(IntPtr L)
    {
        LuaDLL.lua_pushstring(L, EntryPoint.Instance.AssetsPath);
        return 1;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static public int AddStatInfo(IntPtr L)
    {
        // The four numbers become a Rect in x, y, width, height order, and the fifth argument is
        // its caption.
        float x = LuaDLL.lua_tofloat(L, 1);
        float y = LuaDLL.lua_tofloat(L, 2);
        float w = LuaDLL.lua_tofloat(L, 3);
        float h = LuaDLL.lua_tofloat(L, 4);
        string caption = LuaDLL.lua_tostring(L, 5);
        EntryPoint.Instance.AddStatInfo(new Rect(x, y, w, h), caption);
        return 0;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static public int GetTotalTimerCount(IntPtr L)
    {
        LuaDLL.lua_pushinteger(L, ECTimerList.total_count);
        return 1;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static public int PrintTotalTimerTraceback(IntPtr L)
    {
        LuaDLL.lua_pushinteger(L, ECTimerList.total_count);
        return 0;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static public int RemoveAllStatInfo(IntPtr L)
    {
        EntryPoint.Instance.RemoveAllStatInfo();
        return 0;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static public int StaticBatching(IntPtr L)
    {
        IntPtr self = LuaDLL.lua_touserdata(L, 1);
        GameObject gameobj = null;

        object obj = null;
        // Argument 1 must be userdata that maps back to a managed object; otherwise a traceback is
        // raised as a Lua error instead of batching.
        if (LuaStatic.GetObj(self, out obj))
        {
            gameobj = (GameObject)obj;
        }
        else
        {
            LuaStatic.traceback(L, "Lua traceback:");

            LuaDLL.lua_error(L);
            return 1;
        }

        ECUnityHelper.StaticBatching(gameobj);
        return 0;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static public int GenAlphaTexFromJPG(IntPtr L)
    {
        try
        {
            byte[] data1 = null;
            ByteArray ba1 = null;
            // Each argument is optional: anything that is not userdata leaves its byte array null,
            // and that null is passed on to the texture builder.
            if (LuaDLL.lua_isuserdata(L, 1))
            {
                System.IntPtr self1 = LuaDLL.lua_touserdata(L, 1);
                object obj1 = null;
                LuaStatic.GetObj(self1, out obj1);
                ba1 = (ByteArray)obj1;
                data1 = ba1.bytes;
            }

            byte[] data2 = null;
            if (LuaDLL.lua_isuserdata(L, 2))
            {
                System.IntPtr self2 = LuaDLL.lua_touserdata(L, 2);
                object obj2 = null;
                LuaStatic.GetObj(self2, out obj2);
                ByteArray ba2 = (ByteArray)obj2;
                data2 = ba2.bytes;
            }

            Texture2D tex = ECUnityHelper.GenAlphaTexFromJPG(data1, data2);

            LuaStatic.addGameObject2Lua(L, tex, "Texture2D");
        }
        catch (System.Exception ex)
        {
            string sEx = ex.ToString();
            LuaStatic.traceback(L, sEx);
            LuaDLL.lua_error(L);
        }

        return 1;
    }

    /// <summary>
    /// Depth-first walk that records descendants of root by name; root itself is not added. The
    /// first transform found under a name wins, and a skipped child's subtree is skipped too, both
    /// for repeated names and for names ending in the clone suffix.
    /// </summary>
    static private void get_all_child_trans(Transform root, ref Dictionary<string, Transform> transmap)
    {
        int num = root.childCount;

        Transform child;

        for (int i = 0; i < num; ++i)
        {
            child = root.GetChild(i) as Transform;

            string selfname = child.gameObject.name;

            if (transmap.ContainsKey(selfname))
                continue;

            if (selfname.EndsWith(LuaStatic.CLONE_NAME, StringComparison.Ordinal))
                continue;

            transmap[selfname] = child;

            get_all_child_trans(child, ref transmap);
        }
    }

    // 设置皮肤的骨骼
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static public int SetSkinRenderBones(IntPtr L)
    {
        // Arguments are the skinned renderer, the bone root object, a path under that root and a
        // table of bone names; each failure raises a Lua traceback error before any bones are
        // touched.
        IntPtr self = LuaDLL.lua_touserdata(L, 1);
        SkinnedMeshRenderer skinmesh = null;

        object obj = null;

        if (LuaStatic.GetObj(self, out obj))
        {
            skinmesh = (SkinnedMeshRenderer)obj;
        }
        else
        {
            LuaStatic.traceback(L, "Lua traceback:");

            LuaDLL.lua_error(L);
            return 1;
        }

        self = LuaDLL.lua_touserdata(L, 2);
        GameObject bone_root = null;

        if (LuaStatic.GetObj(self, out obj))
        {
            bone_root = (GameObject)obj;
        }
        else
        {
            LuaStatic.traceback(L, "Lua traceback:");

            LuaDLL.lua_error(L);
            return 1;
        }

        string bonename = LuaDLL.lua_tostring(L, 3);

        // Transform.Find takes a name or slash-separated path relative to bone_root, so only the
        // subtree under that node is searched.
        Transform parent_node = bone_root.transform.Find(bonename);
        if (parent_node == null)
        {
            LuaStatic.traceback(L, "Lua traceback:");

            LuaDLL.lua_error(L);
            return 1;
        }

        // The static map starts empty, since it is cleared at the end of each successful call.
        get_all_child_trans(parent_node, ref s_child_transmap);
        
        // lua_objlen gives the table's sequence length, and the loop reads entries 1..n through
        // index -2. That works only while the table is at the top of the stack, so the table must
        // be the last argument passed.
        int bonenum = LuaDLL.lua_objlen(L, 4);

        for (int i = 0; i < bonenum; ++i)
        {
            LuaDLL.lua_pushinteger(L, i + 1);
            LuaDLL.lua_gettable(L, -2);

            // Nil entries add nothing to the list, so each nil shortens the bones array by one and
            // moves later bones down.
            if (!LuaDLL.lua_isnil(L, -1))
            {
                string bonename2 = LuaDLL.lua_tostring(L, -1);
                Transform tran2;
                // Names not found under parent_node are filled with null, so the bones array keeps
                // the same length and order as the table.
                s_child_transmap.TryGetValue(bonename2, out tran2);
                s_bone_list.Add(tran2);
            }

            LuaDLL.lua_pop(L, 1);
        }

        // The list is copied to a new array before both scratch collections are cleared for the
        // next call.
        skinmesh.bones = s_bone_list.ToArray();

        s_bone_list.Clear();
        s_child_transmap.Clear();

        return 0;
    }

    // 添加或修改冷却时间数据
    // 参数1：冷却时间ID
    // 参数2：冷却时间长度（毫秒）
    // 参数3：当前已经冷却的时间长度（毫秒）
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static public int AddCoolDownData(IntPtr L)
    {
        int cdId = 0;

        int cdMaxTime = 0;

        int cdCurTime = 0;

        cdId = LuaDLL.lua_tointeger(L, 1);

        cdMaxTime = LuaDLL.lua_tointeger(L, 2);

        cdCurTime = LuaDLL.lua_tointeger(L, 3);

        // Milliseconds from Lua become float seconds: a 1500 ms cooldown with 250 ms elapsed is
        // stored as 1.5 and 0.25.
        ECGameInst.Instance.TimeMgr.SetCoolDownData(cdId, cdMaxTime / 1000.0f, cdCurTime / 1000.0f);

        return 0;
    }

    // 修改已存在的冷却时间数据，如果不存在，则不进行任何操作
    // 参数1：冷却时间ID
    // 参数2：冷却时间长度（毫秒）
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static public int UpdateCoolDownData(IntPtr L)
    {
        int cdId = 0;

        int cdMaxTime = 0;

        cdId = LuaDLL.lua_tointeger(L, 1);

        cdMaxTime = LuaDLL.lua_tointeger(L, 2);

        // Only an existing cooldown is changed, and its current time is kept.
        CoolDownItem data = ECGameInst.Instance.TimeMgr.GetCoolDownData(cdId);
        if (data != null)
            ECGameInst.Instance.TimeMgr.SetCoolDownData(cdId, data.CurTime, cdMaxTime / 1000.0f);

        return 0;
    }
    
    // 增减某个已存在的冷却时间的当前冷却时长，如果这个冷却时间不存在，则不进行任何操作
    // 参数1：冷却时间ID
    // 参数2：用于修改的冷却时间（毫秒），这个时间可以为负数，正数代表增加当前冷却时长，负数代表缩减当前的冷却时长
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static public int ModifyCoolDownData(IntPtr L)
    {
        int cdId = 0;

        int cdCurTimeToModify = 0;

        cdId = LuaDLL.lua_tointeger(L, 1);

        cdCurTimeToModify = LuaDLL.lua_tointeger(L, 2);

        // The delta keeps its sign through the conversion: -500 ms shortens the current time by
        // 0.5 s.
        ECGameInst.Instance.TimeMgr.ModifyCoolDownData(cdId, cdCurTimeToModify / 1000.0f);

        return 0;
    }

    // 获取冷却时间数据
    // 参数1：冷却时间ID
    // 返回值1：冷却时间的进度，以秒为单位
    // 返回值2：冷却时间的总时长，以秒为单位
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static public int GetCoolDownData(IntPtr L)
    {
        int cdId = 0;

        cdId = LuaDLL.lua_tointeger(L, 1);

        CoolDownItem data = ECGameInst.Instance.TimeMgr.GetCoolDownData(cdId);

        // An unknown id still yields two results, both 0, so Lua callers can always read two
        // values.
        if (data == null)
        {
            LuaDLL.lua_pushnumber(L, 0);
            LuaDLL.lua_pushnumber(L, 0);
        }
        else
        {
            LuaDLL.lua_pushnumber(L, data.CurTime);

            LuaDLL.lua_pushnumber(L, data.MaxTime);
        }

        return 2;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static public int GC(IntPtr L)
    {
        System.GC.Collect();
        return 0;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static public int GetMonoTotalMemory(IntPtr L)
    {
        // false asks for the current managed heap size without waiting for a collection to finish
        // first.
        long l = System.GC.GetTotalMemory(false);
        LuaDLL.lua_pushnumber(L, l);
        return 1;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static public int Utf8ToUnicode(IntPtr L)
    {
        string strUTF8 = LuaDLL.lua_tostring(L, 1);
        byte[] strUnicode = ECUtility.Utf8ToUnicode(strUTF8);
        // The explicit length keeps any zero bytes in the encoded result, which a plain string
        // push could cut short.
        LuaDLL.lua_pushlstring(L, strUnicode, strUnicode.Length);
        return 1;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static public int UnicodeToUtf8(IntPtr L)
    {
        // The raw bytes of argument 1 are read, not a converted string, so the input keeps its
        // exact byte content.
        byte[] strUnicode = LuaDLL.lua_tolstring(L, 1);
        string strUTF8 = ECUtility.UnicodeToUtf8(strUnicode);
        LuaDLL.lua_pushstring(L, strUTF8);
        return 1;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static public int Utf8ToGB2312(IntPtr L)
    {
        string strUTF8 = LuaDLL.lua_tostring(L, 1);
        string strGB2312 = ECUtility.Utf8ToGB2312(strUTF8);
        LuaDLL.lua_pushstring(L, strGB2312);
        return 1;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static public int GB2312ToUtf8(IntPtr L)
    {
        string strGB2312 = LuaDLL.lua_tostring(L, 1);
        string strUTF8 = ECUtility.GB2312ToUtf8(strGB2312);
        LuaDLL.lua_pushstring(L, strUTF8);
        return 1;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static public int OctetsBase64Encode(IntPtr L)
    {
        object obj = null;
        var self1 = LuaDLL.lua_touserdata(L, 1);
        LANRAREL.Common.Octets p1 = null;

        obj = null;
        // Argument 1 must resolve to an Octets object; otherwise a traceback is raised as a Lua
        // error.
        if (LuaStatic.GetObj(self1, out obj))
        {
            p1 = (LANRAREL.Common.Octets)obj;
        }
        else
        {
            LuaStatic.traceback(L, "Lua traceback:");
            LuaDLL.lua_error(L);
            return 1;
        }

        try
        {
            var base64str = Convert.ToBase64String(p1.getBytes());
            LuaDLL.lua_pushstring(L, base64str);
        }
        catch(System.Exception ex)
        {
            // Failures in conversion are logged as a warning, not raised as a Lua error.
            string s = string.Empty;
            Debug.LogWarning("OctetsBase64Encode: error! " + ex.ToString() + s);
        }
        return 1;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static public int OctetsBase64Decode(IntPtr L)
    {
        var base64str = LuaDLL.lua_tostring(L, 1);
        try
        {
            // Input that is not valid Base64 throws FormatException here, and it is logged by the
            // catch below.
            var bytes = System.Convert.FromBase64String(base64str);
            var so = new LANRAREL.Common.Octets(bytes);
            LuaStatic.addGameObject2Lua(L, so, "Octets");
        }
        catch(System.Exception ex)
        {
            string s = string.Empty;
            Debug.LogWarning("OctetsBase64Decode: error! " + ex.ToString() + s);
        }

        return 1;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static public int GetPreciseSupportHeiByPos(IntPtr L)
    {
        Vector3 p1 = new Vector3();
        // Argument 1 must be a table holding the position; arguments 2 to 5 must be numbers,
        // checked one after another.
        if(!LuaDLL.lua_istable(L, 1))
        {
            LuaDLL.lua_pushstring(L, "GetPreciseSupportHeiByPos: param 1 must be vector3(curPos)");
            LuaDLL.lua_error(L);
            return 1;
        }
        p1 = LuaStatic.ReadVector3FromLua(L, 1);

        float p2 = 0;

        if(!LuaDLL.lua_isnumber(L, 2))
        {
            LuaDLL.lua_pushstring(L, "GetPreciseSupportHeiByPos: param 2 must be float(ext)");
            LuaDLL.lua_error(L);
            return 1;
        }

        p2 = (float)LuaDLL.lua_tonumber(L, 2);

        float p3 = 0;
        if(!LuaDLL.lua_isnumber(L, 3))
        {
            LuaDLL.lua_pushstring(L, "GetPreciseSupportHeiByPos: param 3 must be number(fAboveH1)");
            LuaDLL.lua_error(L);
            return 1;
        }
        p3 = (float)LuaDLL.lua_tonumber(L, 3);

        float p4 = 0;
        if(!LuaDLL.lua_isnumber(L, 4))
        {
            LuaDLL.lua_pushstring(L, "GetPreciseSupportHeiByPos: param 4 must be number(fAboveH2)");
            LuaDLL.lua_error(L);
            return 1;
        }
        p4 = (float)LuaDLL.lua_tonumber(L, 4);

        float p5 = 0;
        
        if(!LuaDLL.lua_isnumber(L, 5))
        {
            LuaDLL.lua_pushstring(L, "GetPreciseSupportHeiByPos: param 5 must be number(fAboveFinale)");
            LuaDLL.lua_error(L);
            return 1;
        }
        p5 = (float)LuaDLL.lua_tonumber(L, 5);

        // All five values are passed in the same order they were read from the stack.
        float ret = ECUtility.GetPreciseSupportHeiByPos(p1, p2, p3, p4, p5);
        LuaDLL.lua_pushnumber(L, ret);
        return 1;
    }
	
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
    static public int GetDestSpecJumpPos(IntPtr L)
    {
        Vector3 p1 = new Vector3();
        if(!LuaDLL.lua_istable(L, 1))
        {
            LuaDLL.lua_pushstring(L, "GetDestSpecJumpPos: param 1 must be vector3(vCurPos)");
            LuaDLL.lua_error(L);
            return 1;
        }
        p1 = LuaStatic.ReadVector3FromLua(L, 1);

        Vector3 p2 = new Vector3();
        if(!LuaDLL.lua_istable(L, 2))
        {
            LuaDLL.lua_pushstring(L, "GetDestSpecJumpPos: param 2 must be vector3(vSpeedH)");
            LuaDLL.lua_error(L);
            return 1;
        }
        p2 = LuaStatic.ReadVector3FromLua(L, 2);

        float p3 = 0;
        if(!LuaDLL.lua_isnumber(L, 3))
        {
            LuaDLL.lua_pushstring(L, "GetDestSpecJumpPos: param 3 must be float(total_time)");
            LuaDLL.lua_error(L);
            return 1;
        }
        p3 = LuaDLL.lua_tofloat(L, 3);

        float p4 = 0;
        if(!LuaDLL.lua_isnumber(L, 4))
        {
            LuaDLL.lua_pushstring(L, "GetDestSpecJumpPos: param 4 must be float(upward_time)");
            LuaDLL.lua_error(L);
            return 1;
        }
        p4 = LuaDLL.lua_tofloat(L, 4);

        float p5 = 0;
        if(!LuaDLL.lua_isnumber(L, 5))
        {
            LuaDLL.lua_pushstring(L, "GetDestSpecJumpPos: param 5 must be float(up_height)");
            LuaDLL.lua_error(L);
            return 1;
        }
        p5 = LuaDLL.lua_tofloat(L, 5);
        float p6 = 0;
        if(!LuaDLL.lua_isnumber(L, 6))
        {
            LuaDLL.lua_pushstring(L, "GetDestSpecJumpPos: param 6 must be float(down_height)");
            LuaDLL.lua_error(L);
            return 1;
        }
        p6 = LuaDLL.lua_tofloat(L, 6);

        float p7 = 0;
        if(!LuaDLL.lua_isnumber(L, 7))
        {
            LuaDLL.lua_pushstring(L, "GetDestSpecJumpPos: param 7 must be float(fSplitTime)");
            LuaDLL.lua_error(L);
            return 1;
        }
        p7 = LuaDLL.lua_tofloat(L, 7);

        // These starting values are always replaced, since the out parameters must be assigned by
        // the call below.
        float new_down_time = p5;
        float new_up_time = p4;
        float new_total_time = p3;
        Vector3 ret = ECUtility.GetDestSpecJumpPos(p1, p2, p3, p4, p5, p6, p7, out new_down_time, out new_up_time, out new_total_time);
        // Six numbers come back: the destination x, y and z, then the down, up and total times.
        // That order differs from the total, upward order of the input.
        LuaDLL.lua_pushnumber(L, ret.x);
        LuaDLL.lua_pushnumber(L, ret.y);
        LuaDLL.lua_pushnumber(L, ret.z);

        LuaDLL.lua_pushnumber(L, new_down_time);
        LuaDLL.lua_pushnumber(L, new_up_time);
        LuaDLL.lua_pushnumber(L, new_total_time);
        return 6;
    }
}
