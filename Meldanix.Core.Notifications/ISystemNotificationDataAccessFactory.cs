/*
 * Creates system notification data access for a data source, optionally with the last queried
 * notification ID.
 */
namespace Meldanix.Core.Notifications;

public interface ISystemNotificationDataAccessFactory
{
    ISystemNotificationDataAccess Create(string datasourceName);

    ISystemNotificationDataAccess Create(string datasourceName, long lastQueriedNotificationId);
}
