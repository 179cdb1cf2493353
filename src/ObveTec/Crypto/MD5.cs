/*
 * Computes MD5 digests through System.Security.Cryptography in two ways: a one-shot hash of a byte
 * array, and a stream hash that reads bufferSize bytes at a time and can report progress between 0
 * and 1 to a callback.
 */
using System;
using System.IO;

namespace ObveTec.Crypto
{
    /// <summary>
    /// MD5 digest over System.Security.Cryptography, with a chunked stream hash that reports
    /// progress (0..1) after each chunk.
    /// </summary>
    public abstract class MD5
    {
        public static MD5 Create()
        {
            return new MD5CryptoServiceProvider();
        }

        public byte[] ComputeHash(byte[] buffer)
        {
            return System.Security.Cryptography.MD5.HashData(buffer);
        }

        public byte[] ComputeHash(Stream stream, int bufferSize, Action<float> progress)
        {
            using (System.Security.Cryptography.IncrementalHash hash =
                System.Security.Cryptography.IncrementalHash.CreateHash(System.Security.Cryptography.HashAlgorithmName.MD5))
            {
                byte[] buffer = new byte[bufferSize];
                // Progress per chunk needs a seekable stream of nonzero length. For example, 10000
                // bytes read in 4096-byte chunks report 0.4096, then 0.8192, then 1.
                long length = stream.CanSeek ? stream.Length : -1;
                long done = 0;
                int n;
                while ((n = stream.Read(buffer, 0, buffer.Length)) > 0)
                {
                    hash.AppendData(buffer, 0, n);
                    done += n;
                    if (progress != null && length > 0)
                    {
                        progress((float)((double)done / length));
                    }
                }
                // When a callback is given, this final 1 comes for any stream, even an unseekable
                // or empty one, so after a seekable read it arrives twice.
                if (progress != null)
                {
                    progress(1f);
                }
                return hash.GetHashAndReset();
            }
        }
    }
}
