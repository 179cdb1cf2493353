using System;
using System.Security.Cryptography;
using LANRAREL.Common;

namespace LANRAREL.Common.Security
{
    /// <summary>
    /// A byte transform chosen by name: "RANDOM" fills the Octets given to Update with random bytes;
    /// "NULL" and "DECOMPRESSSECURITY" pass data through unchanged (the framing here carries no
    /// compression); "HMAC_MD5" is HMAC_MD5Hash.
    /// </summary>
    public class Security
    {
        public static Security Create(string name)
        {
            switch (name)
            {
                case "RANDOM":
                    return new RandomSecurity();
                case "HMAC_MD5":
                    return new HMAC_MD5Hash();
                case "NULL":
                case "DECOMPRESSSECURITY":
                    return new Security();
                default:
                    throw new ArgumentException("unknown security: " + name);
            }
        }

        public virtual void SetParameter(Octets param)
        {
        }

        public virtual Octets Update(Octets data)
        {
            return data;
        }

        public virtual Octets Final(Octets data)
        {
            return data;
        }

        private class RandomSecurity : Security
        {
            public override Octets Update(Octets data)
            {
                byte[] bytes = new byte[data.size()];
                RandomNumberGenerator.Fill(bytes);
                for (int i = 0; i < bytes.Length; i++)
                {
                    data.setByte(i, bytes[i]);
                }
                return data;
            }
        }
    }
}
