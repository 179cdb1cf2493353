/*
 * Inflates zlib data through a native library into an unmanaged buffer of the stated uncompressed
 * size, then copies the result into a new managed array.
 */
using System;
using System.Runtime.InteropServices;
using Debug = AngelicaDebug;

public static class ZlibWrapper
{
    //assume unity call zlib via DllImport is safe
    private const string DLL_NAME = "AngelicaMobile";

    [DllImport(DLL_NAME, EntryPoint = "exp_zlib_uncompress")]
    static extern bool exp_zlib_uncompress(byte[] data, int dataSize, IntPtr pBuffer, int uncompressedDataSize);


    public static byte[] uncompress(byte[] data, int uncompressedDataSize)
    {
        IntPtr pBuffer = Marshal.AllocHGlobal(uncompressedDataSize);
        bool ok = exp_zlib_uncompress(data, data.Length, pBuffer, uncompressedDataSize);
        // When the native call fails and the expected size is not larger than the input, the same
        // input array comes back unchanged. For example, 100 bytes with 100 expected returns data,
        // while 300 expected gives null. The native buffer is freed on every path.
        if (!ok && uncompressedDataSize <= data.Length)
        {
            Marshal.FreeHGlobal(pBuffer);
            return data;
        }

        if (!ok)
        {
            Marshal.FreeHGlobal(pBuffer);
            return null;
        }

        byte[] buffer = new byte[uncompressedDataSize];
        Marshal.Copy(pBuffer, buffer, 0, uncompressedDataSize);
        Marshal.FreeHGlobal(pBuffer);
        return buffer;
    }
}
