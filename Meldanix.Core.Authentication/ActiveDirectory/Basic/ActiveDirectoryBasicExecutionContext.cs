/*
 * A member-less subtype of the auto-logon Active Directory execution context.
 */
using System.Security.Principal;

namespace Meldanix.Core.Authentication.ActiveDirectory.Basic
{
    internal class ActiveDirectoryBasicExecutionContext : Meldanix.Core.Authentication.AutoLogon.ActiveDirectoryExecutionContext
    {
    }
}
