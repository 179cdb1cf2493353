/*
 * Declares an MD5 subclass that adds nothing to its base.
 */
namespace ObveTec.Crypto
{
    public class MD5CryptoServiceProvider : MD5
    {
    }
}
