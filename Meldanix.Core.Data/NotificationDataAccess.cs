using System;
using System.Data;
using Meldanix.Core.Notifications;
using Meldanix.Common.Core.Notifications;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Data.StaticQuery;
using FenteLor;
using Meldanix.Logging;

namespace Meldanix.Core.Data
{
	/// <summary>
	/// Data access for notification definitions, their recipients and keyword mappings, and the
	/// latest published notification document.
	/// </summary>
	public class NotificationDataAccess : DataAccessBase, INotificationCoreDataAccess
	{
		private Session _session;
		private string _dataSourceName;

		/// <summary>
		/// Initializes a new instance of the NotificationDataAccess class.
		/// </summary>
		/// <param name="session">
		/// User session object.
		/// </param>
		public NotificationDataAccess(Session session) : base(session.DataSourceName)
		{
			// Only this constructor keeps the session; OnSessionAttach throws when the object was
			// built from a data source name alone.
			_session = session;
			_dataSourceName = session.DataSourceName;
		}

		/// <summary>
		/// Initializes a new instance of the NotificationDataAccess class.
		/// </summary>
		/// <param name="dataSource">
		/// Datasource name.
		/// </param>
		public NotificationDataAccess(string dataSource) : base(dataSource)
		{
			_dataSourceName = dataSource;
		}

		/// <summary>
		/// Retrieves the associated list of recipients for the given notification
		/// ID.
		/// </summary>
		/// <param name="notificationID">
		/// The notification ID.
		/// </param>
		/// <returns>
		/// The list of recipients associated with the notification.
		/// </returns>
		public RecipientList GetRecipients(long notificationID)
		{
			DataOperation operation = NewDataOperation();
			WhereClause whereClause = new WhereClause();
			// Recipients are matched on the notification's NOTILISTNUM, so every recipient row for
			// that notification comes back.
			whereClause.Add(notification.Columns.NOTILISTNUM, 
				notificationID);
			return operation.SelectList<RecipientList>(whereClause);
		}

		/// <summary>
		/// Retrieves the latest published notification document ID for the
		/// specified notification and locale
		/// </summary>
		/// <param name="notificationID">
		/// The notification ID.
		/// </param>
		/// <param name="localeID">
		/// The locale ID.
		/// </param>
		/// <returns>
		/// The highest document ID (latest version) for the specified
		/// notification and locale or 0 if unable to fetch the
		/// document.
		/// </returns>
		public long GetLatestPublishedItemNum(long notificationID, 
			long localeID)
		{
			// Any failure while querying is swallowed and reported as 0, the same value as
			// "nothing published", so callers cannot tell the two apart.
			try
			{
				DataOperation operation = this.NewDataOperation();

				// Fetch current max notification version from database
				notificationlist notificationRow = StaticQueryExt
					.Execute<notificationlist>(
					_getMaxNotiVersionValue, operation, notificationID);

				// Sanity check
				if (notificationRow != null) 
				{
					// Notification versions are decremented when inserting to 
					// the database, so get the last lower version
					long lastPublishedNotiVer = notificationRow.maxnotiversion - 1;

					// A stored maximum of 1 or less gives a version of 0 or below, which is
					// treated as no published version and returns 0.
					if (lastPublishedNotiVer > 0)
					{
						// Based on determined notification version and supplied
						// notification ID and locale ID, retrieve the document ID 
						notificationlocale result = StaticQueryExt
							.Execute(_getDocumentIDFromNotificationID, 
							operation,
							notificationID, 
							lastPublishedNotiVer, 
							localeID)
							.GetDataObject<notificationlocale>(null);

						// Sanity check
						if (result != null)
							return result.itemnum;
					}
				}
			}
			catch
			{
				return 0;
			}

			// Reached when the notification row, the version or the locale row is missing.
			return 0;
		}

		/// <summary>
		/// Retrieves the associated keyword mapping list for this notification
		/// </summary>
		/// <param name="notilistnum">
		/// The notification ID.
		/// </param>
		/// <returns>
		/// The list of keyword mappings with the notification.
		/// </returns>
		public KeywordMappingList GetKeywordMapping(long notilistnum)
		{
			DataOperation operation = NewDataOperation();
			WhereClause whereClause = new WhereClause();
			whereClause.Add(notificationkw.Columns.NOTILISTNUM, notilistnum);
			return operation.SelectList<KeywordMappingList>(whereClause);
		}

		/// <summary>
		/// Filters on both the process scope and the scope value; both must match.
		/// </summary>
		public NotificationList GetNotifications(
			NotificationProcessScope pScope, long scope)
		{
			DataOperation operation = NewDataOperation();
			WhereClause whereClause = new WhereClause();
			whereClause.Add(notificationlist.Columns.PROCESSSCOPE, pScope);
			whereClause.Add(notificationlist.Columns.SCOPE, scope);
			return operation.SelectList<NotificationList>(whereClause);
		}

		public Notification GetNotification(long id)
		{
			DataOperation operation = NewDataOperation();
			WhereClause whereClause = new WhereClause();
			whereClause.Add(notificationlist.Columns.NOTILISTNUM, id);
			return operation.Select<Notification>(whereClause);
		}

		public NotificationList GetNotificationList()
		{
			return NewDataOperation().SelectList<NotificationList>();
		}

		public NotificationList GetClientNotificationList()
		{
			DataOperation operation = NewDataOperation();
			WhereClause whereClause = new WhereClause();
			// Only notifications whose process scope is ClientNotification are returned.
			whereClause.Add(notificationlist.Columns.PROCESSSCOPE, NotificationProcessScope.ClientNotification);
			return operation.SelectList<NotificationList>(whereClause);
		}

		public NotificationList GetDocumentTransferNotificationList()
		{
			DataOperation operation = NewDataOperation();
			WhereClause whereClause = new WhereClause();
			// Both conditions use OR so that inbound and outbound transfer completions are
			// returned together.
			whereClause.Add(notificationlist.Columns.PROCESSSCOPE, 
				NotificationProcessScope.DocumentTransferInbountComplete, 
				Connector.OR);
			whereClause.Add(notificationlist.Columns.PROCESSSCOPE, 
				NotificationProcessScope.DocumentTransferOutboundComplete, 
				Connector.OR);
			return operation.SelectList<NotificationList>(whereClause);
		}

		protected internal override void OnSessionAttach(ISessionState obj)
		{
			// A session is required here; an instance made with only a data source name has none
			// and cannot attach.
			if (_session == null)
				throw new InvalidOperationException("Failed to attach session " +
					"to data object, session is null");
			else
				obj.SessionObject = _session;
		}

		/// <summary>
		/// Joins locale rows to version rows and filters on notification ID and version. The locale
		/// must either equal the given ID or be the constant 0, so a locale-neutral row also
		/// matches. Parameters bind in order: notification ID, version, locale ID.
		/// </summary>
		private static IQuery _getDocumentIDFromNotificationID =
			Select.
			From<notificationlocale>().
			InnerJoin<notificationversion>().
			On.Column(notificationlocale.Columns.NOTIVERNUM)
			.Equals.Column(notificationversion.Columns.NOTIVERNUM).
			Where.
			BeginScope.
			Column(notificationversion.Columns.NOTILISTNUM)
			.Equals.Value.
			And.
			Column(notificationversion.Columns.NOTIVERSION).
			Equals.Value.
			And.
			BeginScope.
			Column(notificationlocale.Columns.LCID)
			.Equals.Value.
			Or.
			Column(notificationlocale.Columns.LCID).Equals.
			ConstantValue(0).
			EndScope.
			EndScope.
			EndQuery;

		/// <summary>
		/// Reads MAXNOTIVERSION for one notification; its single parameter is the notification ID.
		/// </summary>
		private static IQuery _getMaxNotiVersionValue =
			Select.Columns(
			notificationlist.Columns.MAXNOTIVERSION).
			From<notificationlist>().
			Where.Column(
			notificationlist.Columns.NOTILISTNUM).Equals.Value.
			EndQuery;
	}
}
