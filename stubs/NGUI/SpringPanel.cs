// Stand-in for NGUI (UI asset): SpringPanel, springs a panel's position toward a target, shifting its clip offset to match
// (project callback onFinishedEx included).
using UnityEngine;

[RequireComponent(typeof(UIPanel))]
public class SpringPanel : MonoBehaviour
{
    public static SpringPanel current;

    public delegate void OnFinished();
    /// <summary>Project callback: (kind, final position); kind 0 = the spring reached its target.</summary>
    public delegate void OnFinishedEx(int type, Vector3 pos);

    public Vector3 target = Vector3.zero;
    public float strength = 10f;
    public OnFinished onFinished;
    public OnFinishedEx onFinishedEx;

    UIPanel mPanel;
    Transform mTrans;
    UIScrollView mDrag;

    void Start()
    {
        mPanel = GetComponent<UIPanel>();
        mDrag = GetComponent<UIScrollView>();
        mTrans = transform;
    }

    void Update()
    {
        AdvanceTowardsPosition();
    }

    /// <summary>One spring step: moves toward target and moves the clip offset back by the same amount.</summary>
    protected virtual void AdvanceTowardsPosition()
    {
        if (mPanel == null) Start();
        float delta = RealTime.deltaTime;
        bool trigger = false;
        Vector3 before = mTrans.localPosition;
        Vector3 after = NGUIMath.SpringLerp(mTrans.localPosition, target, strength, delta);

        if ((after - target).sqrMagnitude < 0.01f)
        {
            after = target;
            enabled = false;
            trigger = true;
        }
        mTrans.localPosition = after;

        Vector3 offset = after - before;
        Vector2 cr = mPanel.clipOffset;
        cr.x -= offset.x;
        cr.y -= offset.y;
        mPanel.clipOffset = cr;

        if (mDrag != null) mDrag.UpdateScrollbars(false);

        if (trigger)
        {
            current = this;
            if (onFinished != null) onFinished();
            if (onFinishedEx != null) onFinishedEx(0, after);
            current = null;
        }
    }

    /// <summary>Starts (or retargets) the spring on go's panel.</summary>
    public static SpringPanel Begin(GameObject go, Vector3 pos, float strength)
    {
        SpringPanel sp = go.GetComponent<SpringPanel>();
        if (sp == null) sp = go.AddComponent<SpringPanel>();
        sp.target = pos;
        sp.strength = strength;
        sp.onFinished = null;
        sp.enabled = true;
        return sp;
    }
}
