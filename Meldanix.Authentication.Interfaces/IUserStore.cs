/*
 * A read-only description of a user store: name, app server, data source, and its manager.
 */
namespace Meldanix.Authentication.Interfaces
{
    public interface IUserStore
    {
        string Name { get; }
        string AppServer { get; }
        string DataSource { get; }
        IUserStoreManager UserStoreManager { get; }
    }
}
