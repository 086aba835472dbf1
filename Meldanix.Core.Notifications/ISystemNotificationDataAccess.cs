/*
 * System notification data access: lists all notifications or a user's active ones, fetches one by
 * ID, and inserts, updates or deletes a notification together with a UserGroupList of its groups.
 */
namespace Meldanix.Core.Notifications;

public interface ISystemNotificationDataAccess
{
    UserGroupList GetMedicalRecordsUserGroups();

    UserGroupList GetMedicalRecordsUserGroupsForUser(long userID);

    SystemNotificationList GetSystemNotificationList();

    SystemNotification FromID(long mrsysnotifynum);

    SystemNotificationList GetActiveSystemNotificationsForUser(long userID);

    void Delete(SystemNotification notification);

    void Insert(UserGroupList userGroups, SystemNotification notification);

    /// <summary>
    /// Same inputs as Insert, plus an explicit data source name.
    /// </summary>
    void InsertForSystemNotification(string dataSourceName, UserGroupList userGroups, SystemNotification notification);

    void Update(UserGroupList userGroups, SystemNotification notification);

    void DeleteAllForSystemNotificationID(long systemNotificationID);
}
