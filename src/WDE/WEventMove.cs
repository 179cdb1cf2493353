/*
 * Moves a driver, either the main camera or a given transform, along a WPath. Progress mPercent
 * runs from 0 to 100 and advances each frame by a speed sampled from the path's speed curve at the
 * current progress, so the pace can vary along the path. Position is interpolated through the path
 * points with iTween.PointOnPath, offset by mPosOffset, then rotated and shifted by the drama's
 * transform. Orientation follows the curve ahead, a target, or the per-point forward and up
 * vectors. For the camera the field of view is interpolated too, and reaching 100 calls OnFinish.
 */
using UnityEngine;


namespace WDE
{
    public class WEventMove : WEvent
    {
        public enum DRIVERTYPE
        {
            MAINCAMERA, GAMEOBJECT
        };

        public Transform mPath;

        public DRIVERTYPE mDriverType;
        public Transform mDriver;

        public enum DIRTIONTYPE
        {
            CURVE, POINT, TARGET
        };
        public DIRTIONTYPE mDirType;
        public Transform mTarget;
        public Vector3 mPosOffset;
        /// <summary>
        /// Progress along the path from 0 to 100; it is divided by 100 before sampling the path.
        /// </summary>
        public float mPercent;
        /// <summary>
        /// The sign gives the direction. mPercent grows by mSpeed*100 per second, so a sampled
        /// speed of 0.25 covers 0 to 100 in 4 seconds.
        /// </summary>
        private float mSpeed;
    //OnStart 只有在事件执行时调用
        protected override void OnStart()
        {
            base.OnStart();
            BeginMove(true);
        }
        /// <summary>
        /// Skips the increment on the first update, so the driver is first placed at the starting
        /// progress.
        /// </summary>
        private bool firstly = true;
        public void BeginMove(bool forward)
        {
            firstly = true;
            if (forward)
            {
                mPercent = 0;
                // The 0.01 only fixes the sign; UpdateSpeed replaces it with the speed sampled
                // from the path.
                mSpeed = 0.01f;
            }
            else
            {
                mPercent = 100;
                mSpeed = -0.01f;
            }
            UpdateSpeed();
        }
        
        protected override void OnUpdate()
        {
            if(mDrama == null || mDrama.isFinished == true) return;
            
            base.OnUpdate();
            if (IsFinish())
            {
                return;
            }
            if (!firstly)
            {
                mPercent += mSpeed * 100 * Time.deltaTime;
            }
            else
            {
                firstly = false;
            }
            // The driver is still positioned on this frame, because the clamp below maps for
            // example 103 to 1.0, the path end.
            if (mPercent >= 100)
            {
                OnFinish();
            }
            // Clamps to 0..100 and scales to 0..1; for example, 37 becomes 0.37.
            float ptpercent = 0.01f * Mathf.Min(100, Mathf.Max(mPercent, 0));
            //设置摄像机参数，会根据百分比执行具体的移动
            if (!UpdateDriverPosition(ptpercent))
            {
                return;
            }
            //根据位移位置百分比推算插值进程，变更路径长度，移动速度
            bool ret = !UpdateSpeed();
            if (ret)
            {
                OnFinish();
            }
        }

        private bool UpdateSpeed()
        {
            if (mPath == null)
            {
                Debug.LogError("path is null:" + gameObject.name);
                return false;
            }
            WPath path = mPath.GetComponent<WPath>();
            if (mSpeed > 0 && mPercent >= 100)
            {
                mSpeed = 0;
                return false;
            }
            else if (mSpeed < 0 && mPercent <= 0)
            {
                mSpeed = 0;
                return false;
            }
            // Samples the curve through the path's speed entries at mPercent/100 and uses the y of
            // the point as the speed.
            Vector3 speedpos = iTween.PointOnPath(path.GetSpeeds(), mPercent / 100);

            // A speed of zero would keep mPercent fixed and the event would never finish.
            if (speedpos.y == 0)
            {
                //避免速度为零时停在原地
                speedpos.y = 0.01f;
            }

            // Applies the sampled magnitude while keeping the direction of the previous speed.
            mSpeed = mSpeed > 0 ? speedpos.y : -speedpos.y;
            return true;
        }

        private void OnDrawGizmos()
        {
        }
        Transform ResolveDirver()
        {
            switch (mDriverType)
            {
                case DRIVERTYPE.MAINCAMERA:
                    if (Camera.main == null) return null;
                    return Camera.main.transform;
                case DRIVERTYPE.GAMEOBJECT:
                    return mDriver;
                default:
                    return mDriver;
            }
        }

        private bool UpdateDriverPosition(float percent)
        {
            if (mPath == null) return false;

            WPath path = mPath.GetComponent<WPath>();
            Vector3[] path_pos = path.GetPointsPos();
            // Interpolation needs at least two path points; with fewer the driver is not moved.
            if (path_pos.Length < 2)
            {
                return false;
            }
            Transform driver = ResolveDirver();
            if (driver == null) return false;
            
            Vector3 pos = iTween.PointOnPath(path_pos, percent) + mPosOffset;
            if (mDrama != null)
            {
                // Path points are rotated by the drama's world rotation and shifted by its local
                // position, so the path follows the drama object.
                driver.position = mDrama.transform.rotation * pos + mDrama.transform.localPosition;
            }
            else
            {
                driver.position = pos;
            }
            UpdateDriverOrientation(driver, percent);
            return true;
        }

        void UpdateDriverOrientation(Transform driver, float percent)
        {
            switch (mDirType)
            {
                case DIRTIONTYPE.CURVE:
                    UpdateDriverOrientationByCurver(driver, percent);
                    break;
                case DIRTIONTYPE.TARGET:
                    if (mTarget != null)
                    {
                        UpdateDriverOrientationByTarget(driver, mTarget);
                    }
                    break;
                case DIRTIONTYPE.POINT:
                    UpdateDriverOrientationByPtTransform(driver, percent);
                    break;
                default: break;
            }
            // Only the main camera gets its field of view driven by the path.
            if (mDriverType == DRIVERTYPE.MAINCAMERA)
            {
                UpdateCameraFov(percent);
            }
        }

        void UpdateDriverOrientationByPtTransform(Transform driver, float percent)
        {
            WPath path = mPath.GetComponent<WPath>();
            Vector3[] pos = path.GetPointsPos();
            Vector3[] dir = path.GetPointsForward();
            Vector3[] up = path.GetPointsUp();
            if (pos.Length < 2)
            {
                return;
            }
            Vector3 upAxis;
            // The up and forward vectors stored per point are interpolated at the same progress
            // and normalised before building the rotation.
            Vector3 normalUp = iTween.PointOnPath(up, percent);
            upAxis = normalUp.normalized;

            Vector3 forward;
            Vector3 normalDir = iTween.PointOnPath(dir, percent);
            forward = normalDir.normalized;

            Quaternion ret = Quaternion.LookRotation(forward, upAxis);
            if (mDrama != null)
            {
                driver.transform.rotation = mDrama.transform.rotation * ret;
            }
            else
            {
                driver.transform.rotation = ret;
            }
        }

        void UpdateDriverOrientationByCurver(Transform driver, float percent)
        {
            Vector3[] path_pos = mPath.GetComponent<WPath>().GetPointsPos();
            // Looks at the point 0.05 further along the path, moved into the drama's frame the
            // same way as the position.
            Vector3 ahead = iTween.PointOnPath(path_pos, percent + 0.05f);
            if (mDrama != null)
            {
                ahead = mDrama.transform.rotation * ahead + mDrama.transform.localPosition;
            }
            driver.LookAt(ahead);
        }

        void UpdateDriverOrientationByTarget(Transform driver, Transform target)
        {
            driver.LookAt(target.position);
        }
        void UpdateCameraFov(float percent)
        {
            WPath path = mPath.GetComponent<WPath>();

            Vector3 curr_fov = iTween.PointOnPath(path.GetFovs(), percent);
            // The field of view is stored in the x component of each entry in the path's FOV
            // array.
            Camera.main.fieldOfView = curr_fov.x;
        }
        public override string GetEventType()
        {
            return "Move";
        }
    };
};
