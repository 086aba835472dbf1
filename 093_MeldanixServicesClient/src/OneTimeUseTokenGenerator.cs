using System;
using System.Security.Cryptography;
using Meldanix.Security;
using Meldanix.Types;

namespace Meldanix.Services.Client
{
    /// <summary>
    /// Makes the one-time password equivalents of a username-token login from a shared secret.
    /// Each token is a fresh nonce, the UTC time taken from the time source, and an HMAC-SHA256
    /// of both under the secret, in Base64. The secret leaves the object only in its
    /// DPAPI-protected string form.
    /// </summary>
    public sealed class OneTimeUseTokenGenerator
    {
        private const int NonceLength = 16;
        private readonly byte[] _secret;

        public OneTimeUseTokenGenerator(byte[] secret)
        {
            Guard.VerifyArgumentNotNull(secret, nameof(secret));
            _secret = (byte[])secret.Clone();
        }

        /// <summary>Rebuilds a generator from the string that ToProtectedString made.</summary>
        public static OneTimeUseTokenGenerator FromProtectedString(string protectedSecret)
        {
            return new OneTimeUseTokenGenerator(Convert.FromBase64String(DPAPI.FromProtectedString(protectedSecret)));
        }

        public string ToProtectedString()
        {
            return DPAPI.ToProtectedString(Convert.ToBase64String(_secret));
        }

        /// <summary>Makes a token for the time the time source gives now.</summary>
        public string GenerateOneTimeUseToken(ITimeSource timeSource)
        {
            Guard.VerifyArgumentNotNull(timeSource, nameof(timeSource));
            byte[] nonce = new byte[NonceLength];
            using (RandomNumberGenerator random = RandomNumberGenerator.Create())
            {
                random.GetBytes(nonce);
            }
            byte[] timeStamp = BitConverter.GetBytes(timeSource.UtcNow.ToBinary());
            byte[] data = new byte[nonce.Length + timeStamp.Length];
            Buffer.BlockCopy(nonce, 0, data, 0, nonce.Length);
            Buffer.BlockCopy(timeStamp, 0, data, nonce.Length, timeStamp.Length);
            byte[] hash;
            using (HMACSHA256 hmac = new HMACSHA256(_secret))
            {
                hash = hmac.ComputeHash(data);
            }
            byte[] token = new byte[data.Length + hash.Length];
            Buffer.BlockCopy(data, 0, token, 0, data.Length);
            Buffer.BlockCopy(hash, 0, token, data.Length, hash.Length);
            return Convert.ToBase64String(token);
        }
    }
}
