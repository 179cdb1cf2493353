/*
 * Starts a fly animation, then slides the object horizontally toward a point while its speed
 * decays to zero. Play sets the target, the start speed and a constant deceleration. Update then
 * calls FlyEffect each frame while mTransform is set, and FlyEffect or Stop clears it to end the
 * motion.
 */
using UnityEngine;

public class DieFlyEffect : MonoBehaviour
{
	public float MaxDistance = 4f;

	public float MaxHeight = 10f;

	public float MoveSpeed = 10f;

	private Vector3 mTargetPos = Vector3.zero;

	private float mCurDistance = 0f;
	
    private Transform mTransform = null;

    private float mTempSpeed = 0f;

    private float Velocity = -5f;

    private void FlyEffect()
    {
        // A speed at or below zero ends the flight by clearing mTransform, which stops Update from
        // calling in.
        if (mTempSpeed <= 0)
        {
            mTransform = null;
            return;
        }

        Vector3 dir = mTargetPos - mTransform.position;

        dir.y = 0;

        mCurDistance = dir.magnitude;
        // Within 0.05 units the object snaps to the target, including its terrain height. Later
        // frames repeat this snap until Stop is called.
        if (mCurDistance < 0.05f)
        {
            mTransform.position = mTargetPos;
            return;
        }
        float step = mTempSpeed * Time.deltaTime;
        // Clamping keeps the last step from overshooting the target.
        if (step > mCurDistance)
        {
            step = mCurDistance;
        }

        //计算下一帧的位置
        Vector3 pos = mTransform.position;
        Vector3 offset = dir * (step / mCurDistance);
        pos += offset;
        mTransform.position = pos;
        mTempSpeed += Velocity * Time.deltaTime;
    }

	public void Play(Vector3 destPos, string flyAni)
	{
        Animation BodyAni = gameObject.GetComponentInChildren<Animation>();
        if (BodyAni == null || BodyAni[flyAni] == null)
        {
            return;
        }
        BodyAni[flyAni].layer = 1;
        BodyAni.Play(flyAni, PlayMode.StopAll);

        mTransform = gameObject.transform;
		mTargetPos = destPos;
        mTempSpeed = MoveSpeed;
        Vector3 dir = mTargetPos - mTransform.position;
        dir.y = 0;
        MaxDistance = dir.magnitude;
        // A deceleration of v²/(2d) brings speed to zero just as distance d is covered. Distance 4
        // at speed 10 gives needTime 0.8 and Velocity -12.5.
        float needTime = (MaxDistance * 2) / MoveSpeed;
        Velocity = -MoveSpeed / needTime;
        float height = ECUtility.GetTerrainHeight(destPos, 0.0f) + 0.1f; ;
        mTargetPos.y = height;
    }

    public void SetEffectData(float moveSpeed, float maxDistance, float maxHeight)
    {
        MoveSpeed = moveSpeed;
        MaxDistance = maxDistance;
        MaxHeight = maxHeight;
    }

    public void Stop()
    {
        mTransform = null;
        mTargetPos.Set(0f, 0f, 0f);
        mTempSpeed = 0.0f;
    }

	// Update is called once per frame
	void Update () {
		if(mTransform != null)
            FlyEffect();	
	}
	
}
