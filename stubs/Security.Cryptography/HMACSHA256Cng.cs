// Stand-in for Security.Cryptography (not served by any registry here).
namespace Security.Cryptography
{
    /// <summary>
    /// HMAC with SHA-256. The CNG implementation computes the same values as the framework's
    /// <see cref="System.Security.Cryptography.HMACSHA256"/>, which does the work here.
    /// </summary>
    public sealed class HMACSHA256Cng : System.Security.Cryptography.HMACSHA256
    {
        public HMACSHA256Cng()
        {
        }

        public HMACSHA256Cng(byte[] key)
            : base(key)
        {
        }
    }
}
