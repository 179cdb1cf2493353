/*
 * Wraps a byte array so get_length can report its size, treating a null array as length 0.
 */
using UnityEngine;

public class ByteArray
{
    public byte[] bytes;

    public ByteArray(byte[] bs)
    {
        this.bytes = bs;
    }

    public int get_length()
    {
        return null != bytes ? bytes.Length : 0;
    }
}
