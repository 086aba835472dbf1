/*
 * Creates an ISystemNotificationXUserGroupDataAccess for a data source name.
 */
namespace Meldanix.Core.Notifications;

public interface ISystemNotificationXUserGroupDataAccessFactory
{
    ISystemNotificationXUserGroupDataAccess Create(string datasourceName);
}
