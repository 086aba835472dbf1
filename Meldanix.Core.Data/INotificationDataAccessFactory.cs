/*
 * Factory for INotificationCoreDataAccess from a data source name or a Session.
 */
namespace Meldanix.Core.Data {
    public interface INotificationDataAccessFactory{

        INotificationCoreDataAccess Create(string dataSource);

        INotificationCoreDataAccess Create(Session session);
    }
}
