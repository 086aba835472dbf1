/*
 * Declares storage operations for per-user notifications tied to an object: reading them by object
 * or by object and user, inserting, and deleting.
 */
using FenteLor;

namespace Meldanix.WorkView.Data
{
    public interface IUserDefinedNotificationDataAccess
    {
        ICoreObjectList<IUserDefinedNotification> GetNotificationsForObject(string dataSourceName, long objectId);
        IUserDefinedNotification GetForObjectAndUser(string dataSourceName, long objectId, long userNum);

        void Insert(string dataSourceName, rmusernotification notification);
        /// <summary>
        /// Deletion is keyed by object and user, as in GetForObjectAndUser.
        /// </summary>
        void Delete(string dataSourceName, long objectId, long userNum);
    }
}
