using FenteLor;

namespace Meldanix.WorkView.Data
{
    /// <summary>
    /// Reads and updates system notifications.
    /// </summary>
    public interface INotificationDataAccess
    {
        ISystemNotification GetNotificationById(string dataSourceName, long notificationId);

        /// <summary>
        /// Gets all the notification
        /// </summary>
        /// <param name="dataSourceName">OnBase database instance name</param>
        /// <returns></returns>
        ICoreObjectList<ISystemNotification> GetAllNotifications(string dataSourceName);

        /// <summary>
        /// Writes the given notification row back to the named database.
        /// </summary>
        void Update(string dataSourceName, rmnotification dObj);
    }
}
