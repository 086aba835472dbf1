/*
 * Rejects the AD-Basic authentication type. Authenticate, VerifyPassword and FinalizeUser each
 * throw an AuthenticationException carrying the unsupported-auth-type HRESULT.
 * SyncGroupsAndAttributes and GetUserDetails return without doing anything.
 */
using Meldanix.Authentication;
using Meldanix.Common.Core;
using Meldanix.Core.Security;
using Meldanix.Localization;

namespace Meldanix.Core.Authentication
{
    /// <summary>
    /// Both factories in AutoLogonHandler return this handler for the NT-style methods and for the
    /// "NT" and "ADBasic" configuration strings, so those settings reach the exception below.
    /// </summary>
    internal sealed class AdBasicHandler : AutoLogonHandler
    {
        public AdBasicHandler()
            : base("ADBasicHandler", new UserNameMatch(), new UserGroupNameMatch())
        {
        }

        public override CoreAuthnResult Authenticate(AuthenticationProperties authProps)
        {
            throw new AuthenticationException(MeldanixErrorCodes.GetHRESULT(MeldanixErrorCodeIndexes.ESOL_USE_UNSUPPORTED_AUTHTYPE), "AD-Basic has been deprecated.  The system administrator must configure AD-Enhanced.");
        }

        /// <summary>
        /// This is not an override, so it only runs when called through an AdBasicHandler
        /// reference.
        /// </summary>
        public bool VerifyPassword(string datasource, string domain, string username, string password)
        {
            throw new AuthenticationException(MeldanixErrorCodes.GetHRESULT(MeldanixErrorCodeIndexes.ESOL_USE_UNSUPPORTED_AUTHTYPE), "AD-Basic has been deprecated.  The system administrator must configure AD-Enhanced.");
        }

        public override void SyncGroupsAndAttributes(Session session, User user, CoreAuthnResult result)
        {
        }

        public override void GetUserDetails(AuthenticationProperties authProps, CoreAuthnResult result)
        {
            //This is a stub that has been made obsolete; don't do anything here other than return to prevent NRE.
        }


        public override User FinalizeUser(IdPToken token, CoreAuthnResult result, UserType type, Session session)
        {
            throw new AuthenticationException(MeldanixErrorCodes.GetHRESULT(MeldanixErrorCodeIndexes.ESOL_USE_UNSUPPORTED_AUTHTYPE), "AD-Basic has been deprecated.  The system administrator must configure AD-Enhanced.");
        }
    }
}
