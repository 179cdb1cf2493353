/*
 * Declares direct bindings to native map functions. Some create, set pixels on, save and release a
 * bit image addressed by an IntPtr handle. Others test whether x/z positions are movable,
 * reachable or blocked, or whether a segment between two points can be walked.
 */
using System;
using System.Runtime.InteropServices;

public class AutoMove
{
    private const string dll_name = "AngelicaMobile";
    [DllImport(dll_name)]
    public static extern IntPtr exp_CreateBitImage(int nWidth, int nHeight);
    [DllImport(dll_name)]
    public static extern void exp_SetBitImagePixel(IntPtr pImage, int u, int v, bool bSet);
    [DllImport(dll_name)]
    public static extern bool exp_SaveBitImage(IntPtr pImage, string str);
    [DllImport(dll_name)]
    public static extern void exp_ReleaseBitImage(IntPtr pImage);
    [DllImport(dll_name)]
    public static extern bool exp_GetPixel_Movable(float x, float z);
    [DllImport(dll_name)]
    public static extern bool exp_GetPixel_Reachable(float x, float z);
    [DllImport(dll_name)]
    public static extern bool exp_GetPixel_Block(bool bRealReachable, float x, float z);
    [DllImport(dll_name)]
    public static extern bool exp_CanWalkNeighbor(bool bRealReachable, float sx, float sz, float ex, float ez);
    /// <summary>
    /// stopX and stopZ are passed by reference, so they must be initialized before the call and
    /// receive whatever values the native side writes.
    /// </summary>
    [DllImport(dll_name)]
    public static extern bool exp_CheckLinePointAvailable(bool bRealReachable, float sx, float sz, float ex, float ez, ref float stopX, ref float stopZ);

}
