/// <summary>
/// GameLuaInterface
/// Description: 游戏内Lua接口
/// </summary>
using LuaInterface;
using UnityEngine;

public partial class GameLuaInterface {
    #region 基础相关

    /// <summary>
    /// Static field that holds the table built by Register. It is null until Register first runs,
    /// and each later call replaces it with a new array. Code that reads it must handle null, and
    /// must not keep an older array and expect it to stay current. Because the field is static, the
    /// array and every handler delegate inside it stay reachable after Register returns. It is
    /// internal, so other code in the same assembly can read or reassign it.
    /// </summary>
    internal static LuaInterface.LuaL_Reg[] Lua_funcs = null;
    /// <summary>
    /// Binds the game-side handlers to the Lua state passed in as L, in two steps. First it builds
    /// a fresh array of name and handler pairs into Lua_funcs. Then it hands that array, with the
    /// name "GameUtil", to LuaL_SetFuncs. It returns nothing and does no checks of its own on L, so
    /// whatever pointer the caller gives goes straight through to LuaL_SetFuncs. To expose another
    /// handler, add one entry to the array; nothing else in this method needs to change.
    /// </summary>
    public static void Register(System.IntPtr L)
    {
        // Each entry pairs a string name with a method group. The compiler converts each method
        // group to the delegate type the LuaL_Reg constructor takes, so every handler must exist
        // in this partial class with a matching signature or the build fails. The string need not
        // equal the method name: "AsyncLoad" is paired with LuaAsyncLoadResource and "SyncLoad"
        // with LuaSyncLoadResource, so searching for the string alone will not find those methods.
        // For "Equals", overload resolution picks whichever Equals overload fits that delegate
        // type.
        Lua_funcs = new LuaInterface.LuaL_Reg[]
        {
            new LuaInterface.LuaL_Reg("GetCurCodeVersion", GetCurCodeVersion)
, new LuaInterface.LuaL_Reg("IsUniSDK", IsUniSDK)
, new LuaInterface.LuaL_Reg("SimuCrash", SimuCrash)
, new LuaInterface.LuaL_Reg("Equals", Equals)
, new LuaInterface.LuaL_Reg("PauseTrigger", PauseTrigger)
, new LuaInterface.LuaL_Reg("SetDefaultSyncIO", SetDefaultSyncIO)
, new LuaInterface.LuaL_Reg("SetDefaultCreateImmidiate", SetDefaultCreateImmidiate)
, new LuaInterface.LuaL_Reg("SetLoadTimeLimit", SetLoadTimeLimit)
, new LuaInterface.LuaL_Reg("SetCreateImmidiateThreshold", SetCreateImmidiateThreshold)
, new LuaInterface.LuaL_Reg("SetResDelay", SetResDelay)
, new LuaInterface.LuaL_Reg("GetResDelay", GetResDelay)
, new LuaInterface.LuaL_Reg("AsyncLoad", LuaAsyncLoadResource)
, new LuaInterface.LuaL_Reg("SyncLoad", LuaSyncLoadResource)
, new LuaInterface.LuaL_Reg("PrintResourceCache", PrintResourceCache)
, new LuaInterface.LuaL_Reg("ClearResourceCache", ClearResourceCache)
, new LuaInterface.LuaL_Reg("GetLoadingResourceCount", GetLoadingResourceCount)
, new LuaInterface.LuaL_Reg("SetFileLoaderLowPriority", SetFileLoaderLowPriority)
, new LuaInterface.LuaL_Reg("AddMoveBehavior", AddMoveBehavior)
, new LuaInterface.LuaL_Reg("AddHPMoveBehavior", AddHPMoveBehavior)
, new LuaInterface.LuaL_Reg("ChangeHPMoveBehParam", ChangeHPMoveBehParam)
, new LuaInterface.LuaL_Reg("AddTurnBehavior", AddTurnBehavior)
, new LuaInterface.LuaL_Reg("AddSpecJumpBehavior", AddSpecJumpBehavior)
, new LuaInterface.LuaL_Reg("ChangeSpecJumpTargetPos", ChangeSpecJumpTargetPos)
, new LuaInterface.LuaL_Reg("AddChargeBehavior", AddChargeBehavior)
, new LuaInterface.LuaL_Reg("FindChargeBehavior", FindChargeBehavior)
, new LuaInterface.LuaL_Reg("RemoveChargeBehavior", RemoveChargeBehavior)
, new LuaInterface.LuaL_Reg("ChangeChargeTargetPos", ChangeChargeTargetPos)
, new LuaInterface.LuaL_Reg("AddHPJoystickMoveBehavior", AddHPJoystickMoveBehavior)
, new LuaInterface.LuaL_Reg("AddHPArcMoveBehavior", AddHPArcMoveBehavior)
, new LuaInterface.LuaL_Reg("ChangeHPArcMoveSpeed", ChangeHPArcMoveSpeed)
, new LuaInterface.LuaL_Reg("AddHPAutoMoveBehavior", AddHPAutoMoveBehavior)
, new LuaInterface.LuaL_Reg("RemoveBehavior", RemoveBehavior)
, new LuaInterface.LuaL_Reg("IsMovingHorizontal", IsMovingHorizontal)
, new LuaInterface.LuaL_Reg("AddECObjectComponent", AddECObjectComponent)
, new LuaInterface.LuaL_Reg("SetLightmaps", SetLightmaps)
, new LuaInterface.LuaL_Reg("SetLightprobes", SetLightprobes)
, new LuaInterface.LuaL_Reg("SetServerTime", SetServerTime)
, new LuaInterface.LuaL_Reg("GetServerGMTTime", GetServerGMTTime)
, new LuaInterface.LuaL_Reg("GetServerTimeThisWeek", GetServerTimeThisWeek)
, new LuaInterface.LuaL_Reg("GetTimeStampDateTime", GetTimeStampDateTime)
, new LuaInterface.LuaL_Reg("GetMillisecondsFromEpoch", GetMillisecondsFromEpoch)
, new LuaInterface.LuaL_Reg("GetTickCount", GetTickCount)
, new LuaInterface.LuaL_Reg("GetServerSendTime", GetServerSendTime)
, new LuaInterface.LuaL_Reg("GetServerDeltaTime", GetServerDeltaTime)
, new LuaInterface.LuaL_Reg("SetTimeZoneBias", SetTimeZoneBias)
, new LuaInterface.LuaL_Reg("SystemLocalTime", SystemLocalTime)
, new LuaInterface.LuaL_Reg("OnPrtc_GameDataSend", OnPrtc_GameDataSend)
, new LuaInterface.LuaL_Reg("AddSleepTimeoutController", AddSleepTimeoutController)
, new LuaInterface.LuaL_Reg("SetSleepTimeoutController", SetSleepTimeoutController)
, new LuaInterface.LuaL_Reg("RemoveSleepTimeoutController", RemoveSleepTimeoutController)
, new LuaInterface.LuaL_Reg("GetProtoStream", GetProtoStream)
, new LuaInterface.LuaL_Reg("SetMoveStampSn", SetMoveStampSn)
, new LuaInterface.LuaL_Reg("RestHostComponentInfo", RestHostComponentInfo)
, new LuaInterface.LuaL_Reg("NotifyObjectPos", NotifyObjectPos)
, new LuaInterface.LuaL_Reg("AddTimer", AddTimer)
, new LuaInterface.LuaL_Reg("DelayTimer", DelayTimer)
, new LuaInterface.LuaL_Reg("RemoveTimer", RemoveTimer)
, new LuaInterface.LuaL_Reg("ResetTimer", ResetTimer)
, new LuaInterface.LuaL_Reg("PrintTimer", PrintTimer)
, new LuaInterface.LuaL_Reg("PrintAllTimers", PrintAllTimers)
, new LuaInterface.LuaL_Reg("AddGlobalTimer", AddGlobalTimer)
, new LuaInterface.LuaL_Reg("AddGlobalLateTimer", AddGlobalLateTimer)
, new LuaInterface.LuaL_Reg("RemoveGlobalTimer", RemoveGlobalTimer)
, new LuaInterface.LuaL_Reg("ResetGlobalTimer", ResetGlobalTimer)
, new LuaInterface.LuaL_Reg("SetGlobalTimer", SetGlobalTimer)
, new LuaInterface.LuaL_Reg("GetAllTimerDebugInfo", GetAllTimerDebugInfo)
, new LuaInterface.LuaL_Reg("GetResouceVersions", GetResouceVersions)
, new LuaInterface.LuaL_Reg("PreloadHUDFont", PreloadHUDFont)
, new LuaInterface.LuaL_Reg("SetHudText", SetHudText)
, new LuaInterface.LuaL_Reg("AddSkyBoxBehavior", AddSkyBoxBehavior)
, new LuaInterface.LuaL_Reg("SetSupportPlaneRaycastMask", SetSupportPlaneRaycastMask)
, new LuaInterface.LuaL_Reg("GetSupportPlaneRaycastMask", GetSupportPlaneRaycastMask)
, new LuaInterface.LuaL_Reg("RequestFx", RequestFx)
, new LuaInterface.LuaL_Reg("RequestSound", RequestSound)
, new LuaInterface.LuaL_Reg("GetSoundMute", GetSoundMute)
, new LuaInterface.LuaL_Reg("SetSoundMute", SetSoundMute)
, new LuaInterface.LuaL_Reg("SetSoundMaxCount", SetSoundMaxCount)
, new LuaInterface.LuaL_Reg("Distance", Distance)
, new LuaInterface.LuaL_Reg("DistanceH", DistanceH)
, new LuaInterface.LuaL_Reg("Lerp", Lerp)
, new LuaInterface.LuaL_Reg("Lerpf", Lerpf)
, new LuaInterface.LuaL_Reg("LerpAngle", LerpAngle)
, new LuaInterface.LuaL_Reg("ShowFPS", ShowFPS)
, new LuaInterface.LuaL_Reg("ShowStat", ShowStat)
, new LuaInterface.LuaL_Reg("ShowMemAlloc", ShowMemAlloc)
, new LuaInterface.LuaL_Reg("ProtocolStatistic", ProtocolStatistic)
, new LuaInterface.LuaL_Reg("AddStatInfo", AddStatInfo)
, new LuaInterface.LuaL_Reg("GetTotalTimerCount", GetTotalTimerCount)
, new LuaInterface.LuaL_Reg("PrintTotalTimerTraceback", PrintTotalTimerTraceback)
, new LuaInterface.LuaL_Reg("GetAssetsPath", GetAssetsPath)
, new LuaInterface.LuaL_Reg("RemoveAllStatInfo", RemoveAllStatInfo)
, new LuaInterface.LuaL_Reg("StaticBatching", StaticBatching)
, new LuaInterface.LuaL_Reg("GenAlphaTexFromJPG", GenAlphaTexFromJPG)
, new LuaInterface.LuaL_Reg("SetSkinRenderBones", SetSkinRenderBones)
, new LuaInterface.LuaL_Reg("AddRegion", AddRegion)
, new LuaInterface.LuaL_Reg("ClearRegions", ClearRegions)
, new LuaInterface.LuaL_Reg("GC", GC)
, new LuaInterface.LuaL_Reg("GetMonoTotalMemory", GetMonoTotalMemory)
, new LuaInterface.LuaL_Reg("AddCoolDownData", AddCoolDownData)
, new LuaInterface.LuaL_Reg("UpdateCoolDownData", UpdateCoolDownData)
, new LuaInterface.LuaL_Reg("ModifyCoolDownData", ModifyCoolDownData)
, new LuaInterface.LuaL_Reg("GetCoolDownData", GetCoolDownData)
, new LuaInterface.LuaL_Reg("AddCoolDownComponent", AddCoolDownComponent)
, new LuaInterface.LuaL_Reg("AddTimeStampCountDownComponent", AddTimeStampCountDownComponent)
, new LuaInterface.LuaL_Reg("AddDieFlyEffect", AddDieFlyEffect)
, new LuaInterface.LuaL_Reg("SetProgress", SetProgress)
, new LuaInterface.LuaL_Reg("SetShakeDetectorParam", SetShakeDetectorParam)
, new LuaInterface.LuaL_Reg("Utf8ToUnicode", Utf8ToUnicode)
, new LuaInterface.LuaL_Reg("UnicodeToUtf8", UnicodeToUtf8)
, new LuaInterface.LuaL_Reg("Utf8ToGB2312", Utf8ToGB2312)
, new LuaInterface.LuaL_Reg("GB2312ToUtf8", GB2312ToUtf8)
, new LuaInterface.LuaL_Reg("OctetsBase64Encode", OctetsBase64Encode)
, new LuaInterface.LuaL_Reg("OctetsBase64Decode", OctetsBase64Decode)
, new LuaInterface.LuaL_Reg("GetDestSpecJumpPos", GetDestSpecJumpPos)
, new LuaInterface.LuaL_Reg("GetPreciseSupportHeiByPos", GetPreciseSupportHeiByPos)
, new LuaInterface.LuaL_Reg("GetDestPosHeightFromCurPos", GetDestPosHeightFromCurPos)
, new LuaInterface.LuaL_Reg("GetSupportPlaneHeight", GetSupportPlaneHeight)
, new LuaInterface.LuaL_Reg("GetSlopeGroundDirAndNormal", GetSlopeGroundDirAndNormal)
, new LuaInterface.LuaL_Reg("GetSurfaceMaterial", GetSurfaceMaterial)
, new LuaInterface.LuaL_Reg("CheckSupportPlaneType", CheckSupportPlaneType)
, new LuaInterface.LuaL_Reg("CheckArcPointAvailable", CheckArcPointAvailable)
, new LuaInterface.LuaL_Reg("CheckLinePointAvailable", CheckLinePointAvailable)
, new LuaInterface.LuaL_Reg("EnableHudText", EnableHudText)
, new LuaInterface.LuaL_Reg("EnableIOLog", EnableIOLog)
, new LuaInterface.LuaL_Reg("GetIOLog", GetIOLog)
, new LuaInterface.LuaL_Reg("EnableResLog", EnableResLog)
, new LuaInterface.LuaL_Reg("GetResLog", GetResLog)
, new LuaInterface.LuaL_Reg("GetAnnouncementDownloadURL", GetAnnouncementDownloadURL)
, new LuaInterface.LuaL_Reg("ToggleUIDebug", ToggleUIDebug)
, new LuaInterface.LuaL_Reg("FindResCache", FindResCache)
, new LuaInterface.LuaL_Reg("IsContainRes", IsContainRes)
, new LuaInterface.LuaL_Reg("AddResCache", AddResCache)
, new LuaInterface.LuaL_Reg("UpdateResCache", UpdateResCache)
, new LuaInterface.LuaL_Reg("RemoveAllResCache", RemoveAllResCache)
, new LuaInterface.LuaL_Reg("GetResCacheCount", GetResCacheCount)
, new LuaInterface.LuaL_Reg("CreateFencingMesh", CreateFencingMesh)
, new LuaInterface.LuaL_Reg("CreateDirectoryForFile", CreateDirectoryForFile)
, new LuaInterface.LuaL_Reg("IsRunningInEditor", IsRunningInEditor)
, new LuaInterface.LuaL_Reg("GetMaxNGUIDepthRecursively", GetMaxNGUIDepthRecursively)
, new LuaInterface.LuaL_Reg("AddNGUIDepthRecursively", AddNGUIDepthRecursively)
, new LuaInterface.LuaL_Reg("NewGUID", NewGUID)
, new LuaInterface.LuaL_Reg("GetProgramCurrentVersionInfo", GetProgramCurrentVersionInfo)
, new LuaInterface.LuaL_Reg("IsEvaluation", IsEvaluation)
, new LuaInterface.LuaL_Reg("IsForceGuest", IsForceGuest)
, new LuaInterface.LuaL_Reg("ReleaseAll", ReleaseAll)
, new LuaInterface.LuaL_Reg("UnloadUnusedAssets", UnloadUnusedAssets)
, new LuaInterface.LuaL_Reg("SetMaxResCacheCount", SetMaxResCacheCount)
, new LuaInterface.LuaL_Reg("SetMaxResCacheTime", SetMaxResCacheTime)
, new LuaInterface.LuaL_Reg("BeginSamp", BeginSamp)
, new LuaInterface.LuaL_Reg("EndSamp", EndSamp)
, new LuaInterface.LuaL_Reg("LuaProfilerStart", LuaProfilerStart)
, new LuaInterface.LuaL_Reg("LuaProfilerStop", LuaProfilerStop)
, new LuaInterface.LuaL_Reg("DestroyGameUpdateBackgroundDialog", DestroyGameUpdateBackgroundDialog)
, new LuaInterface.LuaL_Reg("YYBCheckNeedUpdate", YYBCheckNeedUpdate)
, new LuaInterface.LuaL_Reg("YYBPopup", YYBPopup)
, new LuaInterface.LuaL_Reg("GenRandomSeed", GenRandomSeed)
, new LuaInterface.LuaL_Reg("GetDiskFreeSpace", GetDiskFreeSpace)
, new LuaInterface.LuaL_Reg("md5", md5)
, new LuaInterface.LuaL_Reg("Base64Encode", Base64Encode)
, new LuaInterface.LuaL_Reg("Base64Decode", Base64Decode)
, new LuaInterface.LuaL_Reg("gifConvertPng", gifConvertPng)
, new LuaInterface.LuaL_Reg("GetSpecialRegion", GetSpecialRegion)
, new LuaInterface.LuaL_Reg("getTextureAssetCacheCount", getTextureAssetCacheCount)
, new LuaInterface.LuaL_Reg("downLoadUrl", downLoadUrl)
, new LuaInterface.LuaL_Reg("upLoadFile", upLoadFile)
, new LuaInterface.LuaL_Reg("LoadTexture", LoadTexture)
, new LuaInterface.LuaL_Reg("RawGetPosition", RawGetPosition)
, new LuaInterface.LuaL_Reg("RawGetForward", RawGetForward)
, new LuaInterface.LuaL_Reg("PrintObjMapTypesInfo", PrintObjMapTypesInfo)
, new LuaInterface.LuaL_Reg("PrintObjTraceInfo", PrintObjTraceInfo)
, new LuaInterface.LuaL_Reg("GetObjMapCount", GetObjMapCount)
, new LuaInterface.LuaL_Reg("GetLuaRefObjCount", GetLuaRefObjCount)
, new LuaInterface.LuaL_Reg("DumpLuaRefObjs", DumpLuaRefObjs)
, new LuaInterface.LuaL_Reg("UIReleaseInactive", UIReleaseInactive)
, new LuaInterface.LuaL_Reg("UnbindUserData", UnbindUserData)
, new LuaInterface.LuaL_Reg("GetUsedHeap", GetUsedHeap)
, new LuaInterface.LuaL_Reg("FontRequestCharactersInTexture", FontRequestCharactersInTexture)
, new LuaInterface.LuaL_Reg("CheckSkillGfx", CheckSkillGfx)
, new LuaInterface.LuaL_Reg("RecordProtocolBegin", RecordProtocolBegin)
, new LuaInterface.LuaL_Reg("RecordProtocolEnd", RecordProtocolEnd)
, new LuaInterface.LuaL_Reg("RecordProtocolFlush", RecordProtocolFlush)
, new LuaInterface.LuaL_Reg("RecordProtocol", RecordProtocol)
, new LuaInterface.LuaL_Reg("ReplayProtocolBegin", ReplayProtocolBegin)
, new LuaInterface.LuaL_Reg("ReplayProtocolEnd", ReplayProtocolEnd)
, new LuaInterface.LuaL_Reg("OnReplayProtocolStart", OnReplayProtocolStart)
, new LuaInterface.LuaL_Reg("ReadProtocol", ReadProtocol)
, new LuaInterface.LuaL_Reg("ReportProtocolRecord", ReportProtocolRecord)
, new LuaInterface.LuaL_Reg("ScreenShot", ScreenShot)
, new LuaInterface.LuaL_Reg("LuaCutImage", LuaCutImage)
, new LuaInterface.LuaL_Reg("SaveTex2D", SaveTex2D)
, new LuaInterface.LuaL_Reg("GetFileLastAccessTime", GetFileLastAccessTime)
, new LuaInterface.LuaL_Reg("SetFileLastAccessTime", SetFileLastAccessTime)
, new LuaInterface.LuaL_Reg("IsFileExist", IsFileExist)
, new LuaInterface.LuaL_Reg("GetServerList", GetServerList)
, new LuaInterface.LuaL_Reg("RequestDirInfo", RequestDirInfo)
, new LuaInterface.LuaL_Reg("GetDirVersion", GetDirVersion)
, new LuaInterface.LuaL_Reg("IsNoResourceUpdate", IsNoResourceUpdate)
, new LuaInterface.LuaL_Reg("GetLocalResourceVersion", GetLocalResourceVersion)
, new LuaInterface.LuaL_Reg("ReadFileAllContent", ReadFileAllContent)
, new LuaInterface.LuaL_Reg("DeleteFile", DeleteFile)
, new LuaInterface.LuaL_Reg("HasDebugPath", HasDebugPath)
, new LuaInterface.LuaL_Reg("SetTerrainPixelError", SetTerrainPixelError)
, new LuaInterface.LuaL_Reg("IsiOSOfficial", IsiOSOfficial)
, new LuaInterface.LuaL_Reg("IsOfficialEvaluation", IsOfficialEvaluation)
, new LuaInterface.LuaL_Reg("InitProfilerRecord", InitProfilerRecord)
, new LuaInterface.LuaL_Reg("GetGlobalTimerCount", GetGlobalTimerCount)
, new LuaInterface.LuaL_Reg("GetGlobalLateTimerCount", GetGlobalLateTimerCount)
, new LuaInterface.LuaL_Reg("GetBindUserdataCount", GetBindUserdataCount)
, new LuaInterface.LuaL_Reg("GetCurrentResCacheCount", GetCurrentResCacheCount)
, new LuaInterface.LuaL_Reg("GetCurrentFxCacheCount", GetCurrentFxCacheCount)
, new LuaInterface.LuaL_Reg("GetCurrentECOCCount", GetCurrentECOCCount)
, new LuaInterface.LuaL_Reg("QProfilerStart", QProfilerStart)
, new LuaInterface.LuaL_Reg("QProfilerStop", QProfilerStop)
, new LuaInterface.LuaL_Reg("GetBatteryRatio", GetBatteryRatio)
, new LuaInterface.LuaL_Reg("EnableAndroidKeyBoard", EnableAndroidKeyBoard)
, new LuaInterface.LuaL_Reg("PlayFullScreenMovie", PlayFullScreenMovie)
, new LuaInterface.LuaL_Reg("CheckIsLinkBroken", CheckIsLinkBroken)
, new LuaInterface.LuaL_Reg("CaptureScreen", CaptureScreen)
, new LuaInterface.LuaL_Reg("SetAutoMoveCheckLocalCollider", SetAutoMoveCheckLocalCollider)
, new LuaInterface.LuaL_Reg("RegisterKeyboardCheck", RegisterKeyboardCheck)
, new LuaInterface.LuaL_Reg("RegisterKeyboardRangeCheck", RegisterKeyboardRangeCheck)
, new LuaInterface.LuaL_Reg("AsyncLoadLuaBuffer", AsyncLoadLuaBuffer)
, new LuaInterface.LuaL_Reg("InjectField", InjectField)
, new LuaInterface.LuaL_Reg("RegisterCustomHUDTextCurve", RegisterCustomHUDTextCurve)
, new LuaInterface.LuaL_Reg("KillProcess", KillProcess)
, new LuaInterface.LuaL_Reg("WriteEncryptFileText", WriteEncryptFileText)
, new LuaInterface.LuaL_Reg("ReadEncryptFileText", ReadEncryptFileText)
, new LuaInterface.LuaL_Reg("DumpSceneTree", DumpSceneTree)
        };

        // Runs only after the whole array has been assigned, so Lua_funcs already holds the exact
        // array being passed here. Every handler in it is registered under the single name
        // "GameUtil", with the string in each entry as its key within that set. A second call to
        // Register builds another array and repeats this call with it.
        LuaInterface.LuaL_Reg.LuaL_SetFuncs(L, "GameUtil", Lua_funcs);

    }

    #endregion

    /// <summary>
    /// Bit flags in which each member is a distinct power of two, so several can be combined with
    /// bitwise OR and tested with AND. For example, v = PERFORM_FLAGS_MOVE | PERFORM_FLAGS_DIR has
    /// numeric value 6. Then (v &amp; PERFORM_FLAGS_DIR) is nonzero, while (v &amp;
    /// PERFORM_FLAGS_TARGET_LIST) is zero. The enum has no Flags attribute, so ToString on a
    /// combined value like 6 yields "6" rather than the joined member names. The underlying type is
    /// int by default.
    /// </summary>
    public enum PERFORM_FLAGS {
        /// <summary>
        /// Lowest bit, value 1. No member is named for zero, so a value with no flags set prints as
        /// "0".
        /// </summary>
        PERFORM_FLAGS_TARGET_LIST = 0x01,
        PERFORM_FLAGS_MOVE = 0x02,
        PERFORM_FLAGS_DIR = 0x04,
        PERFORM_FLAGS_PERSIST_MOVE = 0x08,
        PERFORM_FLAGS_DISPLAYE = 0x10,
        PERFORM_FLAGS_TIME_CHANGED = 0x20,
        /// <summary>
        /// Highest bit in use, 0x40 (64). With all seven members set, the combined value is 0x7F
        /// (127), and the next free bit is 0x80.
        /// </summary>
        PERFORM_FLAGS_1ST_PERFORM = 0x40,
    };
#region Test

    /// <summary>
    /// Small value type pairing a name string with an integer count. Being a struct, it is copied
    /// on assignment. A local taken from an array element or from a List indexer is therefore a
    /// separate copy, and raising its count leaves the stored element unchanged. Write the changed
    /// copy back, or modify an array element in place through its index. default(TypeNameCount) has
    /// a null name and a count of 0.
    /// </summary>
    private struct TypeNameCount {
        /// <summary>
        /// Null in a default instance, so any code that compares it or uses it as a key must allow
        /// for null.
        /// </summary>
        public string name;
        /// <summary>
        /// Plain int with no bounds check. It is 0 in a default instance and wraps to a negative
        /// number if raised past int.MaxValue in an unchecked context.
        /// </summary>
        public int count;
    }
#endregion
}
