/*
 * Compresses and decompresses float audio samples through a native codec, and runs a native
 * denoiser over decoded audio. Each wrapper asks the native side for an output size, allocates a
 * managed array of that size, and pins the arrays so the garbage collector cannot move them during
 * native calls. It frees the pins before looking at the codec's success flag. A false flag becomes
 * a null return, and Decompress denoises its output in place before returning it.
 */
using System;
using System.Runtime.InteropServices;

public static class AudioCode
{
    private const string IMPORT_NAME = "AngelicaMobile";

    [DllImport(IMPORT_NAME)]
    private static extern UInt32 AudioCode_CalcCompressSize(IntPtr pDataIn, UInt32 inDataSize, int mode);

    [DllImport(IMPORT_NAME)]
    private static extern bool AudioCode_Compress(IntPtr pDataIn, UInt32 offsetOfByte, UInt32 inDataSize, IntPtr pBufferOut, ref UInt32 outSize, int mode);

    [DllImport(IMPORT_NAME)]
    private static extern bool AudioCode_Compress_PCM(IntPtr pDataIn, UInt32 offsetOfByte, UInt32 inDataSize, IntPtr pBufferOut, ref UInt32 outSize, int mode);

    [DllImport(IMPORT_NAME)]
    private static extern UInt32 AudioCode_CalcDecompressSize(IntPtr pDataIn, UInt32 inDataSize);

    [DllImport(IMPORT_NAME)]
    private static extern bool AudioCode_Decompress(IntPtr pDataIn, UInt32 inSize, IntPtr pBufferOut, ref UInt32 outSize);

    [DllImport(IMPORT_NAME)]
    private static extern void float_denoise(IntPtr pDataIn, Int32 len, Int32 freq, Int32 win);//freq=8000 win=160

    public static byte[] Compress(float[] samples, UInt32 offsetOfByte, int mode)
    {
        // The input pin serves both the size query and the compression call, so it must stay
        // allocated until AudioCode_Compress returns. Compress passes samples.Length, a float
        // count, as inDataSize.
        System.Runtime.InteropServices.GCHandle handle1 = System.Runtime.InteropServices.GCHandle.Alloc(samples, System.Runtime.InteropServices.GCHandleType.Pinned);
        UInt32 byteSize = AudioCode_CalcCompressSize(handle1.AddrOfPinnedObject(), (UInt32)samples.Length, mode);

        byte[] result = new byte[byteSize];
        System.Runtime.InteropServices.GCHandle handle2 = System.Runtime.InteropServices.GCHandle.Alloc(result, System.Runtime.InteropServices.GCHandleType.Pinned);

        UInt32 realOutSize = (UInt32)result.Length;

        bool ret = AudioCode_Compress(handle1.AddrOfPinnedObject(), offsetOfByte, (UInt32)samples.Length, handle2.AddrOfPinnedObject(), ref realOutSize, mode);
        handle1.Free();
        handle2.Free();

        if (ret == false)
        {
            return null;
        }

        return result;
    }

    public static byte[] Compress_PCM(IntPtr samples, UInt32 offsetOfByte, UInt32 samplesCount, int mode)
    {
        // Only the output array is pinned here. samples is passed straight through, so the caller
        // must keep that memory valid and fixed for both native calls.
        UInt32 byteSize = AudioCode_CalcCompressSize(samples, samplesCount, mode);

        byte[] result = new byte[byteSize];
        System.Runtime.InteropServices.GCHandle handle2 = System.Runtime.InteropServices.GCHandle.Alloc(result, System.Runtime.InteropServices.GCHandleType.Pinned);

        UInt32 realOutSize = (UInt32)result.Length;

        bool ret = AudioCode_Compress_PCM(samples, offsetOfByte, samplesCount, handle2.AddrOfPinnedObject(), ref realOutSize, mode);

        handle2.Free();

        if (ret == false)
        {
            return null;
        }

        return result;
    }

    public static float[] Decompress(byte[] compressedData,ref UInt32 decodeSize)
    {
        System.Runtime.InteropServices.GCHandle handle1 = System.Runtime.InteropServices.GCHandle.Alloc(compressedData, System.Runtime.InteropServices.GCHandleType.Pinned);
        // decodeSize is written before decompression, so the caller sees the computed sample count
        // even when the method goes on to return null.
        decodeSize = AudioCode_CalcDecompressSize(handle1.AddrOfPinnedObject(), (UInt32)compressedData.Length);

        float[] result = new float[decodeSize];
        System.Runtime.InteropServices.GCHandle handle2 = System.Runtime.InteropServices.GCHandle.Alloc(result, System.Runtime.InteropServices.GCHandleType.Pinned);

        UInt32 realOutSize = decodeSize;

        bool ret = AudioCode_Decompress(handle1.AddrOfPinnedObject(), (UInt32)compressedData.Length, handle2.AddrOfPinnedObject(), ref realOutSize);
        handle1.Free();
        handle2.Free();

        if (ret == false)
        {
            return null;
        }

        // Denoising runs only after a successful decode, in place on the returned array, with
        // fixed freq and win values.
        float_denoise(result, /*freq*/8000, /*win*/160);

        return result;
    }

    // freq=8000 win=160
    public static void float_denoise(float[] samples, Int32 freq, Int32 win)
    {
        // The array is pinned only for the native call, which works in place on samples.Length
        // values.
        System.Runtime.InteropServices.GCHandle handle = System.Runtime.InteropServices.GCHandle.Alloc(samples, System.Runtime.InteropServices.GCHandleType.Pinned);

        float_denoise(handle.AddrOfPinnedObject(), samples.Length, freq, win);

        handle.Free();
    }
}
