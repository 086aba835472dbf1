using Meldanix.Core.Security;
using Meldanix.Common;
using Meldanix.Common.Core;


namespace Meldanix.Core.Scanning
{
    /// <summary>
    /// Creates sessions used for back-end processing during scanning
    /// </summary>
    public static class BackgroundSession
    {
        /// <summary>
        /// Given a main-thread session, create a session which can do the back-end indexing.
        /// </summary>
        /// <param name="session">The main-thread session</param>
        /// <returns>A background process session</returns>
        public static Session Connect(Session session)
        {
            // Both checks run before any token is created, so a null session or missing
            // authentication fails without issuing a token.
            Guard.VerifyArgumentNotNull(session, "session");
            Guard.VerifyArgumentNotNull(session.Authentication, "Authentication");

            CoreAccessTokenProduct product = CoreAccessTokenProduct.UniversalCapture;
            CoreAccessTokenType tokenType = CoreAccessTokenType.CaptureClientLicensing;
            string token = CoreAccessTokenManager.CreateToken(session, product, tokenType);

            // Now make the authentication properties we will use
            AuthenticationProperties bgProperties = (AuthenticationProperties)session.Authentication.Clone();
            // The clone is made writable so the token and licensing flags below can be changed
            // without touching the main session's authentication.
            bgProperties.ReadOnly = false;
            // The background session must not consume a license, so indexing work does not take a
            // second seat from the scanning user.
            bgProperties.SignedProperties.ConsumeLicense = false;
            bgProperties.Token = new AuthenticationProperties.AccessToken()
            {
                UID = token,
                Usernum = session.User.ID,
                Product = product,
                TokenType = tokenType
            };

            // The new session logs in with the cloned properties and is separate from the caller's
            // session.
            return Session.Connect(bgProperties);
        }
    }
}
