using Meldanix.Types;

namespace Meldanix.Security
{
    /// <summary>
    /// Holds a user's hashed password for a client session and makes one-time use tokens from it,
    /// so the password itself is never sent. The hashed password leaves the generator only in its
    /// DPAPI-protected string form.
    /// </summary>
    public sealed class OneTimeUseTokenGenerator
    {
        private string _protectedHashedPassword;

        private OneTimeUseTokenGenerator()
        {
        }

        public OneTimeUseTokenGenerator(string hashedPassword)
        {
            _protectedHashedPassword = DPAPI.ToProtectedString(hashedPassword);
        }

        public static OneTimeUseTokenGenerator FromProtectedString(string protectedString)
        {
            return new OneTimeUseTokenGenerator { _protectedHashedPassword = protectedString };
        }

        public string ToProtectedString()
        {
            return _protectedHashedPassword;
        }

        /// <summary>
        /// A new token stamped with the time source's current UTC time.
        /// </summary>
        public OneTimeUseToken GenerateOneTimeUseToken(ITimeSource timeSource)
        {
            return OneTimeUseToken.Create(DPAPI.FromProtectedString(_protectedHashedPassword), timeSource.UtcNow);
        }
    }
}
