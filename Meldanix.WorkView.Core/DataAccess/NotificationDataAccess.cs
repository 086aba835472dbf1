/*
 * Reads system notifications from a named data source and converts each rmnotification row to an
 * ISystemNotification through the helper factory. The command data access is passed to the typed
 * base class and reached through its DBCommandDataAccess property. Single lookups go by id, while
 * the full list comes from a query ordered by NOTIFICATIONID.
 */
using System;
using Meldanix.Common;
using Meldanix.Data.StaticQuery;
using FenteLor;
using Meldanix.WorkView.Data;
using Meldanix.WorkView.Services;

namespace Meldanix.WorkView.Core.DataAccess
{
    /// <summary>
    /// ISystemNotification data access
    /// </summary>
    internal class NotificationDataAccess : DataAccessBase<rmnotification>, INotificationDataAccess
    {
        #region Fields
        private readonly IHelperObjectFactory _helperObjectFactory;
        #endregion

        #region Constructors
        /// <summary>
        /// Constructor
        /// </summary>
        public NotificationDataAccess(IDBCommandDataAccess dbCommandDataAccess, IHelperObjectFactory helperObjectFactory)
            : base(dbCommandDataAccess)
        {
            _helperObjectFactory = helperObjectFactory;
        }
        #endregion

        #region INotificationDataAccess Implementation
        /// <see cref="INotificationDataAccess.GetNotificationById(string, long)"/>
        public ISystemNotification GetNotificationById(string dataSourceName, long notificationId)
        {
            // The lambda captures dataSourceName, so each created notification is built for the
            // source it was read from.
            Func<rmnotification, ISystemNotification> func = (dObj) => _helperObjectFactory.CreateNotification(dataSourceName, dObj);
            return DBCommandDataAccess.FromID<ISystemNotification, rmnotification>(dataSourceName, notificationId, func);
        }

        ///  <see cref="INotificationDataAccess.GetAllNotifications(string)"/>
        public ICoreObjectList<ISystemNotification> GetAllNotifications(string dataSourceName)
        {
            Func<AggregateDataObject, ISystemNotification> func = (aggObj) => _helperObjectFactory.CreateNotification(dataSourceName, aggObj.GetDataObject<rmnotification>());
            // The query has no placeholder, so GetDataObjects below gets no value arguments.
            // Ascending NOTIFICATIONID returns ids 7, 2, 5 as 2, 5, 7.
            IQuery theQuery = Select.From<rmnotification>().OrderAscendingBy.Column(rmnotification.Columns.NOTIFICATIONID).EndQuery;
            return DBCommandDataAccess.GetDataObjects(dataSourceName, theQuery, func);
        }
        #endregion
    }
}
