/*
 * Holds the settings WPath reads for one path point: segment time, speed-change time (negative for
 * none) and FOV (negative for default). It also draws a sphere gizmo.
 */
using UnityEngine;

namespace WDE
{
    public class WPathPoint : MonoBehaviour
    {
        [HideInInspector]
        public int index;
        public float mTime = 1;
        public float mTimeToNextSpeed = -1;
        public float mFov = -1;


        void OnDrawGizmos()
        {
            Gizmos.color = Color.magenta;
            Gizmos.DrawWireSphere(transform.position, 0.25f * 1);
        }
    }
};
