/*
 * Plays another group of events: at start it gathers every WEvent on the active part of eventObj,
 * including eventObj itself, and gives each this event's drama. It finishes once every gathered
 * event reports IsFinish.
 */
using UnityEngine;


namespace WDE
{
    //播放另外一个事件组
    public class WEventPlayOther : WEvent
    {
        public GameObject eventObj;
        public WEvent[] mEvents;

        /// <summary>
        /// This override does not call base.OnStart, so the event is not registered with the drama.
        /// </summary>
        protected override void OnStart()
        {
            mEvents = eventObj.GetComponentsInChildren<WEvent>(false);
            foreach (var evt in mEvents)
            {
                evt.SetDrama(mDrama);
            }
        }
        protected override void OnUpdate()
        {
            if (mEvents != null)
            {
                foreach (var evt in mEvents)
                {
                    if (!evt.IsFinish())
                    {
                        return;
                    }
                }
                OnFinish();
            }
        }

        public override string GetEventType()
        {
            return "WEventPlayOther";
        }
    }
};
