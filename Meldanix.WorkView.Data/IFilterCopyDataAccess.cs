/*
 * Declares notification bar item operations tied to filter copies. These create a filter from one
 * item and list users unassigned to a filter. They also read items singly or per user, insert one
 * or many, and delete by id.
 */
using System.Collections.Generic;

namespace Meldanix.WorkView.Data
{
    public interface IFilterCopyDataAccess
    {
        bool CreateFilterFromCopyFilterNotificationBarItem(ISession session, long notificationBarItemId);
        IList<UnassignedUser> GetUnassignedUsers(ISession session, IFilter filter);
        void Insert(string dataSourceName, INotificationBarItem filterCopy);
        void DeleteNotificationBarItem(string dataSourceName, long id);
        INotificationBarItem GetNotificationBarItem(string dataSourceName, long id);
        ICoreObjectList<INotificationBarItem> GetNotificationBarItems(ISession session, long userId);
        void Insert(string dataSourceName, IEnumerable<INotificationBarItem> list);
    }
}
