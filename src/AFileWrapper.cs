/*
 * Wraps the native file and package layer so managed code can read files through it. Every string
 * goes to native code as a zero-terminated UTF-8 byte array built by StringToAnsi. Native reads
 * return a buffer pointer and a length, and each such buffer must be handed back to
 * exp_af_ReleaseFileBuffer. The helpers do this in two ways: they copy the bytes into a managed
 * array and release at once, or they give the pointer to an AFileMemoryStream, which releases it
 * when disposed.
 */
using UnityEngine;
using System;
using System.Text;
using System.Security;
using System.Runtime.InteropServices;
using System.IO;

public static class AFileWrapper
{
    #region Wrapper Functions
    private const string DLL_NAME = "AngelicaMobile";


    [DllImport(DLL_NAME)]
    public static extern bool exp_af_Initialize();


    [DllImport(DLL_NAME)]
    public static extern bool exp_af_Finalize();


    [DllImport(DLL_NAME)]
    public static extern bool exp_af_InitPackageLayer(int layerIndex, byte[] str, bool bAllowSepfile);


    /// <summary>
    /// The string is encoded before the call, so the native side receives a zero-terminated UTF-8
    /// path.
    /// </summary>
    public static bool af_InitPackageLayer(int layerIndex, string str, bool bAllowSepfile)
    {
        byte[] encoded = StringToAnsi(str);
        return exp_af_InitPackageLayer(layerIndex, encoded, bAllowSepfile);
    }

    /// <summary>
    /// Behaves like initialising layer 0 with separate files allowed.
    /// </summary>
    [Obsolete]
    public static bool af_SetBaseDir(string str)
    {
        return af_InitPackageLayer(0, str, true);
    }


    [DllImport(DLL_NAME)]
    public static extern int gifConvertPng(byte[] str);


    public static int gifConvertPng(string str)
    {
        byte[] encoded = StringToAnsi(str);
        return gifConvertPng(encoded);
    }
    
    /// <summary>
    /// On success the native side fills pData with a buffer it allocated and nLength with its size.
    /// The caller owns that buffer and must pass it to exp_af_ReleaseFileBuffer.
    /// </summary>
    [DllImport(DLL_NAME)]
    private static extern bool exp_af_ReadFileAllBytes([MarshalAs(UnmanagedType.LPArray)] byte[] szPath, int nPathLen, out IntPtr pData, out int nLength);

    [DllImport(DLL_NAME)]
    private static extern bool exp_af_ReadSepFileAllBytes([MarshalAs(UnmanagedType.LPArray)] byte[] szPath, int nPathLen, out IntPtr pData, out int nLength);

    [DllImport(DLL_NAME)]
    public static extern void exp_af_ReleaseFileBuffer(IntPtr pBuffer);

    [DllImport(DLL_NAME)]
    public static extern void exp_af_SetReadOnly(int layerIndex, bool b);

    [DllImport(DLL_NAME)]
    public static extern void exp_af_SetKeepFullPath(int layerIndex, bool b);

    [DllImport(DLL_NAME)]
    public static extern void exp_af_SetAlgorithmID(int id);

    [DllImport(DLL_NAME)]
    private static extern bool exp_af_OpenFilePackage(int layerIndex, [MarshalAs(UnmanagedType.LPArray)] byte[] szPckFile, int nPckFileLen, [MarshalAs(UnmanagedType.LPArray)] byte[] szFolder, int nFolderLen);

    [DllImport(DLL_NAME)]
    public static extern void exp_af_CloseAllFilePackages();

    [DllImport(DLL_NAME)]
    public static extern bool exp_af_IsFileExist([MarshalAs(UnmanagedType.LPArray)] byte[] szPath);

    #endregion


    #region Wrapper Structure
    /// <summary>
    /// Exposes a native file buffer as a read-only stream without copying it, and takes ownership
    /// of that buffer.
    /// </summary>
    public class AFileMemoryStream : UnmanagedMemoryStream
    {
        bool disposed;
        IntPtr m_pBuffer;

        public unsafe AFileMemoryStream(IntPtr pBuffer, long bufferLength)
            : base((byte*)pBuffer, bufferLength)
        {
            m_pBuffer = pBuffer;
        }

        /// <summary>
        /// The disposed flag makes the native release happen only once, even if Dispose is called
        /// again or the finalizer runs later. The pointer is cleared, so NativeBuffer reads
        /// IntPtr.Zero afterwards.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (!disposed)
            {
                disposed = true;
                AFileWrapper.exp_af_ReleaseFileBuffer(m_pBuffer);
                m_pBuffer = IntPtr.Zero;
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Releases the native buffer of a stream that was never disposed, once the garbage
        /// collector finalizes it.
        /// </summary>
        ~AFileMemoryStream() 
        {
            Dispose(false);
        }

        public bool IsDisposed
        {
            get
            {
                return disposed;
            }
        }

        public IntPtr NativeBuffer
        {
            get
            {
                return m_pBuffer;
            }
        }
    }
    #endregion

#region Wrapper Function
    static string m_pckDebugDir = string.Empty;



    /// <summary>
    /// The array is one byte longer than the encoded text, and that last byte stays zero as a
    /// terminator. For example, "abc" becomes the four bytes a, b, c, 0, and "é" (two UTF-8 bytes)
    /// becomes a three-byte array.
    /// </summary>
    public static byte[] StringToAnsiUtf8(string str)
    {
        Encoding encoding = Encoding.UTF8;
        int encoded_str_length = encoding.GetByteCount(str);
        byte[] encodedBytes = new byte[encoded_str_length + 1];
        encoding.GetBytes(str, 0, str.Length, encodedBytes, 0);
        return encodedBytes;
    }

    public static byte[] StringToAnsi(string str)
    {
        return StringToAnsiUtf8(str);
    }

    public static string PckDebugDir
    {
        get
        {
            return m_pckDebugDir;
        }
        set
        {
            m_pckDebugDir = value;
        }
    }

    public static bool exp_af_IsFileExist(string strFilePath)
    {
        byte[] encoded_path = StringToAnsi(strFilePath);
        return exp_af_IsFileExist(encoded_path);
    }

    static public bool af_ReadFileAllBytes(string path, out IntPtr pData, out int nLength)
    {
        byte[] encoded_path = StringToAnsi(path);
        // The length passed to native code counts the trailing zero byte, so "abc" is sent with
        // length 4.
        return exp_af_ReadFileAllBytes(encoded_path, encoded_path.Length, out pData, out nLength);
    }

    public static bool af_ReadSepFileAllBytes(string path, out IntPtr pData, out int nLength)
    {
        byte[] encoded_path = StringToAnsi(path);
        return exp_af_ReadSepFileAllBytes(encoded_path, encoded_path.Length, out pData, out nLength);
    }
    
    /// <summary>
    /// Returns null when the native read fails, where af_ReadAllBytes throws instead.
    /// </summary>
    public static byte[] af_ReadFileAllBytes(string path)
    {
        IntPtr pData = IntPtr.Zero;
        byte[] ret = null;
        try
        {
            int nLength;
            if (!af_ReadFileAllBytes(path, out pData, out nLength))
                return null;

            ret = new byte[nLength];
            Marshal.Copy(pData, ret, 0, nLength);
        }
        finally
        {
            // Runs on both the success path and the failure path. The managed copy in ret stays
            // valid after the native buffer is gone.
            exp_af_ReleaseFileBuffer(pData);
        }
        return ret;
    }
    
    public static bool af_OpenFilePackage(int layerIndex, string pckFile, string folder)
    {
        byte[] encoded_pck_file = StringToAnsi(pckFile);
        byte[] encoded_folder = StringToAnsi(folder);
        return exp_af_OpenFilePackage(layerIndex, encoded_pck_file, encoded_pck_file.Length, encoded_folder, encoded_folder.Length);
    }


    /// <summary>
    /// Ownership of the native buffer passes to the returned stream, so the caller must dispose the
    /// stream to free the buffer promptly. A failed read throws IOException instead of returning
    /// null.
    /// </summary>
    public static UnmanagedMemoryStream af_OpenRead(string path)
    {
        IntPtr pData;
        int dataLength;
        if (!af_ReadFileAllBytes(path, out pData, out dataLength))
            throw new IOException("failed to read file: " + path);

        return new AFileMemoryStream(pData, dataLength);
    }

    public static byte[] af_ReadAllBytes(string path)
    {
        IntPtr pData = IntPtr.Zero;
        try
        {
            int nLength;
            if (!af_ReadFileAllBytes(path, out pData, out nLength))
                throw new IOException("failed to read file: " + path);

            // Copies the bytes out before the finally block releases the native buffer.
            byte[] ret = new byte[nLength];
            Marshal.Copy(pData, ret, 0, nLength);
            return ret;
        }
        finally
        {
            exp_af_ReleaseFileBuffer(pData);
        }
    }

    public static string af_ReadAllText(string path, Encoding encoding)
    {
        return encoding.GetString(af_ReadAllBytes(path));
    }

    /// <summary>
    /// Decodes the bytes as UTF-8. A read failure comes out as the IOException from
    /// af_ReadAllBytes.
    /// </summary>
    public static string af_ReadAllText(string path)
    {
        return Encoding.UTF8.GetString(af_ReadAllBytes(path));
    }
#endregion
}
