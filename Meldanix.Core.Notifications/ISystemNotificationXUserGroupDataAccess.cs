/*
 * Reads and writes links between system notifications and user groups. Insert reports success as a
 * bool, and one call removes every link of a notification.
 */
namespace Meldanix.Core.Notifications;

public interface ISystemNotificationXUserGroupDataAccess
{
    SystemNotificationXUserGroupList GetAllSystemNotificationXUserGroups();

    SystemNotificationXUserGroupList GetSystemNotificationXUserGroups(long systemNotificationID);

    void DeleteAllForSystemNotificationID(long systemNotificationID);

    bool Insert(SystemNotificationXUserGroup usergsysnotification);
}
