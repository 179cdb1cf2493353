using System.IO;
using System.Security.Cryptography;
using LANRAREL.Common;

namespace LANRAREL.Common.Security
{
    /// <summary>
    /// HMAC-MD5: SetParameter gives the key, Update adds data, Final puts the 16-byte digest into
    /// the given Octets and returns it.
    /// </summary>
    public class HMAC_MD5Hash : Security
    {
        private byte[] m_key = new byte[0];
        private readonly MemoryStream m_data = new MemoryStream();

        public override void SetParameter(Octets param)
        {
            m_key = param.getBytes();
        }

        public override Octets Update(Octets data)
        {
            m_data.Write(data.buffer(), 0, data.size());
            return data;
        }

        public override Octets Final(Octets digest)
        {
            using (HMACMD5 hmac = new HMACMD5(m_key))
            {
                digest.replace(hmac.ComputeHash(m_data.GetBuffer(), 0, (int)m_data.Length));
            }
            m_data.SetLength(0);
            return digest;
        }
    }
}
