using System;
using UnityEngine;

/// <summary>
/// The game's main camera. The follow-camera logic is CECGameCamCtrl's: each MainCamera owns one,
/// its instance members (the touch gestures that ECHPInputFilter hands to the instance held by
/// ECGameInst) go to it, and so do the static settings and moves that Lua reaches through the
/// global MainCamera (LuaMainCamera), which act on the current instance (ECGameInst's). Tick, run
/// by ECGameInst.LateTick once the objects have moved, advances the controller and puts its pose
/// on the controlled camera (s_controledCamera, else Camera.main).
/// </summary>
public class MainCamera
{
    /// <summary>
    /// The camera that gets the pose; null means Camera.main.
    /// </summary>
    public static Camera s_controledCamera;

    // Read by CECGameCamCtrl: auto-orient follows the host while automovemode or glidemode is set
    // (glidemode turns faster); lockmode refuses the gestures.
    public static bool automovemode;

    public static bool glidemode;

    public static bool lockmode;

    /// <summary>
    /// Set by Lua while a cutscene drives the camera; the camera itself does not read it.
    /// </summary>
    public static bool cgfollowmode;

    private readonly CECGameCamCtrl m_ctrl = new CECGameCamCtrl();

    // The camera animation PlayAnimation started: its name, the Animation playing it, whether its
    // callback runs when it is cancelled, and the callback (its argument: cancelled).
    private string m_animName;
    private Animation m_anim;
    private bool m_animCbOnCancel;
    private Action<bool> m_animDone;

    // While a glide started with bBlockTimeScale runs, the camera ticks in unscaled time.
    private bool m_blockTimeScale;
    private bool m_posGliding;
    private bool m_rotGliding;
    private int m_posGlideId;
    private int m_rotGlideId;

    // The pose last put on the camera; a fresh controller's pose counts as put.
    private Vector3 m_appliedPos = CECGameCamCtrl.g_vOrig;
    private Vector3 m_appliedDir = CECGameCamCtrl.g_vAxisZ;
    private Vector3 m_appliedUp = CECGameCamCtrl.g_vAxisY;

    /// <summary>
    /// The instance the static members act on: ECGameInst's, made there when there is none yet.
    /// </summary>
    private static MainCamera Cur
    {
        get
        {
            ECGameInst inst = ECGameInst.Instance;
            if (inst.MainCamera == null)
                inst.MainCamera = new MainCamera();
            return inst.MainCamera;
        }
    }

    /// <summary>
    /// The follow controller of this camera.
    /// </summary>
    public CECGameCamCtrl Ctrl
    {
        get { return m_ctrl; }
    }

    public static GameObject host
    {
        get { return Cur.m_ctrl.Host; }
        set { Cur.m_ctrl.Host = value; }
    }

    public static bool isLoginCam
    {
        get { return Cur.m_ctrl.IsLoginCam; }
        set { Cur.m_ctrl.IsLoginCam = value; }
    }

    public static float hostrunspeed
    {
        get { return Cur.m_ctrl.HostRunSpeed; }
        set { Cur.m_ctrl.HostRunSpeed = value; }
    }

    public static float targethei
    {
        get { return Cur.m_ctrl.TargetHei; }
        set { Cur.m_ctrl.TargetHei = value; }
    }

    public static float minpitch
    {
        get { return Cur.m_ctrl.MinPitchDeg; }
        set { Cur.m_ctrl.MinPitchDeg = value; }
    }

    public static float maxpitch
    {
        get { return Cur.m_ctrl.MaxPitchDeg; }
        set { Cur.m_ctrl.MaxPitchDeg = value; }
    }

    public bool IsLoginCam
    {
        get { return m_ctrl.IsLoginCam; }
    }

    public void EndManualControl()
    {
        m_ctrl.EndManualControl();
    }

    public void OnGestureYawPitch(GESTURE_STATE state, float fDiffX, float fDiffY)
    {
        m_ctrl.OnGestureYawPitch(state, fDiffX, fDiffY);
    }

    public void OnGestureZoom(GESTURE_STATE state, float fDistDeltaRatio)
    {
        m_ctrl.OnGestureZoom(state, fDistDeltaRatio);
    }

    /// <summary>
    /// Advances the controller by dt (Time.unscaledDeltaTime instead while a glide started with
    /// bBlockTimeScale runs), ends a finished camera animation and puts the pose on the camera
    /// while it follows a host or when the pose changed.
    /// </summary>
    public void Tick(float dt)
    {
        float step = m_blockTimeScale ? Time.unscaledDeltaTime : dt;
        bool following = m_ctrl.Tick(step);
        if (m_blockTimeScale && !m_posGliding && !m_rotGliding)
            m_blockTimeScale = false;

        if (m_animName != null && (m_anim == null || !m_anim.IsPlaying(m_animName)))
            EndAnimation(false);

        // Without a host (and off the login screen) the controller keeps its pose; the camera is
        // left where it is unless a glide or a setting moved that pose.
        Vector3 pos = m_ctrl.RealPos;
        Vector3 dir = m_ctrl.GetRealDir();
        Vector3 up = m_ctrl.GetRealUp();
        if (!following && pos == m_appliedPos && dir == m_appliedDir && up == m_appliedUp)
            return;
        Camera cam = s_controledCamera != null ? s_controledCamera : Camera.main;
        if (cam == null)
            return;
        m_appliedPos = pos;
        m_appliedDir = dir;
        m_appliedUp = up;
        Transform t = cam.transform;
        t.position = pos;
        if (dir.sqrMagnitude > 0.0f)
            t.rotation = Quaternion.LookRotation(dir, up);
    }

    public static void s_OnGestureZoom(GESTURE_STATE state, float fDistDeltaRatio)
    {
        Cur.OnGestureZoom(state, fDistDeltaRatio);
    }

    /// <summary>
    /// Brings the camera to pitch and yaw (absolute degrees) and distance dist: at once when time
    /// (milliseconds) is 0, else over time. With clamp the distance stays within the distance
    /// range; without, the range widens to hold it.
    /// </summary>
    public static void ResetCamera(float pitch, float yaw, float dist, bool clamp, uint time)
    {
        CECGameCamCtrl c = Cur.m_ctrl;
        if (!clamp && dist > 0.0f && (dist < c.MinOffsetDist || dist > c.MaxOffsetDist))
            c.SetMinMaxDist(Math.Min(dist, c.MinOffsetDist), Math.Max(dist, c.MaxOffsetDist));
        if (time == 0)
            c.SetCameraParam(dist, yaw, pitch, c.GetCurRollDeg(), true);
        else
            c.QuickRecoverCam(dist, pitch, yaw, true, time);
    }

    public static void QuickCloseUp(int t)
    {
        Cur.m_ctrl.QuickCloseUp(t);
    }

    public static void SetMinMaxDist(float minDist, float maxDist)
    {
        Cur.m_ctrl.SetMinMaxDist(minDist, maxDist);
    }

    /// <summary>
    /// Zooms by a share of the distance range (positive is out), as a pinch does.
    /// </summary>
    public static void ChangeDestDist(float destDist)
    {
        Cur.m_ctrl.ChangeDestDist(destDist);
    }

    public static void EnableChangeDist(bool able)
    {
        Cur.m_ctrl.EnableChangeDist = able;
    }

    /// <summary>
    /// Puts the camera at once at pitch, yaw and distance dist (within their ranges).
    /// </summary>
    public static void SetCameraParam(float pitch, float yaw, float dist)
    {
        CECGameCamCtrl c = Cur.m_ctrl;
        c.SetCameraParam(dist, yaw, pitch, c.GetCurRollDeg(), true);
    }

    public static void GetCameraParam(out float pitch, out float yaw, out float dist)
    {
        CECGameCamCtrl c = Cur.m_ctrl;
        pitch = c.GetCurPitchDeg();
        yaw = c.GetCurYawDeg();
        dist = c.GetCurDist();
    }

    /// <summary>
    /// Places the camera at camPos looking at lookPos with camUp as up; the distance becomes that
    /// to lookPos.
    /// </summary>
    public static void SetParamByPosAndDir(Vector3 camPos, Vector3 lookPos, Vector3 camUp)
    {
        Vector3 dir = lookPos - camPos;
        if (dir.sqrMagnitude <= 0.0f)
            return;
        Vector3 euler = Quaternion.LookRotation(dir, camUp).eulerAngles;
        if (euler.x > 180.0f)
            euler.x -= 360.0f;
        if (euler.z > 180.0f)
            euler.z -= 360.0f;
        Cur.m_ctrl.SetPosAndEulerAngle(camPos, euler, lookPos);
    }

    public static void SetLookRefBone(GameObject model, string boneName)
    {
        Cur.m_ctrl.SetLookRefBone(model, boneName ?? string.Empty);
    }

    /// <summary>
    /// Frames the bone boneName of model: the three numbers are the distance, the offset to the
    /// right and the height offset; bTurnBack glides the distance in instead of jumping.
    /// </summary>
    public static void LookAtBone(GameObject model, string boneName, float xRot, float yRot, float zRot, bool bTurnBack)
    {
        Cur.m_ctrl.LookAtBone(model, boneName ?? string.Empty, xRot, yRot, zRot, bTurnBack);
    }

    public static void StopLookAtBone()
    {
        Cur.m_ctrl.StopLookAtBone();
    }

    public static void ChangeHostBind(GameObject model)
    {
        Cur.m_ctrl.ChangeHostBind(model);
    }

    public static void ChangeLookAtGo(GameObject newLookAtGo)
    {
        Cur.m_ctrl.LookAtGO = newLookAtGo;
    }

    public static void EnterSensorSimpleMode(float maxPitch, float maxYaw)
    {
        CECGameCamCtrl c = Cur.m_ctrl;
        c.EnterSensorCtrlMode(CECGameCamCtrl.SensorCtrlMode.Simple, c.RealPos, c.CamLookAt, maxPitch, maxYaw);
    }

    public static void LeaveSensorCtrlMode()
    {
        CECGameCamCtrl c = Cur.m_ctrl;
        c.EnterSensorCtrlMode(CECGameCamCtrl.SensorCtrlMode.None, c.RealPos, c.CamLookAt, 0.0f, 0.0f);
    }

    /// <summary>
    /// The look-at point reaches the host in coef seconds once (0 restores the normal follow).
    /// </summary>
    public static void QuickCameraFollow(float coef)
    {
        Cur.m_ctrl.QuickFollowTime = coef;
    }

    public static void SetTargetYOffset(float offset)
    {
        Cur.m_ctrl.SetTargetYOffset(offset);
    }

    /// <summary>
    /// Plays the clip name of the camera's Animation with the PlayMode named method (StopSameLayer
    /// when it names none). A running camera animation refuses unless estop; then it is cancelled.
    /// onComplete gets false when the animation ends and true when it is cancelled; with
    /// cbCancel its callback gets false on cancel too. False when there is no such clip.
    /// </summary>
    public static bool PlayAnimation(string name, string method, bool estop, bool cbCancel, Action<bool> onComplete)
    {
        MainCamera cur = Cur;
        Camera cam = s_controledCamera != null ? s_controledCamera : Camera.main;
        Animation anim = cam != null ? cam.GetComponent<Animation>() : null;
        if (anim == null || string.IsNullOrEmpty(name) || anim.GetClip(name) == null)
            return false;
        if (cur.m_animName != null && cur.m_anim != null && cur.m_anim.IsPlaying(cur.m_animName))
        {
            if (!estop)
                return false;
            cur.m_anim.Stop(cur.m_animName);
            cur.EndAnimation(true);
        }

        PlayMode mode;
        if (string.IsNullOrEmpty(method) || !Enum.TryParse(method, true, out mode))
            mode = PlayMode.StopSameLayer;
        if (!anim.Play(name, mode))
            return false;
        cur.m_animName = name;
        cur.m_anim = anim;
        cur.m_animCbOnCancel = cbCancel;
        cur.m_animDone = onComplete;
        return true;
    }

    public static bool IsPlayingAnimation(string name)
    {
        MainCamera cur = Cur;
        return cur.m_animName != null && cur.m_animName == name && cur.m_anim != null && cur.m_anim.IsPlaying(name);
    }

    private void EndAnimation(bool cancelled)
    {
        Action<bool> done = m_animDone;
        bool cbOnCancel = m_animCbOnCancel;
        m_animName = null;
        m_anim = null;
        m_animDone = null;
        if (done != null)
            done(cancelled && !cbOnCancel);
    }

    /// <summary>
    /// Glides the camera to pos in time seconds (at once when time is 0 or less); onComplete gets
    /// true when it arrives, false when a later glide replaces it. With adjustTimeScale the glide
    /// takes time real seconds at the current time scale; with bBlockTimeScale the camera runs in
    /// unscaled time until it arrives.
    /// </summary>
    public static bool SetDestPos(Vector3 pos, float time, bool adjustTimeScale, Action<bool> onComplete, bool bBlockTimeScale)
    {
        MainCamera cur = Cur;
        CECGameCamCtrl c = cur.m_ctrl;
        float dist = (pos - c.RealPos).magnitude;
        if (adjustTimeScale && !bBlockTimeScale)
            time *= Time.timeScale;
        float speed = time > 0.0f ? dist / time : 0.0f;
        Action<bool> done = onComplete;
        if (speed > 0.0f)
        {
            int id = ++cur.m_posGlideId;
            cur.m_posGliding = true;
            cur.m_blockTimeScale |= bBlockTimeScale;
            done = delegate (bool arrived)
            {
                if (cur.m_posGlideId == id)
                    cur.m_posGliding = false;
                if (onComplete != null)
                    onComplete(arrived);
            };
        }
        return c.SetDestPos(pos, speed, false, done, false);
    }

    /// <summary>
    /// Turns the camera to the Euler angles rot in time seconds (at once when time is 0 or
    /// less); onComplete as for SetDestPos.
    /// </summary>
    public static bool SetDestRot(Vector3 rot, float time, Action<bool> onComplete, bool bBlockTimeScale)
    {
        MainCamera cur = Cur;
        Action<bool> done = onComplete;
        if (time > 0.0f)
        {
            int id = ++cur.m_rotGlideId;
            cur.m_rotGliding = true;
            cur.m_blockTimeScale |= bBlockTimeScale;
            done = delegate (bool arrived)
            {
                if (cur.m_rotGlideId == id)
                    cur.m_rotGliding = false;
                if (onComplete != null)
                    onComplete(arrived);
            };
        }
        return cur.m_ctrl.SetDestRot(rot, time, done, false);
    }
}
