using UnityEngine;
using LuaInterface;
using WDE;

/// <summary>
/// Moves a camera object along a named path for Lua; the callback is a registry ref taken by the
/// binding (LuaCGCameraMove.MoveOnPath).
/// </summary>
public class CGCameraMove : MonoBehaviour
{
    GameObject mGameObject;

    WPath mPath;
    float mElapsed;
    LUACALLBACKFUNC mCallback;

    public void SetGameObject(GameObject go)
    {
        mGameObject = go;
    }

    /// <summary>
    /// Starts moving the object from SetGameObject (this object when none was set) along the WPath
    /// named path: a child of this object of that name, else a scene object of that name. Each
    /// segment takes its end point's WPathPoint.mTime seconds; the object faces along the points'
    /// forward and up vectors. On arrival the callback is called once, without arguments, and
    /// released. A later call replaces a running move, whose callback is released uncalled. An
    /// unknown path or one of fewer than two points is logged and its callback released.
    /// </summary>
    public void MoveOnPath(string path, LUACALLBACKFUNC cb)
    {
        ReleaseCallback();
        mPath = null;
        mElapsed = 0;

        Transform found = string.IsNullOrEmpty(path) ? null : transform.Find(path);
        if (found == null && !string.IsNullOrEmpty(path))
        {
            GameObject go = GameObject.Find(path);
            if (go != null)
            {
                found = go.transform;
            }
        }
        WPath wpath = found == null ? null : found.GetComponent<WPath>();
        if (wpath == null || wpath.GetPointPercents() == null)
        {
            Debug.LogError("CGCameraMove: no path of two points or more named " + path);
            mCallback = cb;
            ReleaseCallback();
            return;
        }
        mPath = wpath;
        mCallback = cb;
        Place(0);
    }

    void Update()
    {
        if (mPath == null)
        {
            return;
        }
        mElapsed += Time.deltaTime;
        float percent = PercentAt(mElapsed);
        Place(percent);
        if (percent >= 1)
        {
            mPath = null;
            LUACALLBACKFUNC cb = mCallback;
            mCallback = null;
            if (cb != null && cb.funcRef != LUAREF.LUA_NOREF && wLua.L != null)
            {
                LuaDLL.lua_rawgeti(wLua.L.L, LuaIndexes.LUA_REGISTRYINDEX, cb.funcRef);
                wLua.L.Call(0);
                LuaStatic.lua_unref(wLua.L.L, LuaIndexes.LUA_REGISTRYINDEX, cb.funcRef);
            }
        }
    }

    void OnDestroy()
    {
        ReleaseCallback();
    }

    /// <summary>
    /// Path fraction (0..1) reached after t seconds: the segment's share of time maps linearly onto
    /// its share of the path length.
    /// </summary>
    float PercentAt(float t)
    {
        float[] percents = mPath.GetPointPercents();
        for (int i = 1; i < percents.Length; ++i)
        {
            float segment = mPath.GetTime(i);
            if (t < segment)
            {
                float k = segment > 0 ? t / segment : 1;
                return Mathf.Lerp(percents[i - 1], percents[i], k);
            }
            t -= segment;
        }
        return 1;
    }

    void Place(float percent)
    {
        Transform target = mGameObject != null ? mGameObject.transform : transform;
        target.position = iTween.PointOnPath(mPath.GetPointsPos(), percent);
        Vector3 forward = iTween.PointOnPath(mPath.GetPointsForward(), percent);
        Vector3 up = iTween.PointOnPath(mPath.GetPointsUp(), percent);
        if (forward.sqrMagnitude > 0)
        {
            target.rotation = Quaternion.LookRotation(forward.normalized, up.normalized);
        }
    }

    void ReleaseCallback()
    {
        if (mCallback != null && mCallback.funcRef != LUAREF.LUA_NOREF && wLua.L != null)
        {
            LuaStatic.lua_unref(wLua.L.L, LuaIndexes.LUA_REGISTRYINDEX, mCallback.funcRef);
        }
        mCallback = null;
    }
}
