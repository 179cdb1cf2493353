using System;
using UnityEngine;

/// <summary>
/// Small engine helpers: child lookup by a path of names, horizontal length, static batching,
/// the log callback, and the alpha texture made of two JPG images.
/// </summary>
public static class ECUnityHelper
{
    /// <summary>
    /// Follows path from go, one direct child per name: FindChild(dialog, "Widget", "Btn_Yes") is
    /// dialog's child "Widget", then its child "Btn_Yes". Returns null when go is null or a name is
    /// not found.
    /// </summary>
    public static GameObject FindChild(GameObject go, params string[] path)
    {
        if (go == null)
            return null;
        Transform t = go.transform;
        foreach (string name in path)
        {
            t = t.Find(name);
            if (t == null)
                return null;
        }
        return t.gameObject;
    }

    /// <summary>
    /// Finds the child at path (as FindChild) and gives it as result: the GameObject itself when T
    /// is GameObject, else its component of type T. Logs an error and gives null when either is
    /// missing.
    /// </summary>
    public static void RequireChild<T>(GameObject go, out T result, params string[] path)
    {
        result = default(T);
        GameObject child = FindChild(go, path);
        if (child == null)
        {
            Debug.LogError(string.Format("RequireChild: no child {0} under {1}",
                string.Join("/", path), go != null ? go.name : "null"));
            return;
        }
        if (typeof(T) == typeof(GameObject))
        {
            result = (T)(object)child;
            return;
        }
        Component comp = child.GetComponent(typeof(T));
        if (comp == null)
        {
            Debug.LogError(string.Format("RequireChild: {0} has no {1}", string.Join("/", path), typeof(T).Name));
            return;
        }
        result = (T)(object)comp;
    }

    /// <summary>
    /// Length of v in the ground plane (x and z).
    /// </summary>
    public static float GetMagnitudeH(Vector3 v)
    {
        return Mathf.Sqrt(v.x * v.x + v.z * v.z);
    }

    public static void StaticBatching(GameObject go)
    {
        StaticBatchingUtility.Combine(go);
    }

    /// <summary>
    /// Hands handler every message the engine logs.
    /// </summary>
    public static void RegisterLogCallback(Application.LogCallback handler)
    {
        Application.RegisterLogCallback(handler);
    }

    /// <summary>
    /// Prepares a log message before ECDebug passes it on. Messages are passed on as they are.
    /// </summary>
    public static void PreprocessLog(ref string condition, ref string stackTrace, ref LogType type)
    {
    }

    /// <summary>
    /// A texture with the colours of the JPG image rgb and the alpha of the JPG image alpha.
    /// </summary>
    public static Texture2D GenAlphaTexFromJPG(byte[] rgb, byte[] alpha)
    {
        throw new System.NotImplementedException("pending: [O]");
    }
}
