/*
 * OEM authentication hook that returns a status and passes the user back through an out parameter.
 */
using System.Security;
using Meldanix.Authentication;

namespace Meldanix.Core
{
    public interface IOemLogin
    {
        AuthenticationStatus Authenticate(Session session, AuthenticationProperties authProps, out User user);

        bool AllowSameUsernameAcrossInstitutions { get; }
    }
}
