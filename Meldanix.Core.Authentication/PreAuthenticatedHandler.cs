using System.Linq;
using System.Data.SqlClient;
using Meldanix.Authentication;
using Meldanix.Data.Legacy;
using Meldanix.Common.Core;
using Meldanix.Core.Data;

namespace Meldanix.Core.Authentication
{
     // This PreAuthenticatedHandler exists solely to deal with previous assumptions in the code.
     // This used to be handled on the server side when (ad-hoc) remoting was the order of the day.
     // Ultimately these preauthenticated properties need to be dealt with inside AuthenticationProperties, or a similar well defined object.
     //
     // Pertinent authentication operation classification (client path):
     // 1) User performs an Interactive login -> No Authentication
     // 2) User performs a credentialled High Trust login -> Preauthenticated Operation on the server side.
     // 3) User performs an automatic High Trust login -> synchronized preauthenticated operation
     //
     // This class handles 2 scenarios (for HighTrust) -> RFCA (but often through recursion via COREAuth.dll), and Thick Client
    internal abstract class PreAuthenticatedHandler : IUserValidationStrategy
    {
        public CoreAuthnResult Authenticate(AuthenticationProperties authProps)
        {
            CoreAuthnResult result = new CoreAuthnResult(authProps);

            AuthenticationProperties.SignedProps preAuthenticatedSignedProps = (AuthenticationProperties.SignedProps)authProps.SignedProperties;

            if ( AreSignedPropertiesCorrect(preAuthenticatedSignedProps) )
                throw new AuthenticationException( MeldanixErrorCodes.GetHRESULT( MeldanixErrorCodeIndexes.PREAUTH_CLIENT_NOT_PASSED_CORRECTLY ),
                                                 "Preauthenticated Properties not passed in correctly.");

            LicenseDataAccess da = new LicenseDataAccess( authProps.Datasource );
            if (FindLoggedUser(da, preAuthenticatedSignedProps))
            {
                result.Status = AuthenticationStatus.BadPassword;
                return result;
            }

            // Otherwise, try to load the PreAuthenticated User from the DataSource
            UserDataAccess dac = new UserDataAccess( authProps.Datasource );
            User u = dac.GetUserByID(preAuthenticatedSignedProps.PreAuthenticatedUser.Value);
            if (u == null || u.Settings.DeletedUser)
            {
                result.Status = AuthenticationStatus.UserNotFound; // should never happen
                return result;
            }

            result.Status = AuthenticationStatus.Success;
            result.User = u;

            return result;
        }

        protected abstract bool FindLoggedUser( LicenseDataAccess lda, AuthenticationProperties.SignedProps signedProps );
        // all 3 properties must be present.
        protected abstract bool AreSignedPropertiesCorrect (AuthenticationProperties.SignedProps signedProps );
    }

    internal sealed class CoreAuthenticatedLoginHandler : PreAuthenticatedHandler
    {
        protected override bool FindLoggedUser(LicenseDataAccess lda, AuthenticationProperties.SignedProps signedProps)
        {
            return ( lda.FindAnyLoggedUserForCore( signedProps.PreAuthenticatedUser.Value,
                                                   signedProps.PreAuthenticatedWorkstation.Value,
                                                   signedProps.PreAuthenticatedProductType.Value) == false );
        }

        protected override bool AreSignedPropertiesCorrect(AuthenticationProperties.SignedProps signedProps)
        {
            if ( ( signedProps != null ) && 
                 ( signedProps.PreAuthenticatedUser.HasValue ) && 
                 ( signedProps.PreAuthenticatedWorkstation.HasValue ) &&
                 ( signedProps.PreAuthenticatedProductType.HasValue ) )
                 return false;

            return true;
        }
    };

    internal sealed class ThickAuthenticatedLoginHandler : PreAuthenticatedHandler
    {
        protected override bool FindLoggedUser(LicenseDataAccess lda, AuthenticationProperties.SignedProps signedProps)
        {
            return (lda.FindAnyLoggedUserForThickClient( signedProps.PreAuthenticatedUser.Value,
                                                         signedProps.PreAuthenticatedWorkstation.Value,
                                                         signedProps.PreAuthenticatedSessionId.Value) == false);
        }

        protected override bool AreSignedPropertiesCorrect(AuthenticationProperties.SignedProps signedProps)
        {
            if ((signedProps != null) &&
                 (signedProps.PreAuthenticatedUser.HasValue) &&
                 (signedProps.PreAuthenticatedWorkstation.HasValue) &&
                 (signedProps.PreAuthenticatedSessionId.HasValue))
                return false;

            return true;
        }
    };
}
