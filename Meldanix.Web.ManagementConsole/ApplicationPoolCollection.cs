/*
 * Typed collection of ApplicationPool wrappers; it only forwards the server manager to its base.
 */
namespace Meldanix.Web.ManagementConsole
{
    public sealed class ApplicationPoolCollection : CollectionBase<ApplicationPool>
    {
        internal ApplicationPoolCollection(ServerManager serverManager) 
            : base(serverManager)
        {
        }
    }
}
