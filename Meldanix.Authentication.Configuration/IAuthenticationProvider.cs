/*
 * Contract for one configured authentication provider: read-only name, method, group sync method
 * and directory attribute settings, a flag for stripping the domain from user names, and five
 * settable strings for claim types and a domain override.
 */
namespace Meldanix.Authentication.Configuration
{
    public interface IAuthenticationProvider
    {
        string Name { get; }
        bool StripDomainFromUsername { get; }
        AuthenticationMethod Method { get; }
        UserGroupSyncMethod UserGroupSyncMethod { get; }
        DirectoryServiceAttribute DirectoryServiceAttribute { get; }
        string CustomDirectoryServiceAttribute { get; }

        string UserNameClaimType { get; set; }
        string RoleClaimType { get; set; }
        string EmailClaimType { get; set; }
        string RealNameClaimType { get; set; }
        string DomainOverride { get; set; }
    }
}
