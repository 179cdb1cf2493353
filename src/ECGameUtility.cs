/*
 * Collects device details, captures the screen to PNG files and compiles Lua script files in the
 * background, using a native library for the emulator check, the crash trigger and the in-place
 * pixel rotation. A capture starts on the main thread, runs as a coroutine on the entry point's
 * MonoBehaviour and waits until the frame is rendered. It then writes the main image and an
 * optional 60-pixel-high thumbnail, runs an optional callback with the saved path, and finally
 * raises a native event carrying that path. The two Android entry points differ only in where the
 * file goes and what the callback does with it.
 */
using UnityEngine;
using System.Collections;
using AssetUtility;
using System;
using System.IO;
using System.Runtime.InteropServices;

public static class ECGameUtility
{
    private const string DLL_NAME = "AngelicaMobile";

    [DllImport(DLL_NAME)]
    public static extern void exp_simu_crash();

    [DllImport(DLL_NAME)]
    public static extern bool exp_isAndroidEmulator();

    [DllImport(DLL_NAME)]
    public static extern bool exp_PNGLandscapeToPortrait(System.IntPtr pData, int width, int height);

    /// <summary>
    /// Builds one string of "key=value:" pairs in a fixed order, each ending with a colon, so the
    /// result also ends with one. The emulator flag comes from the native library rather than from
    /// Unity.
    /// </summary>
    public static string GenerateDeviceInfo()
    {
        string info = string.Empty;

        info += string.Format("platform={0}:", PlatformConfig.GetPlatForm());
        info += string.Format("isAndroidEmulator={0}:", ECGameUtility.exp_isAndroidEmulator());
        info += string.Format("deviceModel={0}:", SystemInfo.deviceModel);
        info += string.Format("deviceName={0}:", SystemInfo.deviceName);
        info += string.Format("deviceType={0}:", SystemInfo.deviceType);
        info += string.Format("deviceUniqueIdentifier={0}:", SystemInfo.deviceUniqueIdentifier);
        info += string.Format("operatingSystem={0}:", SystemInfo.operatingSystem);
        info += string.Format("processorCount={0}:", SystemInfo.processorCount);
        info += string.Format("systemMemorySize={0}:", SystemInfo.systemMemorySize);
        info += string.Format("graphicDeviceName={0}:", SystemInfo.graphicsDeviceName);

        return info;
    }

    public static void SimuCrash()
    {
        exp_simu_crash();
    }

    /// <summary>
    /// Treats a leading '/' or a letter followed by ':' as absolute, so "/data/x.png" and "C:x.png"
    /// are absolute while "shots/x.png" is not; an empty string counts as relative.
    /// </summary>
    public static bool IsAbsolutePath(string filename)
    {
        if (filename.Length == 0)
            return false;

        if (filename[0] == '/' || (filename.Length > 1 && Char.IsLetter(filename[0]) && filename[1] == ':'))
            return true;

        return false;
    }

    /// <summary>
    /// Packs pixels as 4 bytes each in r,g,b,a order into unmanaged memory that the caller must
    /// release with FreeHGlobal. A 1920x1080 screen needs 1920*1080*4 = 8,294,400 bytes.
    /// </summary>
    private static IntPtr ColorArrayToBytes(Color32[] colorArray)
    {
        int cursor = 0;
        int colorDataSize = Marshal.SizeOf(colorArray[0]) * colorArray.Length;
        IntPtr colorDataPtr = Marshal.AllocHGlobal(colorDataSize);
        if (IntPtr.Zero == colorDataPtr)
            return colorDataPtr;

        for (int i = 0; i < colorArray.Length; ++i)
        {
            Marshal.WriteByte(colorDataPtr, cursor++, colorArray[i].r);
            Marshal.WriteByte(colorDataPtr, cursor++, colorArray[i].g);
            Marshal.WriteByte(colorDataPtr, cursor++, colorArray[i].b);
            Marshal.WriteByte(colorDataPtr, cursor++, colorArray[i].a);
        }

        return colorDataPtr;
    }

    /// <summary>
    /// Reads back the same r,g,b,a layout, 4 bytes per pixel. The array's length sets how many
    /// pixels are read. A rotation keeps the pixel count, so the original array fits the rotated
    /// data.
    /// </summary>
    private static void BytesToColorArray(IntPtr ptr, Color32[] colorArray)
    {
        int cursor = 0;
        for (int i = 0; i < colorArray.Length; ++i)
        {
            colorArray[i].r = Marshal.ReadByte(ptr, cursor++);
            colorArray[i].g = Marshal.ReadByte(ptr, cursor++);
            colorArray[i].b = Marshal.ReadByte(ptr, cursor++);
            colorArray[i].a = Marshal.ReadByte(ptr, cursor++);
        }
    }


    /// <summary>
    /// Declared as IEnumerable, so callers must pass GetEnumerator() to StartCoroutine.
    /// </summary>
    private static IEnumerable CaptureScreenCoroutine(string filename, bool bToPortrait, string thumb, Action<string> cb = null)
    {
        // Waiting for end of frame makes ReadPixels copy the finished frame instead of one still
        // being drawn.
        yield return new WaitForEndOfFrame();

        string path = filename;

        if (!IsAbsolutePath(path))
        {
            // Relative names are resolved under the app's persistent data folder.
            path = Application.persistentDataPath + "/" + filename;
        }

        int width = Screen.width;
        int height = Screen.height;
        var tex = new Texture2D(width, height, TextureFormat.RGB24, false);
        tex.ReadPixels(new Rect(0, 0, width, height), 0, 0);

        if (bToPortrait)
        {
            Color32[] colors = tex.GetPixels32();
            IntPtr colorData = ColorArrayToBytes(colors);

            if (colorData != IntPtr.Zero)
            {
                // The native call rewrites the buffer in place. Only on success is the texture
                // resized to swapped dimensions and refilled; on failure the landscape pixels are
                // kept.
                if (exp_PNGLandscapeToPortrait(colorData, width, height))
                {
                    BytesToColorArray(colorData, colors);
                    tex.Resize(height, width, TextureFormat.RGB24, false);
                    tex.SetPixels32(colors);
                }
                Marshal.FreeHGlobal(colorData);
            }
        }

        byte[] imagebytes = tex.EncodeToPNG();
        File.WriteAllBytes(path, imagebytes);

        // An empty thumb string skips the thumbnail.
        if (thumb.Length > 0)
        {
            int thumb_height = 60;
            // Keeps the screen's aspect ratio: for 1920x1080, 60*1920/1080 = 106.67, which
            // truncates to 106.
            int thumb_width = (int)((float)thumb_height * ((float)width) / ((float)height));

            // After rotation the texture is tall, so width and height are swapped, giving 60x106
            // in the example.
            Texture2D thumb_tex = bToPortrait ? ScaleTexture(tex, thumb_height, thumb_width) : ScaleTexture(tex, thumb_width, thumb_height);

            string thumb_path = thumb;

            if (!IsAbsolutePath(thumb_path))
            {
                thumb_path = Application.persistentDataPath + "/" + thumb;
            }

            byte[] thumb_bytes = thumb_tex.EncodeToPNG();
            File.WriteAllBytes(thumb_path, thumb_bytes);
            UnityEngine.Object.Destroy(thumb_tex);
        }

        UnityEngine.Object.Destroy(tex);

        // The callback gets the resolved path, not the name passed in.
        if (cb != null)
        {
            cb(path);
        }

        JsonData data = new JsonData();
        data["filename"] = path;
        // The native event is raised on every capture, whether or not a callback was given.
        NativeLuaBridge.SendNativeEvent(20003, data);
    }


    /// <summary>
    /// Fills each target pixel by bilinear sampling at normalized coordinates m/target_width and
    /// n/target_height, so any target size works whatever the source size.
    /// </summary>
    private static Texture2D ScaleTexture(Texture2D srcTex, int target_width, int target_height)
    {
        Texture2D dstTex = new Texture2D(target_width, target_height, srcTex.format, false);
        for (int m = 0; m < target_width; m++)
        {
            for (int n = 0; n < target_height; n++)
            {
                dstTex.SetPixel(m, n, srcTex.GetPixelBilinear((float)m / (float)target_width, (float)n / (float)target_height));
            }
        }
        return dstTex;
    }


    /// <summary>
    /// The coroutine is hosted on the entry point's MonoBehaviour, so the capture depends on that
    /// object staying active.
    /// </summary>
    private static void CaptureScreenInner(string filename, bool bToPortrait, string thumb, Action<string> cb)
    {
        EntryPoint.Instance.StartCoroutine(CaptureScreenCoroutine(filename, bToPortrait, thumb, cb).GetEnumerator());
    }

    /// <summary>
    /// When bSaveToPhotoLibrary is set, the callback copies the saved PNG into the Screenshots
    /// folder. The copy's name carries a timestamp to the second and overwrites any file with the
    /// same name. The callback then passes the copy's path to the current activity's
    /// pleaseScanMedia method.
    /// </summary>
    public static void CaptureScreen(string filename, string thumb, bool bToPortrait, bool bSaveToPhotoLibrary)
    {
        Action<string> cb = (path) =>
        {
            DateTime time = DateTime.Now;
            var nowTime = time.ToString("yyyy-MM-dd-HH-mm-ss");
            nowTime = nowTime.Trim();

            if (!Directory.Exists("/sdcard/Pictures/Screenshots"))
            {
                Directory.CreateDirectory("/sdcard/Pictures/Screenshots");
            }

            string dstPath = "/sdcard/Pictures/Screenshots/Screenshot-" + nowTime + ".png";

            System.IO.File.Copy(path, dstPath, true);

            using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            {
                using (AndroidJavaObject androidRef = jc.GetStatic<AndroidJavaObject>("currentActivity"))
                {
                    androidRef.Call("pleaseScanMedia", dstPath);
                }
            }
        };

        CaptureScreenInner(filename, bToPortrait, thumb, bSaveToPhotoLibrary ? cb : null);
    }

    /// <summary>
    /// Writes the capture straight into the Screenshots folder under a timestamped absolute name,
    /// so IsAbsolutePath leaves it as is. No thumbnail is made, and the callback passes that same
    /// path to pleaseScanMedia.
    /// </summary>
    public static void sys_CaptureScreen(bool bToPortrait)
    {
        Action<string> cb = (path) =>
        {
            using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            {
                using (AndroidJavaObject androidRef = jc.GetStatic<AndroidJavaObject>("currentActivity"))
                {
                    androidRef.Call("pleaseScanMedia", path);
                }
            }
        };

        DateTime time = DateTime.Now;
        var nowTime = time.ToString("yyyy-MM-dd-HH-mm-ss");
        nowTime = nowTime.Trim();

        if (!Directory.Exists("/sdcard/Pictures/Screenshots"))
        {
            Directory.CreateDirectory("/sdcard/Pictures/Screenshots");
        }

        string filename = "/sdcard/Pictures/Screenshots/Screenshot-" + nowTime + ".png";

        CaptureScreenInner(filename, bToPortrait, string.Empty, cb);
    }


    /// <summary>
    /// Reads the file at the given priority, then compiles it on a sub-thread task queue at the
    /// same priority. The callback is invoked from that queued action with 1 when compiling
    /// succeeds, 0 when luaL_loadbufferPtr reports an error, and -1 when no undisposed memory
    /// stream arrived.
    /// </summary>
    public static void AsyncLoadLuaBuffer(string path, System.Action<string, int> cb, int priority)
    {
        FileLoader.PriorityAsyncLoadFile(path, (stm) =>
        {
            ResourceLoader.GetPriorityTaskQueue().AddActionInSubThread(() =>
            {
                var mstm = stm as AFileWrapper.AFileMemoryStream;

                try
                {
                    if (mstm != null && !mstm.IsDisposed)
                    {
                        IntPtr buffer = mstm.NativeBuffer;
                        int buffer_len = (int)mstm.Length;
                        // The "@" prefix on the chunk name marks it as a file name, which Lua uses
                        // in error messages.
                        int ret = LuaInterface.LuaDLL.luaL_loadbufferPtr(wLua.L.L, buffer, buffer_len, "@" + path);

                        if (ret == 0)
                        {
                            if (cb != null)
                                cb(path, 1);
                        }
                        else
                        {
                            if (cb != null)
                                cb(path, 0);
                        }
                    }
                    else
                    {
                        if (cb != null)
                            cb(path, -1);
                    }
                }
                finally
                {
                    // The stream is disposed in every outcome, including when the callback throws.
                    if (stm != null)
                        stm.Dispose();
                }
            }, priority);
        }, priority);
    }
}
