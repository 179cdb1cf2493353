/*
 * Builds the runtime data for a path from its child transforms. At Awake it records each child's
 * world position, forward, up, time, speed-change time and FOV, adding a WPathPoint to any child
 * without one. CalcData then derives the per-point percents, a speed curve and the FOV entries,
 * but only when there are at least two points. WEventMove samples these arrays with
 * iTween.PointOnPath. The getters return copies, except GetPointPercents, which returns the
 * internal array.
 */
using UnityEngine;
using System.Collections.Generic;

namespace WDE
{
    /**
    * 根据路点信息来设置路线,并且运行时使用
    * 
    * */
    public class WPath : MonoBehaviour
    {
        /// <summary>
        /// Filled by iTween.PathLength, one entry per point; null until CalcData runs with at least
        /// two points.
        /// </summary>
        private float[] mPointPercent;
        /// <summary>
        /// A negative value makes the first speed entry copy the second.
        /// </summary>
        public float mInitSpeed = -1;

        //路点本身属性列表
        private List<Vector3> mChildrenPos = new List<Vector3>();
        private List<Vector3> mChildrenForward = new List<Vector3>();
        private List<Vector3> mChildrenUp = new List<Vector3>();
        /// <summary>
        /// The time at index i is the duration of the segment from point i-1 to i; index 0 is not
        /// read when computing speeds.
        /// </summary>
        private List<float> mTimes = new List<float>();
        /// <summary>
        /// A value of zero or more adds an extra speed key inside the next segment; a negative
        /// value adds none.
        /// </summary>
        private List<float> mChange2NextSpeedTimes = new List<float>();
        private List<float> mPointFovData = new List<float>();
        /*
         *mSpeeds 当前加速度
         *mPointFov fov
         *mSpeedsAtPoint 路点当前的速度
         */
        private List<Vector3> mSpeeds = new List<Vector3>();
        private List<Vector3> mPointFov = new List<Vector3>();
        private List<Vector3> mSpeedsAtPoint = new List<Vector3>();
        public static float s_defaultFov = 60;

        private Transform mTrans;

        /// <summary>
        /// Guards InitPathPoints so Awake builds the data only once; later changes to the children
        /// need an explicit call.
        /// </summary>
        [System.NonSerialized]
        bool mInited = false;
        void Awake()
        {
            mTrans = transform;
            if (!mInited)
            {
                mInited = true;
                InitPathPoints();
            }
        }
        // Update is called once per frame
        void Update()
        {
        }
        void OnDrawGizmos()
        {
        }

        public void InitPathPoints()
        {
            mChildrenPos.Clear();
            mChildrenForward.Clear();
            mChildrenUp.Clear();
            mTimes.Clear();
            mPointFovData.Clear();
            mChange2NextSpeedTimes.Clear();
            mPointPercent = null;
            mSpeeds.Clear();
            mPointFov.Clear();
            mSpeedsAtPoint.Clear();
            // With no children every list stays empty and nothing is derived.
            int cnt = transform.childCount;
            if (cnt == 0)
            {
                return;
            }
            for (int i = 0; i < cnt; ++i)
            {
                Transform t = transform.GetChild(i);
                //取对应路点脚本
                WPathPoint ptTrans = t.GetComponent<WPathPoint>();

                //没有则为此节点添加路点脚本
                if (ptTrans == null) ptTrans = t.gameObject.AddComponent<WPathPoint>();

                float time = ptTrans.mTime;
                //把数据放到属性结构中
                mTimes.Add(time);


                // World positions are copied now, so moving a child later has no effect until
                // InitPathPoints is called again.
                mChildrenPos.Add(t.position);
                mChildrenForward.Add(t.forward);
                mChildrenUp.Add(t.up);
                mPointFovData.Add(ptTrans.mFov);
                mChange2NextSpeedTimes.Add(ptTrans.mTimeToNextSpeed);

            }
            CalcData();
        }
        
        public void CalcData()
        {
            // With fewer than two points the derived lists keep their previous contents.
            if (mChildrenPos.Count < 2)
            {
                //数据长度不足返回
                return;
            }
            RefreshPathPercent();
            RefreshPathSpeed();
            RefreshFovs();

        }
        private void RefreshPathPercent()
        {
            mPointPercent = null;
            int cnt = mChildrenPos.Count;
            if (cnt >= 2)
            {
                mPointPercent = new float[cnt];
                iTween.PathLength(mChildrenPos.ToArray(), mPointPercent);
            }
        }

        private void RefreshFovs()
        {
            mPointFov.Clear();
            //路点Fov小于0则使用全局默认值，否则使用实际路点值。
            for (int i = 0; i < mPointFovData.Count; i++)
            {
                // A FOV of -1 becomes s_defaultFov (60), while 45 stays 45; only x is used.
                mPointFov.Add(new Vector3((mPointFovData[i] >= 0) ? mPointFovData[i] : s_defaultFov, 0, 0));
            }
        }
        private void RefreshPathSpeed()
        {
            /*这一段是时间插值计算*/
            mSpeeds.Clear();
            mSpeeds.Add(Vector3.zero);
            mSpeedsAtPoint.Clear();
            mSpeedsAtPoint.Add(Vector3.zero);

            float[] lstChg = GetChange2NextSpeedTimes();
            // For each segment, speed is the percent difference over the segment time. With
            // percents 0 and 0.5 and a time of 2 the speed is 0.25. A change time of 0.5 adds a
            // key at 0 + 0.5*0.5/2 = 0.125 with that speed, before the key at 0.5.
            for (int i = 1; i < mChildrenPos.Count; i++)
            {
                float currPercent = GetPointPercent(i);
                float prevPercent = GetPointPercent(i - 1);
                float time = GetTime(i);
                float speed = (currPercent - prevPercent) / time;
                if (lstChg[i - 1] >= 0)
                {
                    mSpeeds.Add(new Vector3(prevPercent + (currPercent - prevPercent) * lstChg[i - 1] / time, speed, 0));
                }
                mSpeeds.Add(new Vector3(currPercent, speed, 0));
                mSpeedsAtPoint.Add(new Vector3(currPercent, speed, 0));
            }


            //未配置初始速度时，设置第一点的速度为第2点的
            if (mInitSpeed < 0 && mChildrenPos.Count > 0)
            {
                // The second entry may be the extra key added for the first segment.
                mSpeeds[0] = mSpeeds[1];
            }
            else
            {
                // The added 0.01 keeps the first speed above zero when mInitSpeed is 0.
                mSpeeds[0] = new Vector3(0, mInitSpeed + 0.01f, 0);
            }
            // Speeds at points mirror the first speed entry.
            mSpeedsAtPoint[0] = mSpeeds[0];
        }

        //返回路点坐标数组
        public Vector3[] GetPointsPos()
        {
            return mChildrenPos.ToArray();
        }
        public Vector3[] GetPointsForward()
        {
            return mChildrenForward.ToArray();
        }
        public Vector3[] GetPointsUp()
        {
            return mChildrenUp.ToArray();
        }

        //返回加速度
        public Vector3[] GetSpeeds()
        {
            return mSpeeds.ToArray();
        }
        //返回百分比数组
        public float[] GetPointPercents()
        {
            // Callers receive the internal array itself, not a copy.
            return mPointPercent;
        }
        //返回路点转换时间数组
        private float[] GetChange2NextSpeedTimes()
        {
            return mChange2NextSpeedTimes.ToArray();
        }
        //返回fov数组
        public Vector3[] GetFovs()
        {
            return mPointFov.ToArray();
        }

        //返回（目标点）的百分比
        public float GetPointPercent(int ptindex)
        {
            return mPointPercent[ptindex];
        }
        //返回（目标点）的路点所设置时间
        public float GetTime(int ptindex)
        {
            return mTimes[ptindex];
        }
        //返回所有点的当前速度形式
        public Vector3[] GetSpeedAtPoints()
        {
            return mSpeedsAtPoint.ToArray();
        }

        //在路径列表的开始处添加一个路点
        public void AddInitPoint(Vector3 pos, Vector3 forward, Vector3 up, float fov)
        {
            // Needs at least two existing points, because the speed of the old first segment, at
            // index 2, is read below. The new point gets time 0 and no speed-change key. The first
            // CalcData is only used to read the percent of the old first point and that segment's
            // speed.
            mChildrenPos.Insert(0, pos);
            mChildrenForward.Insert(0, forward);
            mChildrenUp.Insert(0, up);
            mTimes.Insert(0, 0);
            mChange2NextSpeedTimes.Insert(0, -1);
            mPointFovData.Insert(0, fov);
            CalcData();
            // The time at index 1 (the inserted segment's time) is set from the speed at index 2, so
            // the inserted segment is travelled at that speed, then the data is recalculated with that
            // time.
            float time = GetPointPercents()[1] / GetSpeedAtPoints()[2].y;
            mTimes[1] = time;
            CalcData();
        }
    }
};
