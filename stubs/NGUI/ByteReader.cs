// Stand-in for NGUI (UI asset): ByteReader, reads text lines out of a byte buffer (UTF-8).
using System.IO;
using System.Text;
using UnityEngine;

public class ByteReader
{
    byte[] mBuffer;
    int mOffset = 0;

    public ByteReader(byte[] bytes) { mBuffer = bytes; }
    public ByteReader(TextAsset asset) { mBuffer = asset.bytes; }

    /// <summary>A reader over the file at path, or null when it cannot be read.</summary>
    public static ByteReader Open(string path)
    {
        try
        {
            if (!File.Exists(path)) return null;
            return new ByteReader(File.ReadAllBytes(path));
        }
        catch (IOException)
        {
            return null;
        }
    }

    public bool canRead { get { return (mBuffer != null && mOffset < mBuffer.Length); } }

    static string ReadLine(byte[] buffer, int start, int count)
    {
        return Encoding.UTF8.GetString(buffer, start, count);
    }

    public string ReadLine() { return ReadLine(true); }

    /// <summary>The next line (without its end-of-line), or null at the end; trimmed when asked.</summary>
    public string ReadLine(bool skipEmptyLines)
    {
        int max = mBuffer.Length;
        if (skipEmptyLines)
        {
            while (mOffset < max && mBuffer[mOffset] < 32) ++mOffset;
        }
        int end = mOffset;
        if (end < max)
        {
            for (; ; )
            {
                if (end < max)
                {
                    int ch = mBuffer[end++];
                    if (ch != '\n' && ch != '\r') continue;
                }
                else ++end;
                string line = ReadLine(mBuffer, mOffset, end - mOffset - 1);
                mOffset = end;
                return line;
            }
        }
        mOffset = max;
        return null;
    }
}
