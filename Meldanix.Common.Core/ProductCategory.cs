/*
 * Lists product categories as plain enum values, starting at 0 for Client.
 */
namespace Meldanix.Common.Core
{
    public enum ProductCategory
    {
        Client,
        Base,
        Server,
        EnterpriseLicense,
        NamedUserLicense,
        WorkstationLicense,
        GlobalServers,
    }
}
