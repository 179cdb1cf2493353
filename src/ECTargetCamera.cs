/*
 * Keeps an orbit camera pointed at a target. Init places the camera at target plus offset, looking
 * at the target with world up, and records the offset's starting pitch and yaw angles. Pitch and
 * Yaw then rotate the current pose step by step about the target through TurnAroundAxis.
 * UpdateAbsolute instead rebuilds the pose from the stored offset and absolute angles.
 * CheckPitchLimit and CheckYawLimit let callers test an absolute angle before applying it.
 */
using UnityEngine;

public class ECTargetCamera
{
    public struct SCameraParam
    {
        public Vector3 vPos;
        public Vector3 vDir;
        public Vector3 vUp;
    };

    public struct SInitParams
    {
        public Vector3 vTarget;
        public Vector3 vRelPos;
        public float   fPitchMax;
        public float   fPitchMin;
        public float   fYawMax;
        public float   fYawMin;
    };

	protected float m_fInitPitch;
	protected float m_fInitYaw;
	protected SInitParams m_Params;
	protected SCameraParam m_CamParam;	

	public ECTargetCamera()
	{
		m_Params = new SInitParams();
		m_CamParam = new SCameraParam();
	}
	
	public void Init(SInitParams param)
	{
		m_Params.vTarget = param.vTarget;
		m_Params.vRelPos = param.vRelPos;
		// Limits are kept as magnitudes, and the checks negate the minimums, so the sign passed in
		// does not matter.
		m_Params.fPitchMax = Mathf.Abs(param.fPitchMax);
		m_Params.fPitchMin = Mathf.Abs(param.fPitchMin);
		m_Params.fYawMax = Mathf.Abs(param.fYawMax);
		m_Params.fYawMin = Mathf.Abs(param.fYawMin);
		
		// vRelPos must be nonzero, since it is divided by its length; for example an offset of
		// (0,5,-5) gives asin(0.707), so pitch is -pi/4 and a camera above the target has negative
		// pitch.
		m_fInitPitch = -Mathf.Asin(m_Params.vRelPos.y/Vector3.Magnitude(m_Params.vRelPos));
		m_fInitYaw = Mathf.Asin(m_Params.vRelPos.x/Vector3.Magnitude(m_Params.vRelPos));
		
		Vector3 vPos = m_Params.vTarget + m_Params.vRelPos;
		m_CamParam.vPos = vPos;
		m_CamParam.vDir = Vector3.Normalize(m_Params.vTarget - vPos);
		m_CamParam.vUp = Vector3.up;		
	}

	public void Init(float zDeltaAsInit,float zDeltaCurrent,SInitParams param)
	{
		Init(param);
		// Pitches about the horizontal right axis by the difference, so equal deltas leave the
		// pose from Init unchanged.
		TurnAroundAxis(m_Params.vTarget,GetRightH(),zDeltaAsInit-zDeltaCurrent);
	}

	public void Pitch(float pitch)
	{
		TurnAroundAxis(m_Params.vTarget,GetRightH(),pitch);
	}

	public void Yaw(float yaw)
	{
		TurnAroundAxis(m_Params.vTarget,Vector3.up,yaw);
	}

	/// <summary>
	/// Rotates the camera about an axis through vecPos. Direction and up
	/// are rotated as points, so the rotated origin is subtracted to leave only the rotation.
	/// </summary>
	protected bool TurnAroundAxis(Vector3 vecPos,Vector3 vecAxis,float vDeltaRad)
	{
		Matrix4x4 pitchMat = new Matrix4x4();
		ECUtility.a_RotateAxis(ref pitchMat,vecAxis,vDeltaRad);

		Vector3 v = new Vector3(0,0,0);
		v = pitchMat.MultiplyPoint(v);
		// Shifts the position so the pivot sits at the origin, rotates it, then shifts it back.
		m_CamParam.vPos = pitchMat.MultiplyPoint(m_CamParam.vPos - vecPos) + vecPos;	
		m_CamParam.vDir = Vector3.Normalize(pitchMat.MultiplyPoint(m_CamParam.vDir) -v);
		m_CamParam.vUp = Vector3.Normalize(pitchMat.MultiplyPoint(m_CamParam.vUp)-v);

		return true;
	}

	protected Vector3 GetRightH()
	{
		// Gives (dir.z, 0, -dir.x), which is zero when the view is straight up or down, leaving no
		// pitch axis.
		Vector3 vDirRight = Vector3.Cross(Vector3.up,m_CamParam.vDir);
		
		vDirRight = Vector3.Normalize(vDirRight);
		
		vDirRight.y = 0;
		return vDirRight;
	}

	/// <summary>
	/// Rebuilds the pose from the stored offset rather than the current pose, so repeated calls do
	/// not accumulate. The pitch axis comes from the starting offset direction, before that direction is
	/// replaced.
	/// </summary>
	public void UpdateAbsolute(float pitch,float yaw)
	{
		Matrix4x4 sideMat = new Matrix4x4();
		ECUtility.a_RotateAxisWithPos(ref sideMat,m_Params.vTarget,Vector3.up,yaw);

		Matrix4x4 pitchMat = new Matrix4x4();
		m_CamParam.vDir = Vector3.Normalize(-m_Params.vRelPos);
		ECUtility.a_RotateAxisWithPos(ref pitchMat,m_Params.vTarget,GetRightH(),pitch);

		// The pitch is applied first and the yaw second.
		Matrix4x4 resultMat = sideMat * pitchMat;

		Vector3 vPos = m_Params.vTarget+m_Params.vRelPos;
		vPos = resultMat.MultiplyPoint(vPos);

		Vector3 vUp = Vector3.up;

		m_CamParam.vPos = vPos;
		m_CamParam.vDir = Vector3.Normalize(m_Params.vTarget-vPos);
		m_CamParam.vUp = vUp;
	}

	public void SetTargetPos(Vector3 vPos)
	{
		m_Params.vTarget = vPos;
	}

	public Vector3 GetTargetPos()
	{
		return m_Params.vTarget;
	}

	public bool CheckPitchLimit(float absPitch)
	{
		// Both bounds are strict; with fPitchMax 1 and an initial pitch of -0.785, absPitch 1.7
		// gives 0.915 and passes.
		return absPitch + m_fInitPitch < m_Params.fPitchMax && absPitch + m_fInitPitch> -m_Params.fPitchMin;
	}

	public bool CheckYawLimit(float absYaw)
	{
		return absYaw + m_fInitYaw < m_Params.fYawMax && absYaw + m_fInitYaw > -m_Params.fYawMin;
	}

	public SCameraParam GetCameraParam()
	{
		return m_CamParam;
	}
}
