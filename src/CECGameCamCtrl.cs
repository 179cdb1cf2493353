/*
 * Drives a third-person camera that trails a host object: each Tick eases current yaw, pitch,
 * distance and target Y offset toward their destination values, moves the look-at point toward the
 * host, then places the camera behind that point along the view direction, pulled in by physics
 * traces. Scripted position and rotation glides and bone framing run first in Tick and take over
 * the look-at or pose while active. When no host is found, only a login camera keeps updating,
 * optionally steered by device motion in Simple or TargetLock sensor mode. Gestures, quick
 * close-up/recover calls and auto-move state set destination angles and a bit mask that
 * UpdateCameraOrientation consumes until the destination is reached.
 */
using System;
using UnityEngine;

public class CECGameCamCtrl
{
	public enum CTRL_MODE
	{
		FREE_3D,
		FOLLOW_YAW
	}

	public enum SensorCtrlMode
	{
		None,
		Simple,
		TargetLock
	}

	/// <summary>
	/// One device motion sample; CaptureMotion fills yaw from motion x, pitch from motion y and
	/// roll from motion z.
	/// </summary>
	public struct SMotionParam
	{
		public float roll;

		public float yaw;

		public float pitch;
	}

	public static Vector3 g_vOrig = new Vector3(0f, 0f, 0f);

	public static Vector3 g_vAxisX = new Vector3(1f, 0f, 0f);

	public static Vector3 g_vAxisY = new Vector3(0f, 1f, 0f);

	public static Vector3 g_vAxisZ = new Vector3(0f, 0f, 1f);

	/// <summary>
	/// Bit flags for m_dwAutoOritMask: the pitch bit lets UpdateCameraOrientation ease pitch, the
	/// yaw bit eases yaw, and ALL sets every bit.
	/// </summary>
	public static uint AUTO_ORIENT_NONE = 0u;

	public static uint AUTO_ORIENT_PINTH = 1u;

	public static uint AUTO_ORIENT_YAW = 2u;

	public static uint AUTO_ORIENT_ALL = uint.MaxValue;

	public static readonly float CAMERA_OFFSET_SPEED = 10f;

	public static readonly float CECCAMERA_DEFAULT_PITCH = -25f;

	public static readonly float CAMERA_RECOVER_SPEED = 10f;

	public static readonly float CAM_FOLLOW_SPEED_MIN = 6f;

	/// <summary>
	/// Gesture pixels are multiplied by 0.2, so a 100-pixel drag turns the camera 20 degrees;
	/// GetPixelDegreeRatio returns the same value as a literal.
	/// </summary>
	private const float s_fPixelPerDegree = 0.2f;

	/// <summary>
	/// Radius of the collision sphere cast in Tick, and the height the camera is lifted above a ray
	/// hit point.
	/// </summary>
	private static float _TraceExtraDist = 0.5f;

	private static float _TraceCollideHeiOff = 0.1f;

	protected static readonly float s_fDefTarHei = 1.8f;

	/// <summary>
	/// The look-at height above the host is blended from TargetHei times 0.85 at minimum distance
	/// to times 1.3 at maximum; with the default 1.8 that is 1.53 to 2.34.
	/// </summary>
	protected static readonly float s_fHeiOffRatio_Near = 0.85f;

	protected static readonly float s_fHeiOffRatio_Far = 1.3f;

	protected static float s_fDefMinDist = 1f;

	protected static float s_fDefMaxDist = 10f;

	protected static readonly float s_fDefFollowDistThreshold = 5f;

	protected Matrix4x4 m_matTmp = default(Matrix4x4);

	/// <summary>
	/// Whether the last TargetLock tick accepted the pitch and yaw changes.
	/// </summary>
	protected bool m_bLastValidPitch;

	protected bool m_bLastValidYaw;

	/// <summary>
	/// Milliseconds accumulated from dt: it times the 400 ms TargetLock warm-up and the 500 ms idle
	/// return in Simple mode.
	/// </summary>
	protected int m_nStartTick;

	/// <summary>
	/// Full range of the Simple-mode offset along each axis; the running offset is clamped to plus
	/// or minus half of it.
	/// </summary>
	protected float m_fMaxDeltaX;

	protected float m_fMaxDeltaY;

	protected float m_fCurDeltaX;

	protected float m_fCurDeltaY;

	/// <summary>
	/// Orbit helper used only in TargetLock mode; its pose is copied into the real position,
	/// direction and up each tick.
	/// </summary>
	protected ECTargetCamera m_TargetCamera = new ECTargetCamera();

	/// <summary>
	/// Pose saved on entering a sensor mode; Simple mode uses the position as its anchor, and
	/// leaving restores it.
	/// </summary>
	protected Vector3 m_vCameraPos = new Vector3(0f, 0f, 0f);

	protected Vector3 m_vCameraDir = new Vector3(0f, 0f, 1f);

	protected Vector3 m_vCameraUp = new Vector3(0f, 1f, 0f);

	/// <summary>
	/// Last accepted motion sample; deltas are taken against it each tick, while m_InitMotionParam
	/// keeps the baseline taken at entry.
	/// </summary>
	protected SMotionParam m_MotionParam = default(SMotionParam);

	protected SMotionParam m_InitMotionParam = default(SMotionParam);

	/// <summary>
	/// Current angles in degrees; the Dest fields below are the targets they are eased toward.
	/// </summary>
	protected float m_fYawDeg;

	protected float m_fPitchDeg;

	protected float m_fRollDeg;

	protected float m_fYawDegDest;

	protected float m_fPitchDegDest;

	protected float m_fRollDegDest;

	/// <summary>
	/// Final camera position produced by Tick and exposed through RealPos.
	/// </summary>
	protected Vector3 m_vRealPos = g_vOrig;

	/// <summary>
	/// Mirrors the current angles as pitch in x, yaw in y and roll in z.
	/// </summary>
	protected Vector3 m_EulerAngle = Vector3.zero;

	protected Vector3 m_vRealDir = g_vAxisZ;

	protected Vector3 m_vRealUp = g_vAxisY;

	protected Vector3 m_vRealRight = g_vAxisX;

	/// <summary>
	/// Pitch limits applied by ClipPitchDegree to gestures, recover requests and SetCameraParam.
	/// </summary>
	protected float m_fMinPitchDeg = -65f;

	protected float m_fMaxPitchDeg = 80f;

	private bool _bLoginCam;

	protected float _HostRunSpeed = 5f;

	private GameObject _hostbind;

	private GameObject _lookAtGo;

	protected float _TargetHei = s_fDefTarHei;

	private float _TargetHeiOff_Near = s_fDefTarHei * s_fHeiOffRatio_Near;

	private float _TargetHeiOff_Far = s_fDefTarHei * s_fHeiOffRatio_Far;

	protected float m_fCamMinOffsetDist = s_fDefMinDist;

	protected float m_fCamMaxOffsetDist = s_fDefMaxDist;

	/// <summary>
	/// Distance starts midway between the default limits: (1 + 10) / 2 = 5.5.
	/// </summary>
	protected float m_fDistOffset = (s_fDefMinDist + s_fDefMaxDist) * 0.5f;

	protected float m_fDistOffsetDest = (s_fDefMinDist + s_fDefMaxDist) * 0.5f;

	protected bool m_bEnableChangeDist = true;

	/// <summary>
	/// Extra height added to the look-at point in Tick before the camera is placed; eased toward
	/// m_fTargetYOffsetDest.
	/// </summary>
	protected float m_fTargetYOffset;

	protected float m_fTargetYOffsetDest;

	/// <summary>
	/// When the look-at point is farther than this from its target it jumps there instead of
	/// following.
	/// </summary>
	public float m_fFollowDistThreshold = s_fDefFollowDistThreshold;

	public float m_fQuickFollowSpeed = CAM_FOLLOW_SPEED_MIN;

	/// <summary>
	/// A pending follow duration; UpdateCameraLookAtPos turns it into a speed once and resets it to
	/// zero.
	/// </summary>
	public float m_fQuickFollowTime;

	protected Vector3 m_vCamLookAt = g_vOrig;

	protected bool m_bAutoOrient;

	protected CTRL_MODE m_iCamCtrlMode;

	protected SensorCtrlMode m_SensorCtrlMode;

	/// <summary>
	/// Set by SetDestPos with a far destination; cleared at the start of each Tick that has a host.
	/// ChangeDestDist uses it to zoom toward mFarDestPos.
	/// </summary>
	protected bool m_bCurHasFarDest;

	protected Vector3 mFarDestPos = Vector3.zero;

	protected bool m_bDestTransChangeCamLookAt;

	protected Vector3 mDestStartPos = Vector3.zero;

	protected Vector3 mDestTransToPos = Vector3.zero;

	/// <summary>
	/// A zero duration means no position glide is running; ApplyByDestPosTrans returns false then.
	/// </summary>
	protected float mDestPosTransDuration;

	protected float mDestPosTransTime;

	/// <summary>
	/// Called with true when the glide ends, or with the caller's execLastCB value when a new glide
	/// replaces it.
	/// </summary>
	protected Action<bool> mTransPosCB;

	protected Quaternion mDestStartQuat = Quaternion.identity;

	protected Quaternion mDestTransToQuat = Quaternion.identity;

	protected float mDestRotTransDuration;

	protected float mDestRotTransTime;

	protected Action<bool> mTransRotCB;

	protected GameObject mLookBoneModel;

	protected string mLookAtBone = string.Empty;

	protected bool m_bLookingAtBone;

	/// <summary>
	/// A negative bone distance means it has not been measured yet, which makes ApplyLookAtBone
	/// measure it and start a glide.
	/// </summary>
	protected float mLookAtBoneDist = -1f;

	protected float mLookAtBoneDist_Dest = 1f;

	protected float mLookBoneOffsetX;

	protected float mLookBoneOffsetY;

	/// <summary>
	/// Bone height above the model root, eased toward mBoneOffY_Dest; the -10000 sentinel means no
	/// sample yet.
	/// </summary>
	protected float mBoneOffY = s_invalidBoneOffY;

	protected float mBoneOffY_Dest = s_invalidBoneOffY;

	/// <summary>
	/// Fixed angular speeds used while m_bQuickRecover is set, chosen so the turn finishes in the
	/// requested time.
	/// </summary>
	protected float m_fQuickYawSpeed;

	protected float m_fQuickPitchSpeed;

	/// <summary>
	/// Which axes UpdateCameraOrientation eases this tick, built from the AUTO_ORIENT_* bits.
	/// </summary>
	protected uint m_dwAutoOritMask;

	/// <summary>
	/// True while a quick close-up or recover is running; it swaps in the quick speeds and blocks
	/// follow-yaw updates.
	/// </summary>
	protected bool m_bQuickRecover;

	/// <summary>
	/// True during a drag gesture; UpdateAutoOrientFlag does not add the yaw bit while it is set.
	/// </summary>
	protected bool m_bManualTurning;

	protected float m_fQuickOffsetSpeed;

	/// <summary>
	/// Simple-mode motion changes at or below this on both axes count as idle.
	/// </summary>
	protected static float MIN_CAMERA_MOTION_DELTA = 0.05f;

	protected static float l_fCamQuickRecoverDist = 8f;

	protected static float l_fFollowCameraPitchDeg = 25f;

	protected static float l_fRunDistThreshold = 0f;

	/// <summary>
	/// Normal yaw speed bounds in degrees per second; the glide pair below is used when
	/// MainCamera.glidemode is set.
	/// </summary>
	protected static float l_fCamMaxYawSpeed = 60f;

	protected static float l_fCamMinYawSpeed = 0f;

	protected static float l_fCamMaxGlideYawSpeed = 180f;

	protected static float l_fCamMinGlideYawSpeed = 0f;

	protected static float l_fCamMaxPitchSpeed = 90f;

	protected static float l_fCamMinPitchSpeed = 20f;

	protected static float l_fCamTurnSpeed = 20f;

	public Vector3 RealPos => m_vRealPos;

	public Vector3 EulerAngle => m_EulerAngle;

	/// <summary>
	/// Sets current and destination angles together so nothing eases afterwards, rebuilds the axes,
	/// then repositions the look-at point. A reference x of 9000000 or 0 keeps the current
	/// distance; otherwise the distance becomes the reference's projection on the new direction.
	/// Example: camera at the origin facing (0,0,1) with reference (0,2,5) gives distance 5 and
	/// look-at (0,0,5).
	/// </summary>
	public void SetEulerAngle(Vector3 euler, Vector3 vRefLookAt)
	{
		m_EulerAngle = euler;
		m_fYawDegDest = (m_fYawDeg = m_EulerAngle.y);
		m_fPitchDegDest = (m_fPitchDeg = m_EulerAngle.x);
		m_fRollDegDest = (m_fRollDeg = m_EulerAngle.z);
		ApplyDirAndUp();
		if (vRefLookAt.x == 9000000f || vRefLookAt.x == 0f)
		{
			m_vCamLookAt = m_vRealPos + m_vRealDir * m_fDistOffset;
		}
		else
		{
			m_fDistOffsetDest = (m_fDistOffset = Vector3.Dot(vRefLookAt - m_vRealPos, m_vRealDir));
			m_vCamLookAt = m_vRealPos + m_vRealDir * m_fDistOffset;
		}
	}

	public Vector3 GetRealDir()
	{
		return m_vRealDir;
	}

	public Vector3 GetRealUp()
	{
		return m_vRealUp;
	}

	public Vector3 GetRealRight()
	{
		return m_vRealRight;
	}

	public float GetCurYawDeg()
	{
		return m_fYawDeg;
	}

	public float GetCurPitchDeg()
	{
		return m_fPitchDeg;
	}

	public float GetCurRollDeg()
	{
		return m_fRollDeg;
	}

	public float GetDestYawDeg()
	{
		return m_fYawDegDest;
	}

	public float GetDestPitchDeg()
	{
		return m_fPitchDegDest;
	}

	public float GetDestRollDeg()
	{
		return m_fRollDegDest;
	}

	public float MinPitchDeg
	{
		get
		{
			return m_fMinPitchDeg;
		}
		set
		{
			m_fMinPitchDeg = value;
		}
	}

	public float MaxPitchDeg
	{
		get
		{
			return m_fMaxPitchDeg;
		}
		set
		{
			m_fMaxPitchDeg = value;
		}
	}

	/// <summary>
	/// Clamps a pitch into [m_fMinPitchDeg, m_fMaxPitchDeg], by default -65 to 80.
	/// </summary>
	protected float ClipPitchDegree(float fPitchDeg)
	{
		float fClamped = fPitchDeg;
		ECUtility.a_Clamp(ref fClamped, m_fMinPitchDeg, m_fMaxPitchDeg);
		return fClamped;
	}

	/// <summary>
	/// Wraps a yaw into 0..360 by whole turns: -30 becomes 330 and 370 becomes 10; exactly 360 is
	/// left as is.
	/// </summary>
	protected float ClipYawDegree(float fYawDeg)
	{
		while (fYawDeg < 0f)
		{
			fYawDeg += 360f;
		}
		while (fYawDeg > 360f)
		{
			fYawDeg -= 360f;
		}
		return fYawDeg;
	}

	/// <summary>
	/// Folds an angle difference into -180..180 so easing takes the short way: target 10 from
	/// current 350 gives -340, folded to 20.
	/// </summary>
	protected float ClipDegreeDiff(float fYawDiff)
	{
		while (fYawDiff > 180f)
		{
			fYawDiff -= 360f;
		}
		while (fYawDiff < -180f)
		{
			fYawDiff += 360f;
		}
		return fYawDiff;
	}

	protected float GetPixelDegreeRatio()
	{
		return 0.2f;
	}

	public float HostRunSpeed
	{
		get
		{
			return _HostRunSpeed;
		}
		set
		{
			_HostRunSpeed = value;
		}
	}

	/// <summary>
	/// Setting the height also recomputes the near and far look-at offsets; a height of 2 gives 1.7
	/// and 2.6.
	/// </summary>
	public float TargetHei
	{
		get
		{
			return _TargetHei;
		}
		set
		{
			_TargetHei = value;
			_TargetHeiOff_Near = _TargetHei * s_fHeiOffRatio_Near;
			_TargetHeiOff_Far = _TargetHei * s_fHeiOffRatio_Far;
		}
	}

	public bool IsLoginCam
	{
		get
		{
			return _bLoginCam;
		}
		set
		{
			_bLoginCam = value;
		}
	}

	/// <summary>
	/// Outside the login camera, a missing host is looked up by the scene name "HostPlayer" on each
	/// read. Assigning a different host clears LookAtGO so the old override does not carry over.
	/// </summary>
	public GameObject Host
	{
		get
		{
			if (!_bLoginCam && _hostbind == null)
			{
				_hostbind = GameObject.Find("HostPlayer");
			}
			return _hostbind;
		}
		set
		{
			if (_hostbind != value)
			{
				_hostbind = value;
				_lookAtGo = null;
			}
		}
	}

	/// <summary>
	/// Unlike the Host setter, this keeps LookAtGO as it is.
	/// </summary>
	public void ChangeHostBind(GameObject newBind)
	{
		_hostbind = newBind;
	}

	public GameObject LookAtGO
	{
		get
		{
			return _lookAtGo;
		}
		set
		{
			_lookAtGo = value;
		}
	}

	/// <summary>
	/// While framing a bone with a positive target distance, the minimum shrinks to that distance,
	/// e.g. min 1 and bone distance 0.6 give 0.6.
	/// </summary>
	public float MinOffsetDist
	{
		get
		{
			if (m_bLookingAtBone && mLookAtBoneDist_Dest > 0f)
			{
				return Mathf.Min(m_fCamMinOffsetDist, mLookAtBoneDist_Dest);
			}
			return m_fCamMinOffsetDist;
		}
	}

	public float MaxOffsetDist => m_fCamMaxOffsetDist;

	/// <summary>
	/// The minimum is floored at 0.01 and the maximum raised to the minimum if lower; current and
	/// destination distances are not re-clamped here.
	/// </summary>
	public void SetMinMaxDist(float fMinDist, float fMaxDist)
	{
		if (fMinDist < 0.01f)
		{
			fMinDist = 0.01f;
		}
		if (fMaxDist < fMinDist)
		{
			fMaxDist = fMinDist;
		}
		m_fCamMinOffsetDist = fMinDist;
		m_fCamMaxOffsetDist = fMaxDist;
	}

	public void SetTargetYOffset(float fOffset)
	{
		m_fTargetYOffsetDest = fOffset;
	}

	public float GetCurDist()
	{
		return m_fDistOffset;
	}

	public float GetDestDist()
	{
		return m_fDistOffsetDest;
	}

	public bool EnableChangeDist
	{
		get
		{
			return m_bEnableChangeDist;
		}
		set
		{
			m_bEnableChangeDist = value;
		}
	}

	/// <summary>
	/// A positive time (over 0.001) raises the jump threshold to 100 so the look-at glides over
	/// long gaps; UpdateCameraLookAtPos restores the default threshold once it catches up.
	/// </summary>
	public float QuickFollowTime
	{
		set
		{
			if ((double)value > 0.001)
			{
				m_fFollowDistThreshold = 100f;
			}
			else
			{
				m_fFollowDistThreshold = s_fDefFollowDistThreshold;
			}
			m_fQuickFollowTime = value;
		}
	}

	public bool AutoOrient
	{
		get
		{
			return m_bAutoOrient;
		}
		set
		{
			m_bAutoOrient = value;
		}
	}

	public Vector3 CamLookAt => m_vCamLookAt;

	public CTRL_MODE CamCtrlMode
	{
		get
		{
			return m_iCamCtrlMode;
		}
		set
		{
			m_iCamCtrlMode = value;
		}
	}

	public bool IsControlledBySensor => m_SensorCtrlMode != SensorCtrlMode.None;

	/// <summary>
	/// Without motion support the mode is forced to None without running the leave handler.
	/// Otherwise the handler for the requested mode runs first, then the mode is stored.
	/// </summary>
	public void EnterSensorCtrlMode(SensorCtrlMode mode, Vector3 vCamPos, Vector3 vTargetPos, float fPitchMax, float fYawMax)
	{
		if (!Input2.IsMotionAvailable())
		{
			m_SensorCtrlMode = SensorCtrlMode.None;
		}
		else
		{
			if (mode == SensorCtrlMode.None)
			{
				OnLeaveSensorCtrlMode();
			}
			else if (mode == SensorCtrlMode.Simple)
			{
				OnEnterSimpleMode(fPitchMax, fYawMax);
			}
			else if (mode == SensorCtrlMode.TargetLock)
			{
				OnEnterTargetLockMode(vCamPos, vTargetPos, fPitchMax, fYawMax);
			}
			m_SensorCtrlMode = mode;
		}
	}

	/// <summary>
	/// Starts sampling at 0.1 s, takes the first sample as baseline when one is available, zeroes
	/// the offsets and anchors them at the current position.
	/// </summary>
	private void OnEnterSimpleMode(float fMaxMoveX, float fMaxMoveY)
	{
		if (Input2.IsMotionAvailable())
		{
			Input2.SetMotionUpdateInterval(0.1f);
			Input2.StartMotion();
			SMotionParam param = default(SMotionParam);
			if (CaptureMotion(ref param))
			{
				m_InitMotionParam = param;
				m_MotionParam = param;
			}
			m_fMaxDeltaX = fMaxMoveX;
			m_fMaxDeltaY = fMaxMoveY;
			m_fCurDeltaX = 0f;
			m_fCurDeltaY = 0f;
			m_vCameraPos = m_vRealPos;
		}
	}

	/// <summary>
	/// Saves the current pose with an up vector rebuilt from world Y so leaving can restore it. The
	/// target camera gets the target and the camera's position relative to it, with both limit
	/// fields of each axis set to the same given value. The real pose is then taken from the target
	/// camera, and the tick counter restarts the 400 ms warm-up.
	/// </summary>
	private void OnEnterTargetLockMode(Vector3 vCamPos, Vector3 vTargetPos, float fPitchMax, float fYawMax)
	{
		m_vCameraPos = m_vRealPos;
		m_vCameraDir = m_vRealDir;
		Vector3 vRight = Vector3.Normalize(Vector3.Cross(g_vAxisY, m_vCameraDir));
		m_vCameraUp = Vector3.Normalize(Vector3.Cross(m_vCameraDir, vRight));
		ECTargetCamera.SInitParams param = default(ECTargetCamera.SInitParams);
		param.vTarget = vTargetPos;
		param.vRelPos = vCamPos - param.vTarget;
		param.fPitchMax = (param.fPitchMin = fPitchMax);
		param.fYawMax = (param.fYawMin = fYawMax);
		m_TargetCamera.Init(param);
		if (Input2.IsMotionAvailable())
		{
			Input2.SetMotionUpdateInterval(0.1f);
			Input2.StartMotion();
		}
		m_bLastValidYaw = (m_bLastValidPitch = false);
		m_vRealPos = m_TargetCamera.GetCameraParam().vPos;
		m_vRealDir = m_TargetCamera.GetCameraParam().vDir;
		m_vRealUp = m_TargetCamera.GetCameraParam().vUp;
		m_nStartTick = 0;
	}

	/// <summary>
	/// Restores the pose saved by the entry handler of the mode being left, then clears the mode.
	/// </summary>
	private void OnLeaveSensorCtrlMode()
	{
		if (Input2.IsMotionAvailable())
		{
			Input2.StopMotion();
		}
		m_bLastValidYaw = (m_bLastValidPitch = false);
		if (m_SensorCtrlMode == SensorCtrlMode.Simple)
		{
			m_vRealPos = m_vCameraPos;
		}
		else if (m_SensorCtrlMode == SensorCtrlMode.TargetLock)
		{
			m_vRealPos = m_vCameraPos;
			m_vRealDir = m_vCameraDir;
			m_vRealUp = m_vCameraUp;
		}
		m_SensorCtrlMode = SensorCtrlMode.None;
		m_nStartTick = 0;
	}

	/// <summary>
	/// Returns false without touching param when motion sampling is not active.
	/// </summary>
	private bool CaptureMotion(ref SMotionParam param)
	{
		if (!Input2.IsMotionActive())
		{
			return false;
		}
		param.yaw = Input2.motion.x;
		param.pitch = Input2.motion.y;
		param.roll = Input2.motion.z;
		return true;
	}

	/// <summary>
	/// Pitch changes move the camera along its right axis and roll changes along its up axis, each
	/// accumulated and clamped to plus or minus half its range; with a range of 2 the offset stays
	/// within -1..1. After more than 500 ms of idle samples the offsets reset and the camera closes
	/// 15% of the gap to the anchor per tick.
	/// </summary>
	private void OnTickSimpleMode(float dt)
	{
		SMotionParam param = default(SMotionParam);
		if (m_SensorCtrlMode != SensorCtrlMode.Simple || !CaptureMotion(ref param))
		{
			return;
		}
		float fDeltaPitch = param.pitch - m_MotionParam.pitch;
		float fDeltaRoll = param.roll - m_MotionParam.roll;
		if (Mathf.Abs(fDeltaPitch) > MIN_CAMERA_MOTION_DELTA || Mathf.Abs(fDeltaRoll) > MIN_CAMERA_MOTION_DELTA)
		{
			m_fCurDeltaX += fDeltaPitch;
			m_fCurDeltaY += fDeltaRoll;
			if (m_fCurDeltaX < (0f - m_fMaxDeltaX) / 2f)
			{
				m_fCurDeltaX = (0f - m_fMaxDeltaX) / 2f;
			}
			if (m_fCurDeltaX > m_fMaxDeltaX / 2f)
			{
				m_fCurDeltaX = m_fMaxDeltaX / 2f;
			}
			if (m_fCurDeltaY < (0f - m_fMaxDeltaY) / 2f)
			{
				m_fCurDeltaY = (0f - m_fMaxDeltaY) / 2f;
			}
			if (m_fCurDeltaY > m_fMaxDeltaY / 2f)
			{
				m_fCurDeltaY = m_fMaxDeltaY / 2f;
			}
			m_vRealPos = m_vCameraPos + m_fCurDeltaX * m_vRealRight + m_fCurDeltaY * m_vRealUp;
			m_nStartTick = 0;
		}
		else
		{
			// dt is in seconds; the counter is in milliseconds.
			m_nStartTick += (int)(dt * 1000f);
			if (m_nStartTick > 500)
			{
				m_fCurDeltaX = 0f;
				m_fCurDeltaY = 0f;
				m_vRealPos += (m_vCameraPos - m_vRealPos) * 0.15f;
			}
		}
		m_MotionParam = param;
	}

	/// <summary>
	/// Motion is ignored for the first 400 ms, then the sample at that moment becomes both
	/// baselines. Pitch is checked against the total roll change since the baseline scaled by 0.75,
	/// yaw against motion pitch doubled. An axis outside its limit is not moved and keeps its old
	/// reference, so later deltas on it are measured from where it stopped.
	/// </summary>
	private void OnTickTargetLockMode(float dt)
	{
		SMotionParam param = default(SMotionParam);
		if (m_SensorCtrlMode != SensorCtrlMode.TargetLock || !CaptureMotion(ref param))
		{
			return;
		}
		if (m_nStartTick < 400)
		{
			m_nStartTick += (int)(dt * 1000f);
			if (m_nStartTick >= 400)
			{
				m_MotionParam = param;
				m_InitMotionParam = param;
			}
			return;
		}
		float fTotalPitch = (m_InitMotionParam.roll - param.roll) * 0.75f;
		bool bValidPitch = m_TargetCamera.CheckPitchLimit(fTotalPitch);
		bool bValidYaw = m_TargetCamera.CheckYawLimit(param.pitch * 2f);
		float fDeltaRoll = param.roll - m_MotionParam.roll;
		float fDeltaPitch = param.pitch - m_MotionParam.pitch;
		if (bValidPitch)
		{
			m_TargetCamera.Pitch((0f - fDeltaRoll) * 0.75f);
		}
		if (bValidYaw)
		{
			m_TargetCamera.Yaw(fDeltaPitch * 2f);
		}
		m_bLastValidPitch = bValidPitch;
		m_bLastValidYaw = bValidYaw;
		if (bValidPitch)
		{
			m_MotionParam.roll = param.roll;
		}
		if (bValidYaw)
		{
			m_MotionParam.pitch = param.pitch;
		}
		m_MotionParam.yaw = param.yaw;
		m_vRealPos = m_TargetCamera.GetCameraParam().vPos;
		m_vRealDir = m_TargetCamera.GetCameraParam().vDir;
		m_vRealUp = m_TargetCamera.GetCameraParam().vUp;
		m_vRealRight = Vector3.Cross(m_vRealUp, m_vRealDir);
		m_vRealRight.Normalize();
	}

	/// <summary>
	/// Order matters: bone framing and the position and rotation glides run first, and their
	/// results decide whether look-at following and sensor ticks run. Without a host only the login
	/// camera continues and returns true; other cameras return false. With a host, control mode,
	/// destination angles and auto-orient bits are updated before easing, and the axes are rebuilt
	/// before the collision traces use them.
	/// </summary>
	public bool Tick(float dt)
	{
		bool bBoneFraming = ApplyLookAtBone(dt, bLookingOrRef: true);
		bool bPosGlide = ApplyByDestPosTrans(dt);
		bool bRotGlide = ApplyByDestRotTrans(dt);
		GameObject host = Host;
		if (host == null)
		{
			UpdateCameraOffset(dt);
			if (IsLoginCam)
			{
				if (!bBoneFraming && !bPosGlide && !bRotGlide && m_SensorCtrlMode != SensorCtrlMode.None)
				{
					if (m_SensorCtrlMode == SensorCtrlMode.TargetLock)
					{
						OnTickTargetLockMode(dt);
					}
					else if (m_SensorCtrlMode == SensorCtrlMode.Simple)
					{
						OnTickSimpleMode(dt);
					}
					return true;
				}
				// The camera is re-placed from look-at and distance unless both a far destination
				// and bone framing are active.
				if (!m_bCurHasFarDest || !m_bLookingAtBone)
				{
					if (!bBoneFraming && !bPosGlide && !bRotGlide && EnableChangeDist)
					{
						m_vRealPos = m_vCamLookAt - m_fDistOffset * m_vRealDir;
					}
				}
				return true;
			}
			return false;
		}
		m_bCurHasFarDest = false;
		CTRL_MODE ctrlMode = DecideCameraCtrl();
		if (ctrlMode != m_iCamCtrlMode)
		{
			m_iCamCtrlMode = ctrlMode;
		}
		UpdateCameraCtrlInfo();
		UpdateAutoOrientFlag();
		if (!bBoneFraming && !bPosGlide)
		{
			UpdateCameraLookAtPos(dt);
		}
		UpdateCameraOffset(dt);
		UpdateCameraOrientation(dt);
		ApplyDirAndUp();
		// A sphere cast and a ray go from the raised look-at point back along the view direction,
		// at most the current distance, against layer mask 2097408. The ray hit wins when the
		// sphere missed or the ray point is more than 1.618 above the sphere point, and the camera
		// is lifted 0.5 above it; a sphere hit puts the camera at the hit distance; with no hit
		// the full distance is used.
		if (m_fDistOffset > 0f)
		{
			Vector3 vLookAt = m_vCamLookAt;
			vLookAt.y += m_fTargetYOffset;
			bool bSphereHit = false;
			bool bRayHit = false;
			bSphereHit = Physics.SphereCast(vLookAt, _TraceExtraDist, -m_vRealDir, out var sphereHitInfo, m_fDistOffset, 2097408);
			bRayHit = Physics.Raycast(vLookAt, -m_vRealDir, out var rayHitInfo, m_fDistOffset, 2097408);
			if (bRayHit && (!bSphereHit || rayHitInfo.point.y > sphereHitInfo.point.y + 1.618f))
			{
				m_vRealPos = rayHitInfo.point;
				m_vRealPos.y += _TraceExtraDist;
			}
			else if (bSphereHit)
			{
				float fHitDist = Math.Max(0f, sphereHitInfo.distance);
				m_vRealPos = vLookAt - fHitDist * m_vRealDir;
			}
			else
			{
				m_vRealPos = vLookAt - m_fDistOffset * m_vRealDir;
			}
		}
		else
		{
			Vector3 vLookAt = m_vCamLookAt;
			vLookAt.y += m_fTargetYOffset;
			m_vRealPos = vLookAt - m_fDistOffset * m_vRealDir;
		}
		return true;
	}

	/// <summary>
	/// Sensor control switches to free 3D; every other case follows yaw.
	/// </summary>
	protected CTRL_MODE DecideCameraCtrl()
	{
		CTRL_MODE result = CTRL_MODE.FOLLOW_YAW;
		if (IsControlledBySensor)
		{
			result = CTRL_MODE.FREE_3D;
		}
		return result;
	}

	/// <summary>
	/// Time is in milliseconds, with 0 or less treated as 1 second. The target yaw faces the host's
	/// back: its angle from +Z, mirrored to 360 minus the angle when the back vector points to
	/// negative x. Speeds are set so each axis arrives in that time, e.g. distance 5.5 to 1 in 0.5
	/// s gives 9 per second.
	/// </summary>
	public void QuickCloseUp(int useTime = 500)
	{
		GameObject host = Host;
		if (!(host == null))
		{
			float fTime = ((useTime > 0) ? ((float)useTime * 0.001f) : 1f);
			m_bQuickRecover = true;
			m_bManualTurning = false;
			Vector3 vBack = -host.transform.forward;
			m_fDistOffsetDest = MinOffsetDist;
			m_fPitchDegDest = GetPitchDegDest(m_fDistOffsetDest);
			m_fYawDegDest = Vector3.Angle(g_vAxisZ, vBack);
			if (vBack.x < 0f)
			{
				m_fYawDegDest = 360f - m_fYawDegDest;
			}
			m_fQuickOffsetSpeed = Math.Abs(m_fDistOffsetDest - m_fDistOffset) / fTime;
			m_fQuickPitchSpeed = Math.Abs(m_fPitchDegDest - m_fPitchDeg) / fTime;
			m_fQuickYawSpeed = Math.Abs(m_fYawDegDest - m_fYawDeg) / fTime;
			m_dwAutoOritMask |= AUTO_ORIENT_PINTH | AUTO_ORIENT_YAW;
		}
	}

	/// <summary>
	/// A zero distance uses the default recover distance of 8 and a zero pitch uses the
	/// distance-based pitch. The distance is clamped to the camera range and then to the bone-aware
	/// range. A relative yaw is added to the host's facing: a host facing -X gives 90, mirrored to
	/// 270, plus 30 gives 300.
	/// </summary>
	public void QuickRecoverCam(float fDist, float fPitch, float fYaw, bool bAbsYaw, uint dwUseTime = 500u)
	{
		GameObject host = Host;
		if (!(host == null))
		{
			float fTime = ((dwUseTime > 0) ? ((float)dwUseTime * 0.001f) : 1f);
			m_bQuickRecover = true;
			m_bManualTurning = false;
			Vector3 vForward = host.transform.forward;
			m_fDistOffsetDest = ((fDist == 0f) ? GetQuickRecoverDist() : fDist);
			ECUtility.a_Clamp(ref m_fDistOffsetDest, m_fCamMinOffsetDist, m_fCamMaxOffsetDist);
			float minOffsetDist = MinOffsetDist;
			float maxOffsetDist = MaxOffsetDist;
			ECUtility.a_Clamp(ref m_fDistOffsetDest, minOffsetDist, maxOffsetDist);
			m_fPitchDegDest = ((fPitch == 0f) ? GetPitchDegDest(m_fDistOffsetDest) : ClipPitchDegree(fPitch));
			float fHostYaw = Vector3.Angle(g_vAxisZ, vForward);
			if (bAbsYaw)
			{
				m_fYawDegDest = ClipYawDegree(fYaw);
			}
			else
			{
				m_fYawDegDest = fHostYaw;
				if (vForward.x < 0f)
				{
					m_fYawDegDest = 360f - m_fYawDegDest;
				}
				m_fYawDegDest += fYaw;
				m_fYawDegDest = ClipYawDegree(m_fYawDegDest);
			}
			m_fQuickOffsetSpeed = Math.Abs(m_fDistOffsetDest - m_fDistOffset) / fTime;
			m_fQuickPitchSpeed = Math.Abs(m_fPitchDegDest - m_fPitchDeg) / fTime;
			m_fQuickYawSpeed = Math.Abs(m_fYawDegDest - m_fYawDeg) / fTime;
			m_dwAutoOritMask |= AUTO_ORIENT_PINTH | AUTO_ORIENT_YAW;
		}
	}

	/// <summary>
	/// Clears every auto-orient bit so nothing keeps turning the camera.
	/// </summary>
	public void EndManualControl()
	{
		m_bManualTurning = false;
		m_dwAutoOritMask = AUTO_ORIENT_NONE;
	}

	/// <summary>
	/// Ignored in lock mode or under sensor control; any gesture cancels a quick recover. Begin and
	/// change clear the auto-orient bits so auto yaw does not fight the drag. Changes apply at 0.2
	/// degrees per pixel, with the destinations synced so easing does not pull back; other states
	/// end manual turning.
	/// </summary>
	public void OnGestureYawPitch(GESTURE_STATE state, float fDiffX, float fDiffY)
	{
		if (MainCamera.lockmode || IsControlledBySensor)
		{
			return;
		}
		m_bQuickRecover = false;
		switch (state)
		{
		case GESTURE_STATE.BEGIN:
			m_dwAutoOritMask = AUTO_ORIENT_NONE;
			m_bManualTurning = true;
			break;
		default:
			m_bManualTurning = false;
			break;
		case GESTURE_STATE.CHANGE:
		{
			m_dwAutoOritMask = AUTO_ORIENT_NONE;
			m_bManualTurning = true;
			float pixelDegreeRatio = GetPixelDegreeRatio();
			m_fYawDeg += fDiffX * pixelDegreeRatio;
			m_fYawDeg = ClipYawDegree(m_fYawDeg);
			m_EulerAngle.y = m_fYawDeg;
			m_fYawDegDest = m_fYawDeg;
			m_fPitchDeg += fDiffY * pixelDegreeRatio;
			m_fPitchDeg = ClipPitchDegree(m_fPitchDeg);
			m_EulerAngle.x = m_fPitchDeg;
			m_fPitchDegDest = m_fPitchDeg;
			break;
		}
		}
		ApplyDirAndUp();
	}

	/// <summary>
	/// Zoom gestures are ignored in lock mode, under sensor control and for the login camera.
	/// </summary>
	public void OnGestureZoom(GESTURE_STATE state, float fDistDeltaRatio)
	{
		if (!MainCamera.lockmode && !IsControlledBySensor && !_bLoginCam)
		{
			m_bManualTurning = false;
			ChangeDestDist(fDistDeltaRatio);
		}
	}

	/// <summary>
	/// In follow-yaw mode and outside a quick recover, the target yaw is the host's horizontal
	/// facing via acos, mirrored for negative x: forward (1,0,0) gives 90 and (-1,0,0) gives 270.
	/// Target pitch follows the current distance.
	/// </summary>
	protected void UpdateCameraCtrlInfo()
	{
		if (m_iCamCtrlMode != CTRL_MODE.FOLLOW_YAW || m_bQuickRecover)
		{
			return;
		}
		if (Host == null)
		{
			return;
		}
		Vector3 forward = Host.transform.forward;
		forward.y = 0f;
		forward.Normalize();
		m_fPitchDegDest = GetPitchDegDest(m_fDistOffset);
		m_fYawDegDest = ECUtility.RAD2DEG((float)Math.Acos(Vector3.Dot(g_vAxisZ, forward)));
		if (forward.x < 0f)
		{
			m_fYawDegDest = 360f - m_fYawDegDest;
		}
	}

	/// <summary>
	/// Auto orientation is on only in auto-move or glide mode outside a quick recover. The yaw bit
	/// is added when the host faces horizontally (horizontal length over 0.1), lock mode is off and
	/// no drag is active; otherwise it is removed unless a quick recover still needs it. This
	/// method only touches the yaw bit.
	/// </summary>
	protected void UpdateAutoOrientFlag()
	{
		GameObject host = Host;
		bool bCanAutoYaw = false;
		m_bAutoOrient = (MainCamera.automovemode || MainCamera.glidemode) && !m_bQuickRecover;
		bool lockmode = MainCamera.lockmode;
		if ((bool)host && m_bAutoOrient)
		{
			Vector3 forward = host.transform.forward;
			if (ECUnityHelper.GetMagnitudeH(forward) > 0.1f)
			{
				bCanAutoYaw = true;
			}
		}
		if (bCanAutoYaw && !lockmode)
		{
			if (!m_bManualTurning)
			{
				m_dwAutoOritMask |= AUTO_ORIENT_YAW;
			}
		}
		else if (!m_bQuickRecover)
		{
			m_dwAutoOritMask &= ~AUTO_ORIENT_YAW;
		}
	}

	/// <summary>
	/// The target is the host, or LookAtGO when set, raised by the distance-based height. Speed is
	/// at least 1.5 times run speed (7.5 at the default 5). The point jumps to the target when
	/// beyond the threshold or within one step, which also resets speed and threshold; otherwise it
	/// moves by the offset times the step.
	/// </summary>
	protected void UpdateCameraLookAtPos(float dt)
	{
		GameObject host = Host;
		if (!host)
		{
			return;
		}
		float fDeltaTime = dt;
		Vector3 position = host.transform.position;
		if (LookAtGO != null)
		{
			position = LookAtGO.transform.position;
		}
		float targetHeightOffset = GetTargetHeightOffset(m_fDistOffset);
		position.y += targetHeightOffset;
		Vector3 vOffset = position - m_vCamLookAt;
		float magnitude = vOffset.magnitude;
		if (m_fQuickFollowTime > 0.001f)
		{
			m_fQuickFollowSpeed = magnitude / m_fQuickFollowTime;
			m_fQuickFollowTime = 0f;
		}
		float fSpeed = Math.Max(m_fQuickFollowSpeed, HostRunSpeed * 1.5f);
		float fStep = fDeltaTime * fSpeed;
		if (magnitude > m_fFollowDistThreshold || magnitude <= fStep)
		{
			m_vCamLookAt = position;
			m_fQuickFollowSpeed = CAM_FOLLOW_SPEED_MIN;
			m_fFollowDistThreshold = s_fDefFollowDistThreshold;
		}
		else
		{
			m_vCamLookAt += vOffset * fStep;
		}
	}

	/// <summary>
	/// Each tick closes 5*dt of the remaining gap, e.g. 10% at dt 0.02.
	/// </summary>
	protected void UpdateCameraOffset(float dt)
	{
		InterpFloat(ref m_fDistOffset, m_fDistOffsetDest, 5f, dt);
		InterpFloat(ref m_fTargetYOffset, m_fTargetYOffsetDest, 5f, dt);
	}

	/// <summary>
	/// For each axis with its bit set, the angle steps toward the target at speed times dt along
	/// the shortest way and snaps once within one step. When both angles equal their targets, the
	/// quick recover ends and all bits are cleared.
	/// </summary>
	protected void UpdateCameraOrientation(float dt)
	{
		float fDeltaTime = dt;
		if ((m_dwAutoOritMask & AUTO_ORIENT_PINTH) != 0)
		{
			float fPitchDiff = ClipDegreeDiff(m_fPitchDegDest - m_fPitchDeg);
			float camPitchSpeed = GetCamPitchSpeed(fPitchDiff);
			float fPitchStep = camPitchSpeed * fDeltaTime;
			if (fPitchDiff > fPitchStep)
			{
				m_fPitchDeg += fPitchStep;
			}
			else if (fPitchDiff < 0f - fPitchStep)
			{
				m_fPitchDeg -= fPitchStep;
			}
			else
			{
				m_fPitchDeg = m_fPitchDegDest;
			}
			m_EulerAngle.x = m_fPitchDeg;
		}
		if ((m_dwAutoOritMask & AUTO_ORIENT_YAW) != 0)
		{
			float fYawDiff = ClipDegreeDiff(m_fYawDegDest - m_fYawDeg);
			float camYawSpeed = GetCamYawSpeed(fYawDiff);
			float fYawStep = camYawSpeed * fDeltaTime;
			if (fYawDiff > fYawStep)
			{
				m_fYawDeg += fYawStep;
			}
			else if (fYawDiff < 0f - fYawStep)
			{
				m_fYawDeg -= fYawStep;
			}
			else
			{
				m_fYawDeg = m_fYawDegDest;
			}
			m_fYawDeg = ClipYawDegree(m_fYawDeg);
			m_EulerAngle.y = m_fYawDeg;
		}
		if (m_fPitchDeg == m_fPitchDegDest && m_fYawDeg == m_fYawDegDest)
		{
			if (m_bQuickRecover)
			{
				m_bQuickRecover = false;
			}
			m_dwAutoOritMask = AUTO_ORIENT_NONE;
		}
	}

	/// <summary>
	/// Row 2 of the yaw-pitch-roll matrix is the view direction and row 1 the up vector; right is
	/// up crossed with direction, normalized. m_matTmp is only scratch space.
	/// </summary>
	protected void ApplyDirAndUp()
	{
		ECUtility.a_MatrixRotationYawPitchRoll(ref m_matTmp, ECUtility.DEG2RAD(m_fYawDeg), ECUtility.DEG2RAD(m_fPitchDeg), ECUtility.DEG2RAD(m_fRollDeg));
		m_vRealDir = m_matTmp.GetRow(2);
		m_vRealUp = m_matTmp.GetRow(1);
		m_vRealRight = Vector3.Cross(m_vRealUp, m_vRealDir);
		m_vRealRight.Normalize();
	}

	protected void ApplyShakeCam()
	{
	}

	/// <summary>
	/// Linear between the near and far offsets over the bone-aware distance range; with defaults,
	/// distance 5.5 gives 1.53 + 0.81 * 0.5 = 1.935.
	/// </summary>
	protected float GetTargetHeightOffset(float fCamDist)
	{
		float minOffsetDist = MinOffsetDist;
		float maxOffsetDist = MaxOffsetDist;
		ECUtility.a_Clamp(ref fCamDist, minOffsetDist, maxOffsetDist);
		float fHeightOffset = _TargetHeiOff_Near + (_TargetHeiOff_Far - _TargetHeiOff_Near) * (fCamDist - minOffsetDist) / (maxOffsetDist - minOffsetDist);
		return fHeightOffset;
	}

	/// <summary>
	/// Rises from 0 at minimum distance to 25 degrees at maximum; distance 5.5 with defaults gives
	/// 12.5.
	/// </summary>
	protected float GetPitchDegDest(float fCamDist)
	{
		float minOffsetDist = MinOffsetDist;
		float maxOffsetDist = MaxOffsetDist;
		ECUtility.a_Clamp(ref fCamDist, minOffsetDist, maxOffsetDist);
		float maxFollowPitchDeg = GetMaxFollowPitchDeg();
		return maxFollowPitchDeg * (fCamDist - minOffsetDist) / (maxOffsetDist - minOffsetDist);
	}

	/// <summary>
	/// Outside a quick recover the weight peaks at a 90-degree gap and drops to 0 at 0 and 180; a
	/// 45-degree gap gives weight 0.5, so 30 degrees per second normally or 90 in glide mode.
	/// </summary>
	protected float GetCamYawSpeed(float fYawDiff)
	{
		if (m_bQuickRecover)
		{
			return m_fQuickYawSpeed;
		}
		fYawDiff = ClipDegreeDiff(fYawDiff);
		float fWeight = 1f - Math.Abs(Math.Abs(fYawDiff) - 90f) / 90f;
		float fSpeed = ((!MainCamera.glidemode) ? (l_fCamMinYawSpeed + (l_fCamMaxYawSpeed - l_fCamMinYawSpeed) * fWeight) : (l_fCamMinGlideYawSpeed + (l_fCamMaxGlideYawSpeed - l_fCamMinGlideYawSpeed) * fWeight));
		return fSpeed;
	}

	/// <summary>
	/// Speed grows from 20 to 90 with the gap over 180 degrees; a 90-degree gap gives 55 per
	/// second.
	/// </summary>
	protected float GetCamPitchSpeed(float fPitchDiff)
	{
		if (m_bQuickRecover)
		{
			return m_fQuickPitchSpeed;
		}
		fPitchDiff = ClipDegreeDiff(fPitchDiff);
		float fWeight = Math.Abs(fPitchDiff) / 180f;
		return l_fCamMinPitchSpeed + (l_fCamMaxPitchSpeed - l_fCamMinPitchSpeed) * fWeight;
	}

	protected float GetCamOffsetSpeed()
	{
		if (m_bQuickRecover)
		{
			return m_fQuickOffsetSpeed;
		}
		return CAMERA_OFFSET_SPEED;
	}

	protected float GetQuickRecoverDist()
	{
		return l_fCamQuickRecoverDist;
	}

	/// <summary>
	/// The position is set first because SetEulerAngle measures the reference distance from it.
	/// </summary>
	public void SetPosAndEulerAngle(Vector3 vPos, Vector3 vEulerAngle, Vector3 vRefLookPos)
	{
		m_vRealPos = vPos;
		SetEulerAngle(vEulerAngle, vRefLookPos);
	}

	/// <summary>
	/// The destination distance is clamped to the camera range and then the bone-aware range; yaw
	/// is wrapped and pitch clamped. With bAtOnce the current values jump to the targets and the
	/// look-at update runs with dt 0, which only moves it when beyond the jump threshold or already
	/// on target.
	/// </summary>
	public void SetCameraParam(float distance, float yaw, float pitch, float roll, bool bAtOnce)
	{
		m_fDistOffsetDest = distance;
		ECUtility.a_Clamp(ref m_fDistOffsetDest, m_fCamMinOffsetDist, m_fCamMaxOffsetDist);
		float minOffsetDist = MinOffsetDist;
		float maxOffsetDist = MaxOffsetDist;
		ECUtility.a_Clamp(ref m_fDistOffsetDest, minOffsetDist, maxOffsetDist);
		yaw = ClipYawDegree(yaw);
		m_fYawDegDest = yaw;
		pitch = ClipPitchDegree(pitch);
		m_fPitchDegDest = pitch;
		m_fRollDegDest = roll;
		if (bAtOnce)
		{
			m_fDistOffset = m_fDistOffsetDest;
			m_fYawDeg = m_fYawDegDest;
			m_EulerAngle.y = m_fYawDeg;
			m_fPitchDeg = m_fPitchDegDest;
			m_EulerAngle.x = m_fPitchDeg;
			m_fRollDeg = m_fRollDegDest;
			m_EulerAngle.z = m_fRollDeg;
			float dt = 0f;
			UpdateCameraLookAtPos(dt);
			ApplyDirAndUp();
		}
	}

	/// <summary>
	/// A pending callback is fired with execLastCB and dropped before the new request. A
	/// non-positive speed, or a target within 0.0001, places the camera at once, re-derives the
	/// distance as the look-at's projection on the view direction and calls back with true.
	/// Otherwise the callback waits for the glide to finish.
	/// </summary>
	public bool SetDestPos(Vector3 vDestPos, float fSmoothSpeed, bool bFarDest = false, Action<bool> cb = null, bool execLastCB = false)
	{
		if (mTransPosCB != null)
		{
			mTransPosCB(execLastCB);
			mTransPosCB = null;
		}
		if (bFarDest)
		{
			m_bCurHasFarDest = true;
			mFarDestPos = vDestPos;
		}
		else
		{
			m_bCurHasFarDest = false;
		}
		if (fSmoothSpeed <= 0f || (m_vRealPos - vDestPos).magnitude < 0.0001f)
		{
			mDestPosTransDuration = 0f;
			m_vRealPos = vDestPos;
			m_fDistOffsetDest = (m_fDistOffset = Vector3.Dot(m_vCamLookAt - m_vRealPos, m_vRealDir));
			if (bFarDest)
			{
				m_vCamLookAt = m_vRealPos + m_vRealDir * m_fDistOffset;
			}
			if (cb != null)
			{
				cb(obj: true);
			}
			return true;
		}
		mTransPosCB = cb;
		InnerApplyDestPos(vDestPos, fSmoothSpeed, 0f, bFarDest);
		return true;
	}

	/// <summary>
	/// Duration is length over speed: 12 units at 6 takes 2 seconds. A zero-length move gives
	/// duration 0, so no glide starts and the first step returns false.
	/// </summary>
	protected bool InnerApplyDestPos(Vector3 vDestPos, float fSmoothSpeed, float dt, bool bChangeLookAt)
	{
		m_bDestTransChangeCamLookAt = bChangeLookAt;
		mDestStartPos = m_vRealPos;
		mDestTransToPos = vDestPos;
		mDestPosTransTime = 0f;
		mDestPosTransDuration = (mDestTransToPos - mDestStartPos).magnitude / fSmoothSpeed;
		return ApplyByDestPosTrans(dt);
	}

	/// <summary>
	/// Moves linearly by elapsed fraction and snaps at the end, firing the callback with true. Each
	/// step re-derives the distance from the look-at projection so later easing starts from the
	/// real spot; with the flag set the look-at is moved onto the view line instead.
	/// </summary>
	protected bool ApplyByDestPosTrans(float dt)
	{
		if (mDestPosTransDuration == 0f)
		{
			return false;
		}
		mDestPosTransTime += dt;
		if (mDestPosTransTime >= mDestPosTransDuration)
		{
			mDestPosTransDuration = 0f;
			m_vRealPos = mDestTransToPos;
			if (mTransPosCB != null)
			{
				mTransPosCB(obj: true);
				mTransPosCB = null;
			}
		}
		else
		{
			m_vRealPos = Vector3.Lerp(mDestStartPos, mDestTransToPos, mDestPosTransTime / mDestPosTransDuration);
		}
		m_fDistOffsetDest = (m_fDistOffset = Vector3.Dot(m_vCamLookAt - m_vRealPos, m_vRealDir));
		if (m_bDestTransChangeCamLookAt)
		{
			m_vCamLookAt = m_vRealPos + m_vRealDir * m_fDistOffset;
		}
		return true;
	}

	/// <summary>
	/// Same callback handling as SetDestPos; a non-positive time applies the rotation at once.
	/// </summary>
	public bool SetDestRot(Vector3 vDestRot, float fTime, Action<bool> cb = null, bool execLastCB = false)
	{
		if (mTransRotCB != null)
		{
			mTransRotCB(execLastCB);
			mTransRotCB = null;
		}
		if (fTime <= 0f)
		{
			mDestRotTransDuration = 0f;
			SetEulerAngle(vDestRot, ECUtility.INVALID_VECTOR3);
			if (cb != null)
			{
				cb(obj: true);
			}
			return true;
		}
		mTransRotCB = cb;
		InnerApplyDestRot(vDestRot, fTime, 0f);
		return true;
	}

	/// <summary>
	/// Starts from the current Euler angles so the slerp begins at the present view.
	/// </summary>
	protected bool InnerApplyDestRot(Vector3 vDestRot, float fTime, float dt)
	{
		mDestStartQuat = Quaternion.Euler(m_EulerAngle);
		mDestTransToQuat = Quaternion.Euler(vDestRot);
		mDestRotTransTime = 0f;
		mDestRotTransDuration = fTime;
		return ApplyByDestRotTrans(dt);
	}

	/// <summary>
	/// Each step slerps by elapsed fraction and applies through SetEulerAngle with
	/// ECUtility.INVALID_VECTOR3 as the reference, which sets current and destination angles and
	/// moves the look-at accordingly.
	/// </summary>
	protected bool ApplyByDestRotTrans(float dt)
	{
		if (mDestRotTransDuration == 0f)
		{
			return false;
		}
		mDestRotTransTime += dt;
		if (mDestRotTransTime >= mDestRotTransDuration)
		{
			mDestRotTransDuration = 0f;
			SetEulerAngle(mDestTransToQuat.eulerAngles, ECUtility.INVALID_VECTOR3);
			if (mTransRotCB != null)
			{
				mTransRotCB(obj: true);
				mTransRotCB = null;
			}
		}
		else
		{
			Quaternion qCur = Quaternion.Slerp(mDestStartQuat, mDestTransToQuat, mDestRotTransTime / mDestRotTransDuration);
			SetEulerAngle(qCur.eulerAngles, ECUtility.INVALID_VECTOR3);
		}
		return true;
	}

	/// <summary>
	/// The change is the ratio times the distance range, e.g. 0.1 over a range of 9 is 0.9. Zooming
	/// out with a far destination moves the camera toward it by at most that amount, and is refused
	/// when it lies ahead along the view. Zooming in during bone framing moves toward the look-at
	/// without passing the minimum distance, or re-runs framing when the bone distance is
	/// unmeasured. Other cases shift and clamp the destination distance.
	/// </summary>
	public bool ChangeDestDist(float fDistDeltaRatio)
	{
		if (!EnableChangeDist || fDistDeltaRatio == 0f)
		{
			return false;
		}
		float minOffsetDist = MinOffsetDist;
		float maxOffsetDist = MaxOffsetDist;
		float fDistDelta = fDistDeltaRatio * (maxOffsetDist - minOffsetDist);
		if (fDistDeltaRatio > 0f)
		{
			if (m_bCurHasFarDest)
			{
				Vector3 vToFarDest = mFarDestPos - m_vRealPos;
				float magnitude = vToFarDest.magnitude;
				if (magnitude < 0.001f)
				{
					return false;
				}
				vToFarDest.Normalize();
				if (Vector3.Dot(vToFarDest, m_vRealDir) > 0f)
				{
					return false;
				}
				Vector3 vDestPos = m_vRealPos + vToFarDest * Mathf.Min(fDistDelta, magnitude);
				InnerApplyDestPos(vDestPos, 6f, 0.05f, !m_bLookingAtBone);
				return true;
			}
		}
		else if (m_bLookingAtBone)
		{
			if ((bool)mLookBoneModel && mLookAtBone.Length > 0 && mLookAtBoneDist < 0f)
			{
				return ApplyLookAtBone(0f, bLookingOrRef: false);
			}
			Vector3 vToLookAt = m_vCamLookAt - m_vRealPos;
			float fMaxMove = vToLookAt.magnitude - minOffsetDist;
			if (fMaxMove <= 0.001f)
			{
				return false;
			}
			vToLookAt.Normalize();
			if (Vector3.Dot(vToLookAt, m_vRealDir) < 0f)
			{
				return false;
			}
			Vector3 vDestPos = m_vRealPos + vToLookAt * Mathf.Min(0f - fDistDelta, fMaxMove);
			InnerApplyDestPos(vDestPos, 6f, 0.05f, bChangeLookAt: false);
			return true;
		}
		m_fDistOffsetDest += fDistDelta;
		ECUtility.a_Clamp(ref m_fDistOffsetDest, minOffsetDist, maxOffsetDist);
		return true;
	}

	/// <summary>
	/// Records the bone without turning framing on; ChangeDestDist can use it through
	/// ApplyLookAtBone with the reference flag off.
	/// </summary>
	public void SetLookRefBone(GameObject LookBoneModel, string strBone)
	{
		mLookBoneModel = LookBoneModel;
		mLookAtBone = strBone;
	}

	/// <summary>
	/// With bSmooth the distance is marked unmeasured, so ApplyLookAtBone measures it and glides at
	/// speed 6; otherwise the given distance applies at once.
	/// </summary>
	public void LookAtBone(GameObject LookBoneModel, string strBone, float fDist, float fOffRight, float fOffY, bool bSmooth)
	{
		mLookBoneModel = LookBoneModel;
		mLookAtBone = strBone;
		mLookAtBoneDist_Dest = fDist;
		mLookBoneOffsetX = fOffRight;
		mLookBoneOffsetY = fOffY;
		if (!bSmooth)
		{
			mLookAtBoneDist = fDist;
		}
		else
		{
			mLookAtBoneDist = -1f;
		}
		m_bLookingAtBone = true;
		ApplyLookAtBone(0f, bLookingOrRef: true);
	}

	/// <summary>
	/// Resets the bone sentinels and takes the look-at's projection, clamped to the normal range,
	/// as both current and target distance, then puts the look-at on the view line at that
	/// distance.
	/// </summary>
	public void StopLookAtBone()
	{
		m_bLookingAtBone = false;
		mBoneOffY_Dest = (mBoneOffY = s_invalidBoneOffY);
		mLookAtBoneDist = -1f;
		mLookAtBoneDist_Dest = -1f;
		float fDist = Vector3.Dot(m_vCamLookAt - m_vRealPos, m_vRealDir);
		ECUtility.a_Clamp(ref fDist, m_fCamMinOffsetDist, m_fCamMaxOffsetDist);
		m_fDistOffsetDest = (m_fDistOffset = fDist);
		m_vCamLookAt = m_vRealPos + m_vRealDir * m_fDistOffset;
	}

	/// <summary>
	/// Finds the bone by name under the model and tracks its height above the model root, taken
	/// directly the first time and eased at ratio 0.8 after. The framed point is the model position
	/// raised by that height minus the Y offset and shifted right by the X offset; only in framing
	/// mode does it replace the look-at. An unmeasured distance is measured and a glide to the
	/// target distance starts; otherwise the distance eases at ratio 2.
	/// </summary>
	protected bool ApplyLookAtBone(float dt, bool bLookingOrRef)
	{
		if (bLookingOrRef && !m_bLookingAtBone)
		{
			return false;
		}
		GameObject boneModel = mLookBoneModel;
		if (!boneModel)
		{
			return false;
		}
		if (!boneModel || mLookAtBone.Length <= 0)
		{
			return false;
		}
		bool result = false;
		GameObject boneObj = LuaInterface.LuaStatic.FindChild(boneModel, mLookAtBone);
		if (boneObj != null)
		{
			mBoneOffY_Dest = boneObj.transform.position.y - boneModel.transform.position.y;
			if (mBoneOffY == s_invalidBoneOffY)
			{
				mBoneOffY = mBoneOffY_Dest;
			}
			else
			{
				InterpFloat(ref mBoneOffY, mBoneOffY_Dest, 0.8f, dt);
			}
		}
		if (mBoneOffY != s_invalidBoneOffY)
		{
			Vector3 position = boneModel.transform.position;
			position.y += mBoneOffY - mLookBoneOffsetY;
			position += mLookBoneOffsetX * m_vRealRight;
			if (bLookingOrRef)
			{
				m_vCamLookAt = position;
			}
			if (mLookAtBoneDist < 0f)
			{
				mLookAtBoneDist = (position - m_vRealPos).magnitude;
				if (mLookAtBoneDist_Dest < 0f)
				{
					mLookAtBoneDist_Dest = mLookAtBoneDist;
				}
				Vector3 vDestPos = position - mLookAtBoneDist_Dest * m_vRealDir;
				InnerApplyDestPos(vDestPos, 6f, 0f, bChangeLookAt: false);
			}
			else
			{
				InterpFloat(ref mLookAtBoneDist, mLookAtBoneDist_Dest, 2f, dt, 2f);
				m_fDistOffset = mLookAtBoneDist;
			}
			result = true;
		}
		return result;
	}

	/// <summary>
	/// Moves ratio times dt of the remaining gap and returns false; a ratio times dt of 1 or more
	/// snaps and returns true. Gaps at or below minimum speed times dt are left unchanged. Example:
	/// 0 toward 10 with ratio 5 and dt 0.02 moves to 1.
	/// </summary>
	protected bool InterpFloat(ref float fCurVal, float fDestVal, float fRatio = 0.8f, float fDeltaTime = 0.02f, float fMinSpeedThresh = 0.05f)
	{
		if (fCurVal == fDestVal)
		{
			return true;
		}
		float fDiff = fDestVal - fCurVal;
		float fAbsDiff = Mathf.Abs(fDiff);
		float fMinStep = fMinSpeedThresh * fDeltaTime;
		if (fAbsDiff > fMinStep)
		{
			float fStepRatio = fRatio * fDeltaTime;
			if (fStepRatio >= 1f)
			{
				fCurVal = fDestVal;
				return true;
			}
			fCurVal += fDiff * fStepRatio;
			return false;
		}
		return false;
	}

	/// <summary>
	/// Sentinel meaning no bone height sample exists.
	/// </summary>
	private static float s_invalidBoneOffY = -10000f;

	/// <summary>
	/// Pitch reached at maximum distance by GetPitchDegDest.
	/// </summary>
	protected float GetMaxFollowPitchDeg()
	{
		return l_fFollowCameraPitchDeg;
	}
}
