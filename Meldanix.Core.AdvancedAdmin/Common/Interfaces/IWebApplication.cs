/*
 * Settings of a hosted web application: its name, site, app pool and three security switches;
 * WebSiteId is nullable, so a missing id differs from 0.
 */
namespace Meldanix.Core.AdvancedAdmin.Common.Interfaces
{
    public interface IWebApplication
    {
        string WebAppName { get; }
        long? WebSiteId { get; }
        string WebSiteName { get; }
        string AppPoolName { get; }
        bool Secure { get; }
        bool NTAuth { get; }
        bool Impersonation { get; }
    }
}
