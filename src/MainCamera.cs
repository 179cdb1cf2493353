using System;
using UnityEngine;

/// <summary>
/// The game's main camera: the camera settings Lua reads and writes (static, through the global
/// MainCamera of LuaMainCamera), the camera moves Lua starts, and the touch gestures that
/// ECHPInputFilter hands to the instance held by ECGameInst.
/// </summary>
public class MainCamera
{
    public static Camera s_controledCamera;

    public static bool automovemode;

    public static bool glidemode;

    public static bool lockmode;

    public static float hostrunspeed;

    public static float targethei;

    public static GameObject host;

    public static bool cgfollowmode;

    public static bool isLoginCam;

    public static float minpitch;

    public static float maxpitch;

    public bool IsLoginCam
    {
        get { throw new System.NotImplementedException("pending: [I]"); }
    }

    public void EndManualControl()
    {
        throw new System.NotImplementedException("pending: [I]");
    }

    public void OnGestureYawPitch(GESTURE_STATE state, float fDiffX, float fDiffY)
    {
        throw new System.NotImplementedException("pending: [I]");
    }

    public void OnGestureZoom(GESTURE_STATE state, float fDistDeltaRatio)
    {
        throw new System.NotImplementedException("pending: [I]");
    }

    public static void s_OnGestureZoom(GESTURE_STATE state, float fDistDeltaRatio)
    {
        throw new System.NotImplementedException("pending: [I]");
    }

    public static void ResetCamera(float pitch, float yaw, float dist, bool clamp, uint time)
    {
        throw new System.NotImplementedException("pending: [I]");
    }

    public static void QuickCloseUp(int t)
    {
        throw new System.NotImplementedException("pending: [I]");
    }

    public static void SetMinMaxDist(float minDist, float maxDist)
    {
        throw new System.NotImplementedException("pending: [I]");
    }

    public static void ChangeDestDist(float destDist)
    {
        throw new System.NotImplementedException("pending: [I]");
    }

    public static void EnableChangeDist(bool able)
    {
        throw new System.NotImplementedException("pending: [I]");
    }

    public static void SetCameraParam(float pitch, float yaw, float dist)
    {
        throw new System.NotImplementedException("pending: [I]");
    }

    public static void GetCameraParam(out float pitch, out float yaw, out float dist)
    {
        throw new System.NotImplementedException("pending: [I]");
    }

    public static void SetParamByPosAndDir(Vector3 camPos, Vector3 lookPos, Vector3 camUp)
    {
        throw new System.NotImplementedException("pending: [I]");
    }

    public static void SetLookRefBone(GameObject model, string boneName)
    {
        throw new System.NotImplementedException("pending: [I]");
    }

    public static void LookAtBone(GameObject model, string boneName, float xRot, float yRot, float zRot, bool bTurnBack)
    {
        throw new System.NotImplementedException("pending: [I]");
    }

    public static void StopLookAtBone()
    {
        throw new System.NotImplementedException("pending: [I]");
    }

    public static void ChangeHostBind(GameObject model)
    {
        throw new System.NotImplementedException("pending: [I]");
    }

    public static void ChangeLookAtGo(GameObject newLookAtGo)
    {
        throw new System.NotImplementedException("pending: [I]");
    }

    public static void EnterSensorSimpleMode(float maxPitch, float maxYaw)
    {
        throw new System.NotImplementedException("pending: [I]");
    }

    public static void LeaveSensorCtrlMode()
    {
        throw new System.NotImplementedException("pending: [I]");
    }

    public static void QuickCameraFollow(float coef)
    {
        throw new System.NotImplementedException("pending: [I]");
    }

    public static void SetTargetYOffset(float offset)
    {
        throw new System.NotImplementedException("pending: [I]");
    }

    /// <summary>
    /// onComplete gets true when the animation was cancelled.
    /// </summary>
    public static bool PlayAnimation(string name, string method, bool estop, bool cbCancel, Action<bool> onComplete)
    {
        throw new System.NotImplementedException("pending: [I]");
    }

    public static bool IsPlayingAnimation(string name)
    {
        throw new System.NotImplementedException("pending: [I]");
    }

    /// <summary>
    /// onComplete gets true when the camera reached pos.
    /// </summary>
    public static bool SetDestPos(Vector3 pos, float time, bool adjustTimeScale, Action<bool> onComplete, bool bBlockTimeScale)
    {
        throw new System.NotImplementedException("pending: [I]");
    }

    /// <summary>
    /// onComplete gets true when the camera reached rot.
    /// </summary>
    public static bool SetDestRot(Vector3 rot, float time, Action<bool> onComplete, bool bBlockTimeScale)
    {
        throw new System.NotImplementedException("pending: [I]");
    }
}
