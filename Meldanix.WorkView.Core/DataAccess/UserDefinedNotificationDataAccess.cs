/*
 * Reads and deletes per-user notification rows for an object. Queries keyed on object ID, or on
 * object ID plus user number, are built once per instance and executed against a fresh database
 * context for each call. Matching rows are wrapped in UserDefinedNotification objects, each given
 * the user provider passed to the constructor.
 */
using System.Linq;
using Meldanix.Common;
using Meldanix.Data;
using Meldanix.Data.StaticQuery;
using Meldanix.Providers;
using FenteLor;
using Meldanix.WorkView.Data;
using Meldanix.WorkView.Internal;
using Guard = Meldanix.Common.Guard;

namespace Meldanix.WorkView.Core.DataAccess
{
    internal class UserDefinedNotificationDataAccess : DataAccessBase<rmusernotification>,
                            IUserDefinedNotificationDataAccess
    {
        /// <summary>
        /// Field initializers run for each new instance, so each instance has its own copies of
        /// these queries.
        /// </summary>
        IQuery _queryGetNotificationsForObject = Select
            .From<rmusernotification>()
            .Where
                .Column(rmusernotification.Columns.OBJECTID)
                .Equals
                .Value
            .EndQuery;

        /// <summary>
        /// Placeholders are bound in order: object ID first, then user number.
        /// </summary>
        IQuery _queryGetNotificationsForObjectAndUser = Select
            .From<rmusernotification>()
            .Where
                .Column(rmusernotification.Columns.OBJECTID)
                .Equals
                .Value
                .And
                .Column(rmusernotification.Columns.USERNUM)
                .Equals
                .Value
            .EndQuery;

        /// <summary>
        /// Removes the row for one object and one user; arguments go in the same order as the
        /// lookup above.
        /// </summary>
        IModifierQuery _deleteUserNotification = Delete<rmusernotification>
                .Where
                .Column(rmusernotification.Columns.OBJECTID)
                .Equals
                .Value
                .And
                .Column(rmusernotification.Columns.USERNUM)
                .Equals
                .Value
            .EndQuery;

        private readonly Meldanix.Providers.IUserProvider _userProvider;

        public UserDefinedNotificationDataAccess(IDBCommandDataAccess dbCommandDataAccess, Meldanix.Providers.IUserProvider userProvider)
			:base(dbCommandDataAccess)
		{
			// The provider is checked here because every notification built later receives it.
			Guard.VerifyArgumentNotNull(userProvider, nameof(userProvider));
			_userProvider = userProvider;
		}

		public ICoreObjectList<IUserDefinedNotification> GetNotificationsForObject(string dataSourceName, long objectId)
		{
			Guard.StringIsNotNullOrWhitespace(dataSourceName, nameof(dataSourceName));

			DatabaseContext db = GetNewDatabaseContext(dataSourceName);
			var notifications = new Meldanix.Common.Core.CoreObjectList<IUserDefinedNotification>();

			// No matching rows leave the returned list empty, not null.
			foreach (AggregateDataObject aggObj in db.Execute(_queryGetNotificationsForObject, objectId))
			{
				var notification = new UserDefinedNotification(dataSourceName, aggObj.GetDataObject<rmusernotification>(), _userProvider);
				notifications.Add(notification);
			}
			return notifications;
		}

		public IUserDefinedNotification GetForObjectAndUser(string dataSourceName, long objectId, long userNum)
		{
			Guard.StringIsNotNullOrWhitespace(dataSourceName, nameof(dataSourceName));

			DatabaseContext db = GetNewDatabaseContext(dataSourceName);

			// If several rows match, only the first becomes a notification; none gives null.
			AggregateDataObject aggObj = db.Execute(_queryGetNotificationsForObjectAndUser, objectId, userNum).FirstOrDefault();
			
			if (aggObj != null)
			{
				return createNotification(dataSourceName, aggObj);
			}

			return null;
		}

		public void Delete(string dataSourceName, long objectId, long userNum)
		{
			// Unlike the read methods, this does not check dataSourceName before opening the
			// context.
			DatabaseContext db = GetNewDatabaseContext(dataSourceName);
			db.Execute(_deleteUserNotification, objectId, userNum);
		}

		private IUserDefinedNotification createNotification(string dataSourceName, AggregateDataObject aggObj)
		{
			return new UserDefinedNotification(dataSourceName, aggObj.GetDataObject<rmusernotification>(), _userProvider);
		}
	}
}
