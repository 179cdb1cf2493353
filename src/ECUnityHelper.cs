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
    /// A texture with the colours of the JPG image rgb and the alpha of the JPG image alpha (its
    /// grey level, the red channel). The images are decoded by Texture2D.LoadImage; an alpha image
    /// of another size is sampled to the size of rgb. Null when rgb is missing or cannot be
    /// decoded; without a usable alpha image the texture is opaque.
    /// </summary>
    public static Texture2D GenAlphaTexFromJPG(byte[] rgb, byte[] alpha)
    {
        if (rgb == null)
            return null;
        Texture2D rgbTex = new Texture2D(2, 2, TextureFormat.RGB24, false);
        if (!rgbTex.LoadImage(rgb))
            return null;
        Texture2D alphaTex = null;
        if (alpha != null)
        {
            alphaTex = new Texture2D(2, 2, TextureFormat.RGB24, false);
            if (!alphaTex.LoadImage(alpha))
                alphaTex = null;
        }

        int w = rgbTex.width, h = rgbTex.height;
        Color32[] pixels = rgbTex.GetPixels32();
        if (alphaTex != null)
        {
            bool sameSize = alphaTex.width == w && alphaTex.height == h;
            Color32[] alphaPixels = sameSize ? alphaTex.GetPixels32() : null;
            for (int y = 0; y < h; y++)
            {
                for (int x = 0; x < w; x++)
                {
                    int i = y * w + x;
                    if (sameSize)
                        pixels[i].a = alphaPixels[i].r;
                    else
                        pixels[i].a = (byte)Mathf.RoundToInt(Mathf.Clamp01(alphaTex.GetPixelBilinear((x + 0.5f) / w, (y + 0.5f) / h).r) * 255f);
                }
            }
        }
        else
        {
            for (int i = 0; i < pixels.Length; i++)
                pixels[i].a = 255;
        }
        UnityEngine.Object.Destroy(rgbTex);
        if (alphaTex != null)
            UnityEngine.Object.Destroy(alphaTex);

        Texture2D result = new Texture2D(w, h, TextureFormat.RGBA32, false);
        result.SetPixels32(pixels);
        result.Apply();
        return result;
    }
}
