using Meldanix.Security;

namespace Meldanix.Core.Authentication
{
    /// <summary>
    /// The password-equivalent check of a Briefcase (field application) login: the server makes
    /// the token again from the secret it holds for the user mapping and the nonce and time stamp
    /// the client sent, and compares it with the client's token.
    /// </summary>
    internal static class BriefcaseAuthentication
    {
        public static OneTimeUseToken CreateOneTimeUseToken(string hashedPassword, byte[] nonce, byte[] timeStampBytes)
        {
            return new OneTimeUseToken(hashedPassword, nonce, timeStampBytes);
        }
    }
}
