using System.Collections.Generic;
using System.Linq;
using Meldanix.Data;
using Meldanix.Data.StaticQuery;
using FenteLor;

namespace Meldanix.Core.Infrastructure
{
	/// <summary>
	/// NSQL Context/Implementation for notification related Queries.
	/// </summary>
	public class NotificationContext : INotificationContext
	{
		/// <summary>
		/// Matches one list number and version, and takes a row for the requested locale or for
		/// LCID 0. Both may match; the rows are ordered by LCID descending, so the requested
		/// locale's row comes first.
		/// </summary>
		private static readonly IQuery _getDocumentIDFromNotificationID = Select.From<notificationlocale>()
			.InnerJoin<notificationversion>()
			.On.Column( notificationlocale.Columns.NOTIVERNUM )
				.Equals.Column( notificationversion.Columns.NOTIVERNUM )
			.Where
				.BeginScope.Column( notificationversion.Columns.NOTILISTNUM )
					.Equals.Value
				.And.Column( notificationversion.Columns.NOTIVERSION )
					.Equals.Value
				.And
				.BeginScope.Column( notificationlocale.Columns.LCID )
					.Equals.Value
				.Or.Column( notificationlocale.Columns.LCID )
					.Equals.ConstantValue( 0 )
				.EndScope
			.EndScope
			.OrderDescendingBy.Column( notificationlocale.Columns.LCID )
			.EndQuery;

		/// <summary>
		/// Returns a partial notificationlist that is filled only with MAXNOTIVERSION.
		/// </summary>
		private static readonly IQuery _getMaxNotiVersionValue = Select
				.Columns( notificationlist.Columns.MAXNOTIVERSION )
			.From<notificationlist>()
			.Where
				.Column( notificationlist.Columns.NOTILISTNUM )
					.Equals.Value
			.EndQuery;

		private static readonly IQuery _getNotifications = Select.From<notification>()
			.Where
				.Column( notification.Columns.NOTILISTNUM )
				.Equals.Value
			.EndQuery;

		private static readonly IQuery _getNotificationkws = Select.From<notificationkw>()
			.Where
				.Column( notificationkw.Columns.NOTILISTNUM )
				.Equals.Value
			.EndQuery;

		private static readonly IQuery _getNotificationlistByPscopeAndScope = Select.From<notificationlist>()
			.Where
				.Column( notificationlist.Columns.PROCESSSCOPE )
				.Equals.Value
			.And
				.Column( notificationlist.Columns.SCOPE )
				.Equals.Value
			.EndQuery;

		private static readonly IQuery _getNotificationById = Select.From<notificationlist>()
			.Where
			.Column( notificationlist.Columns.NOTILISTNUM )
			.Equals.Value
			.EndQuery;

		private static readonly IQuery _getNotificationList = Select.From<notificationlist>()
			.EndQuery;

		private static readonly IQuery _getClientNotificationList = Select.From<notificationlist>()
			.Where.Column( notificationlist.Columns.PROCESSSCOPE )
			.Equals.Value
			.EndQuery;

		/// <summary>
		/// Two bound values, either of which may match PROCESSSCOPE; the arguments go in the order
		/// receive, send.
		/// </summary>
		private static readonly IQuery _getDocumentTransferNotificationList = Select.From<notificationlist>()
			.Where.Column( notificationlist.Columns.PROCESSSCOPE )
			.Equals.Value
			.Or.Column( notificationlist.Columns.PROCESSSCOPE )
			.Equals.Value
			.EndQuery;

		private DatabaseContext _context;

		#region static constructor methods
		/// <summary>
				/// Creates a new instance of an NotificationContext using the default DatabaseContext
				/// on the current thread for the DataSource with the given name.
				/// </summary>
				/// <param name="dataSourceName">
				/// Name of DataSource which corresponds to the this context.
				/// </param>
				/// <returns>
				/// a new instance of an INotificationContext.
				/// </returns>
		public static INotificationContext Create(string dataSourceName)
		{
			return Create( new DatabaseContext( dataSourceName ) );
		}

		/// <summary>
		/// Creates a new instance of an NotificationContext using the given DatabaseContext.
		/// </summary>
		/// <param name="context">
		/// Context under which this query should be executed.
		/// </param>
		/// <returns>
		/// a new instance of an INotificationContext.
		/// </returns>
		public static INotificationContext Create( DatabaseContext context )
		{
			return new NotificationContext( context );
		}
		#endregion
		/// <summary>
		/// Internal class constructor.
		/// </summary>
		/// <param name="context">
		/// Context under which this query should be executed.
		/// </param>
		internal NotificationContext( DatabaseContext context )
		{
			_context = context;
		}

		#region INotificationContext Members

		/// <inheritdoc />
		public IEnumerable<notification> GetRecipients( long notificationID )
		{
			return _context.Execute( _getNotifications, notificationID )
				.Select( x => x.GetDataObject<notification>() );
		}

		/// <inheritdoc />
		public notificationlist GetMaxNotificationVersionValue( long notificationID )
		{
			return _context.Execute(_getMaxNotiVersionValue, notificationID )
				.Select( x => x.GetDataObject<notificationlist>() )
				.FirstOrDefault();
		}

		/// <inheritdoc />
		public notificationlocale GetDocumentIDFromNotificationID( long notificationID, long maxNotiVersion, long localeID )
		{
			// Arguments bind in order to list number, version and locale; null when nothing
			// matches.
			return _context.Execute(
				_getDocumentIDFromNotificationID,
				notificationID,
				maxNotiVersion,
				localeID )
					.Select( x => x.GetDataObject<notificationlocale>() )
					.FirstOrDefault();
		}

		/// <inheritdoc />
		public IEnumerable<notificationkw> GetKeywordMapping( long notilistnum )
		{
			return _context.Execute( _getNotificationkws, notilistnum )
				.Select( x => x.GetDataObject<notificationkw>() );
		}

		/// <inheritdoc />
		public IEnumerable<notificationlist> GetNotifications( long pScope, long scope )
		{
			return _context.Execute( _getNotificationlistByPscopeAndScope, pScope, scope )
				.Select( x => x.GetDataObject<notificationlist>() );
		}

		/// <inheritdoc />
		public AggregateDataObject GetNotification( long id )
		{
			// Returns the raw aggregate row rather than a notificationlist, or null when the id
			// does not exist.
			return _context.Execute( _getNotificationById, id )
				.FirstOrDefault();
		}

		/// <inheritdoc />
		public IEnumerable<notificationlist> GetNotificationList()
		{
			// Unfiltered and unordered; every notification list is read.
			return _context.Execute( _getNotificationList )
				.Select( x => x.GetDataObject<notificationlist>() );
		}

		/// <inheritdoc />
		public IEnumerable<notificationlist> GetClientNotificationList( long pScope )
		{
			return _context.Execute( _getClientNotificationList, pScope )
				.Select( x => x.GetDataObject<notificationlist>() );
		}

		/// <inheritdoc />
		public IEnumerable<notificationlist> GetDocumentTransferNotificationList( long documentTransferReceive, long documentTransferSend )
		{
			return _context.Execute( _getDocumentTransferNotificationList, documentTransferReceive, documentTransferSend )
				.Select( x => x.GetDataObject<notificationlist>() );
		}

		#endregion
	}
}
