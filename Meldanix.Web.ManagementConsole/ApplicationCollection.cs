/*
 * Typed collection of Application wrappers for one site; it keeps that site's name and id and
 * passes the server manager to its base.
 */
namespace Meldanix.Web.ManagementConsole
{
    public sealed class ApplicationCollection : CollectionBase<Application>
    {
        private string _siteName;
        private long _siteId;

        internal ApplicationCollection(ServerManager serverManager, string siteName, long siteId)
            : base(serverManager)
        {
            _siteName = siteName;
            _siteId = siteId;
        }
    }
}
