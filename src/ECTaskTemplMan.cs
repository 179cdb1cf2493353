/*
 * Declares two native task-library calls: one loads the task lists, the other forwards a server
 * notification.
 */
using System.Security.Cryptography;
using System.Runtime.InteropServices;

public class ECTaskTemplMan
{
    private const string DLL_NAME           = "AngelicaMobile";
    [DllImport(DLL_NAME)]
    public static extern bool task_InitInterface(byte[] pActiveListBuf, int iActiveListLen, byte[] pFinishedListBuf, int iFinishedListLen, byte[] pFinishedTimeListBuf, int iFinishedTimeListLen, int timestemp);
    [DllImport(DLL_NAME)]
    public static extern void task_OnServerNotify(byte[] pBuf, int sz );
}
