/*
 * Notification bar items are read for one user through a session, but inserted or deleted with
 * only a data source name.
 */
using System.Collections.Generic;

namespace Meldanix.WorkView.Services
{
    /// <summary>
    /// Shares filters between users through notification bar items.
    /// </summary>
    public interface IFilterCopyService
    {
        ICoreObjectList<INotificationBarItem> GetNotificationBarItems(ISession session, long userId);
        void Insert(string dataSourceName, INotificationBarItem filterCopy);
        void Insert(string dataSourceName, IEnumerable<INotificationBarItem> list);
        void DeleteNotificationBarItem(string dataSourceName, long id);
        /// <summary>
        /// Reports the outcome as a bool.
        /// </summary>
        bool CreateFilterFromCopyFilterNotificationBarItem(ISession session, long notificationBarItemId);
        IList<UnassignedUser> GetUnassignedUsers(ISession session, IFilter filter);
    }
}
