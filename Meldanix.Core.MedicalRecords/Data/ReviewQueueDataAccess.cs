/*
 * Reads and writes medical-record review queues, their user assignments and the charts queued in
 * them, for one Session. Fluent queries and two raw SQL operations are built once as static
 * fields. Each call runs them through a fresh NewDataOperation(), binding positional values in
 * declaration order. Read methods turn joined rows into ReviewQueue or Chart objects, folding
 * per-row data into list entries. Write methods change queue, user and document-type rows and
 * record each change through the two logReviewQueueAction overloads, which save
 * DeficiencyTransactionLog entries tied to the session.
 */
using Meldanix;
using Meldanix.Core.Healthcare;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Logging;
using Meldanix.Logging.Audit;
using System;
using System.Collections.Generic;
using System.Linq;

using Meldanix.Common;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Common.MedicalRecords;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Data.Legacy.Extensions;
using Meldanix.Data.StaticQuery;
using FenteLor;
using Guard = Meldanix.Common.Guard;


namespace Meldanix.Core.MedicalRecords.Data
{
	internal class ReviewQueueDataAccess : DataAccessBase
	{
		#region ctor

		/// <summary>
		/// Supplies the data source for the base class, the user ID for the per-user queries, the
		/// session for log entries and the SessionObject set on loaded charts.
		/// </summary>
		private Session _session;
		internal ReviewQueueDataAccess( Session session )
			: base( session.DataSourceName )
		{
			_session = session;
		}

		#endregion

		#region Data queries
		
		#region Static Queries

		/// <summary>
		/// The left outer join returns one row per queue-user pair, plus one row with empty user
		/// columns for a queue with no users; GetReviewQueuesWithUsers folds these rows back into
		/// one queue each.
		/// </summary>
		private static IQuery _getReviewQueueWithUsers =
			Select.Columns( userxreviewqueue.Columns.All, mrreviewqueue.Columns.All )
				.From<mrreviewqueue>()
					.LeftOuterJoin<userxreviewqueue>()
					.On.Column( mrreviewqueue.Columns.MRREVIEWQUEUENUM ).Equals.Column( userxreviewqueue.Columns.MRREVIEWQUEUENUM ).EndQuery;

		/// <summary>
		/// Takes two values in order: the queue number and the MRCONTROLSYS value. Unlike the
		/// reviewer query it applies no date filter, so expired and not-yet-available charts are
		/// listed too, sorted by chart ID number.
		/// </summary>
		private static IQuery _getReviewQueueAdminCharts =
			Select.Columns(
				chartxreviewqueue.Columns.AVAILABLEDATE,
				chartxreviewqueue.Columns.EXPIREDATE,
				chartxreviewqueue.Columns.STATUS,
				medservice.Columns.All,
				medpayor.Columns.All,
				chtextension.Columns.All,
				chart.Columns.All )
					.From<chartxreviewqueue>()
						.InnerJoin<chart>()
							.On.Column( chartxreviewqueue.Columns.CHTNUM ).Equals.Column( chart.Columns.CHTNUM )
						.LeftOuterJoin<chtextension>()
							.On.Column( chtextension.Columns.CHTNUM ).Equals.Column( chart.Columns.CHTNUM )
						.LeftOuterJoin<medpayor>()
							.On.Column( medpayor.Columns.MEDPAYORNUM ).Equals.Column( chtextension.Columns.MEDPAYORNUM )
						.LeftOuterJoin<medservice>()
							.On.Column( medservice.Columns.MEDSERVICENUM ).Equals.Column( chtextension.Columns.MEDSERVICENUM )
					.Where.Column( chartxreviewqueue.Columns.MRREVIEWQUEUENUM ).Equals.Value
					.And.Column( chart.Columns.MRCONTROLSYS ).Equals.Value
					.OrderAscendingBy.Column( chart.Columns.CHTIDNUMBER )
					.EndQuery;

		/// <summary>
		/// The WHERE on a userxreviewqueue column drops the unmatched rows of the left join, so
		/// only queues linked to the given user number come back.
		/// </summary>
		private static IQuery _getReviewQueuesForCurrentUser =
			Select.Columns( userxreviewqueue.Columns.All, mrreviewqueue.Columns.All )
				.From<mrreviewqueue>()
					.LeftOuterJoin<userxreviewqueue>()
					.On.Column( mrreviewqueue.Columns.MRREVIEWQUEUENUM ).Equals.Column( userxreviewqueue.Columns.MRREVIEWQUEUENUM )
				.Where.Column( userxreviewqueue.Columns.USERNUM ).Equals.Value
				.EndQuery;

		/// <summary>
		/// Values bind in order: queue number, MRCONTROLSYS, the upper bound for AVAILABLEDATE, the
		/// lower bound for EXPIREDATE and the value EXPIREDATE may equal instead. A chart is listed
		/// when it is already available and either not yet expired or carrying that exact expire
		/// value.
		/// </summary>
		private static IQuery _getReviewQueueReviewCharts =
			Select.Columns( medservice.Columns.All,
				medpayor.Columns.All,
				chtextension.Columns.All,
				chart.Columns.All,
				chartxreviewqueue.Columns.All )
					.From<chartxreviewqueue>()
						.InnerJoin<chart>()
							.On
								.Column( chartxreviewqueue.Columns.CHTNUM )
								.Equals
								.Column( chart.Columns.CHTNUM )
						.LeftOuterJoin<chtextension>()
							.On
								.Column( chtextension.Columns.CHTNUM )
								.Equals
								.Column( chart.Columns.CHTNUM )
						.LeftOuterJoin<medpayor>()
							.On
								.Column( medpayor.Columns.MEDPAYORNUM )
								.Equals
								.Column( chtextension.Columns.MEDPAYORNUM )
						.LeftOuterJoin<medservice>()
							.On
								.Column( medservice.Columns.MEDSERVICENUM )
								.Equals
								.Column( chtextension.Columns.MEDSERVICENUM )
					.Where.Column( chartxreviewqueue.Columns.MRREVIEWQUEUENUM ).Equals.Value
					.And.Column( chart.Columns.MRCONTROLSYS ).Equals.Value
					.And.Column( chartxreviewqueue.Columns.AVAILABLEDATE ).LessThanEquals.Value.And
					.BeginScope
						.Column( chartxreviewqueue.Columns.EXPIREDATE ).GreaterThanEquals.Value.Or
						.Column( chartxreviewqueue.Columns.EXPIREDATE ).Equals.Value
					.EndScope
					.OrderAscendingBy.Column( chartxreviewqueue.Columns.STATUS )
					.OrderAscendingBy.Column( chartxreviewqueue.Columns.EXPIREDATE )
					.EndQuery;
		
		/// <summary>
		/// Counts rows in a set of queues whose status differs from the first value and whose
		/// expire date is on or after the second value or equal to the third; the last value is the
		/// list for the IN clause. Available dates are not checked here.
		/// </summary>
		private static IQuery _getActiveChartCount =
			Select.Columns( chartxreviewqueue.Columns.MRREVIEWQUEUENUM.SQLCountOf() )
				.From<chartxreviewqueue>()
					.Where.Column( chartxreviewqueue.Columns.STATUS ).NotEquals.Value.And
					.BeginScope
						.Column( chartxreviewqueue.Columns.EXPIREDATE ).GreaterThanEquals.Value.Or
						.Column( chartxreviewqueue.Columns.EXPIREDATE ).Equals.Value
					.EndScope.And
					.Column( chartxreviewqueue.Columns.MRREVIEWQUEUENUM ).In.Values
					.EndQuery;

		private static IModifierQuery<mrreviewqueue> _deleteMRReviewQueue =
			Meldanix.Data.Delete<mrreviewqueue>.Where.Column( mrreviewqueue.Columns.MRREVIEWQUEUENUM ).Equals.Value.EndQuery;

		private static IModifierQuery<chartxreviewqueue> _deleteChartsOfReviewQueue =
			 Meldanix.Data.Delete<chartxreviewqueue>.Where.Column( chartxreviewqueue.Columns.MRREVIEWQUEUENUM ).Equals.Value.EndQuery;

		/// <summary>
		/// Shared by UpdateReviewQueue, which clears all user links before reinserting them, and by
		/// DeleteReviewQueues.
		/// </summary>
		private static IModifierQuery<userxreviewqueue> _deleteUsersForReviewQueue =
			 Meldanix.Data.Delete<userxreviewqueue>.Where.Column( userxreviewqueue.Columns.MRREVIEWQUEUENUM ).Equals.Value.EndQuery;

		#endregion


		#region Compiled Queries

		/// <summary>
		/// The four markers bind positionally: the expire value counted as open, the available
		/// cutoff, the expire cutoff and the status to exclude. totalCharts counts every chart row
		/// of a queue, activeCharts only the matching ones. Both come back null when a queue has no
		/// rows in that derived table, which setQueueValues turns into zero.
		/// </summary>
		private static CompiledOperation _getReviewQueuesWithCounts =
			new CompiledOperation(
				@"select q.*, counts.totalCharts, counts.activeCharts from dranerel.mrreviewqueue q left outer join
				(select total.*, active.activeCharts from
                    (select mrreviewqueuenum, count(*) totalCharts from dranerel.chartxreviewqueue group by mrreviewqueuenum) total left outer join
				(select mrreviewqueuenum, count(*) activeCharts from dranerel.chartxreviewqueue
                    where (expiredate = ? or (availabledate <= ? and expiredate >= ?)) and status != ? group by mrreviewqueuenum ) active
				on total.mrreviewqueuenum = active.mrreviewqueuenum) counts on q.mrreviewqueuenum = counts.mrreviewqueuenum",
				new ParameterInfo( DataType.DateTime ),
				new ParameterInfo( DataType.DateTime ),
				new ParameterInfo( DataType.DateTime ),
				new ParameterInfo( DataType.Integer ) );

		/// <summary>
		/// Unlike the query above, the total here also counts only charts inside the date window,
		/// and the result keeps only queues joined to the user number bound by the eighth marker.
		/// Markers one to three feed the total, four to six the active count, and seven the
		/// excluded status.
		/// </summary>
		private static CompiledOperation _getReviewQueuesWithCountsForCurrentUser =
			new CompiledOperation(
				@"select query.* from dranerel.userxreviewqueue u join (select q.*, counts.totalCharts, counts.activeCharts from dranerel.mrreviewqueue q left outer join
				(select total.*, active.activeCharts from
                    (select mrreviewqueuenum, count(*) totalCharts from dranerel.chartxreviewqueue  
					   where expiredate = ? or (availabledate <= ? and expiredate >= ?) group by mrreviewqueuenum) total left outer join
				(select mrreviewqueuenum, count(*) activeCharts from dranerel.chartxreviewqueue
                    where (expiredate = ? or (availabledate <= ? and expiredate >= ?)) and status != ? group by mrreviewqueuenum ) active
				on total.mrreviewqueuenum = active.mrreviewqueuenum) counts on q.mrreviewqueuenum = counts.mrreviewqueuenum) query
				 on query.mrreviewqueuenum = u.mrreviewqueuenum
				 where u.usernum = ?",
				new ParameterInfo( DataType.DateTime ),
				new ParameterInfo( DataType.DateTime ),
				new ParameterInfo( DataType.DateTime ),
				new ParameterInfo( DataType.DateTime ),
				new ParameterInfo( DataType.DateTime ),
				new ParameterInfo( DataType.DateTime ),
				new ParameterInfo( DataType.Integer ),
				new ParameterInfo( DataType.Integer ) );
		#endregion

		#region Modifier Queries

		/// <summary>
		/// Values in order: the new status, the queue number and the chart number, so a single
		/// queue-chart row is targeted.
		/// </summary>
		private static IModifierQuery<chartxreviewqueue> _updateReviewQueueChartStatus =
			Meldanix.Data.Update<chartxreviewqueue>
				.Set.Column( chartxreviewqueue.Columns.STATUS ).Equals.Value
				.Where.Column( chartxreviewqueue.Columns.MRREVIEWQUEUENUM ).Equals.Value.And
				.Column( chartxreviewqueue.Columns.CHTNUM ).Equals.Value
				.EndQuery;

		#endregion

		#endregion

		#region Read methods

		internal ReviewQueueList GetReviewQueuesWithUsers()
		{
			// Fetched once so each user number in the rows can be resolved without another query.
			var users = UserInfoList.GetCachedUserInfo( _session.DataSourceName ).ActiveUsers;
			var returnList = new ReviewQueueList();

			foreach ( var readQuery in _getReviewQueueWithUsers.ExecuteList( NewDataOperation() ) )
			{
				var reviewQueue = readQuery.GetDataObject<mrreviewqueue>();
				var userInfo = readQuery.GetDataObject<userxreviewqueue>();

				var queue = new ReviewQueue( reviewQueue );
				// A queue already added by an earlier row only gains the user; Find locates the
				// list's own instance, so the user is not added to the fresh, discarded one.
				if ( returnList.Contains( queue ) )
				{
					// A queue without users still appears once through the left join with an empty
					// user row; a usernum of zero or less means no user, so nothing is added.
					if ( userInfo.usernum > 0 )
						returnList.Find( queue.ID ).AssignedUsers.Add( users.Find( userInfo.usernum ) );
				}
				else
				{
					if ( userInfo.usernum > 0 )
						queue.AssignedUsers.Add( users.Find( userInfo.usernum ) );
					returnList.Add( queue );
				}
			}
			return returnList;
		}

		internal ReviewQueueList GetReviewQueuesWithChartCounts()
		{
			var returnList = new ReviewQueueList();

			// Completed charts are excluded from the active count only; for example, a queue with
			// five charts, two of them Completed, yields total 5 and active 3 when all five fall
			// inside the window.
			foreach ( var dataObj in NewDataOperation().SelectGenericList( _getReviewQueuesWithCounts, 0, new object[]
			{
				BelviZaEmptyTime.Value,
				DateTime.Now,
				DateTime.Now,
				ReviewQueueChartStatus.Completed
			} ) )
			{
				setQueueValues( returnList, dataObj );
			}
			return returnList;
		}

		internal ReviewQueueList GetReviewQueuesWithCountOfUnexpiredCharts()
		{
			var returnList = new ReviewQueueList();

			// Passes -1 as the excluded status, so the active count covers charts of every status
			// other than -1 inside the window, for the session's user only.
			foreach ( var dataObj in NewDataOperation().SelectGenericList( _getReviewQueuesWithCountsForCurrentUser, 0, new object[]
			{
				BelviZaEmptyTime.Value,
				DateTime.Now,
				DateTime.Now, 
				BelviZaEmptyTime.Value,
				DateTime.Now,
				DateTime.Now,
				-1,
				_session.User.ID
			} ) )
			{
				setQueueValues( returnList, dataObj );
			}
			return returnList;
		}

		internal ReviewQueueList GetReviewQueuesWithChartCountsForCurrentUser()
		{
			var returnList = new ReviewQueueList();

			// Same query and window as the method above, but Completed charts are left out of the
			// active count.
			foreach ( var dataObj in NewDataOperation().SelectGenericList( _getReviewQueuesWithCountsForCurrentUser, 0, new object[]
			{
				BelviZaEmptyTime.Value,
				DateTime.Now,
				DateTime.Now,
				BelviZaEmptyTime.Value,
				DateTime.Now,
				DateTime.Now,
				ReviewQueueChartStatus.Completed,
				_session.User.ID
			} ) )
			{
				setQueueValues( returnList, dataObj );
			}
			return returnList;
		}

		internal ReviewQueueList GetReviewQueuesForCurrentUser()
		{
			var returnList = new ReviewQueueList();

			foreach ( var queue in _getReviewQueuesForCurrentUser.ExecuteList( NewDataOperation(), _session.User.ID ) )
			{
				returnList.Add( new ReviewQueue( queue.GetDataObject<mrreviewqueue>() ) );
			}
			return returnList;
		}

		/// <summary>
		/// Rebuilds a queue from the raw columns of one generic result row. The queue number and
		/// flags go through Convert.ToInt64, which throws on DBNull, so those columns must be
		/// filled.
		/// </summary>
		private static void setQueueValues( ReviewQueueList queues, GenericDataObject obj )
		{
			var queueID = Convert.ToInt64( obj[mrreviewqueue.Columns.MRREVIEWQUEUENUM] );
			var queueName = Convert.ToString( obj[mrreviewqueue.Columns.MRREVIEWQUEUENAME] );
			var queueDesc = Convert.ToString( obj[mrreviewqueue.Columns.MRREVIEWQUEUEDESC] );
			var queueFlags = Convert.ToInt64( obj[mrreviewqueue.Columns.FLAGS] );

			// The count columns come from left joins and are DBNull for a queue without matching
			// chart rows; such a queue keeps zero.
			long activeChartCount = 0;
			if ( !DBNull.Value.Equals( obj["activeCharts"] ) )
				activeChartCount = Convert.ToInt64( obj["activeCharts"] );

			long totalChartCount = 0;
			if ( !DBNull.Value.Equals( obj["totalCharts"] ) )
				totalChartCount = Convert.ToInt64( obj["totalCharts"] );

			queues.Add( new ReviewQueue(
				new mrreviewqueue()
				{
					mrreviewqueuenum = queueID,
					mrreviewqueuename = queueName,
					mrreviewqueuedesc = queueDesc,
					flags = queueFlags
				},
				activeChartCount,
				totalChartCount ) );
		}

		internal ChartList GetReviewQueueAdminCharts( long queueID )
		{
			// The second value binds to MRCONTROLSYS.
			var queryResults = _getReviewQueueAdminCharts.ExecuteList( NewDataOperation(), queueID,
				205 );

			var charts = new ChartList();
			// As<chart, Chart> maps each row's chart columns and then runs the lambda to copy the
			// queue link, extension, service and payor columns onto the Chart.
			charts.AddRange( queryResults.As<chart, Chart>( ( a, c ) =>
			{
				var review = a.GetDataObject<chartxreviewqueue>();
				c.ExpirationDate = review.expiredate;
				c.EffectiveDate = review.availabledate;
				c.ChartReviewQueueStatus = (ReviewQueueChartStatus)review.status;

				var medxt = a.GetDataObject<chtextension>();
				c.PatientDisposition = medxt.chtdisposition;
				c.TotalCharges = medxt.totalcharges;
				c.FinancialClass = medxt.financialclass;
				c.AdmitSource = medxt.admitsrc;
				c.PrimaryCarePhysicianID = medxt.primcarephysnum;
				c.ReferringPhysicianID = medxt.referphysnum;

				c.ServiceDescription = a.GetDataObject<medservice>().medservicedesc;
				c.PayorDescription = a.GetDataObject<medpayor>().medpayordesc;

				if ( _session != null )
					c.SessionObject = _session;
			} ) );

			// Logged once per call after the list is built, whatever the number of charts.
			logReviewQueueAction( queueID, DeficiencyTransactionLogAction.ReviewQueueCheckedOut );

			return charts;
		}

		internal ChartList GetReviewQueueReviewerCharts( long queueID )
		{
			// Now serves as both the availability cutoff and the expiry cutoff, so only charts
			// inside the window at call time, or with the special expire value, come back.
			var queryResults = _getReviewQueueReviewCharts.ExecuteList( NewDataOperation(), queueID,
				205, DateTime.Now, DateTime.Now, BelviZaEmptyTime.Value );

			var charts = new ChartList();
			charts.AddRange( queryResults.As<chart, Chart>( ( a, c ) =>
			{
				var review = a.GetDataObject<chartxreviewqueue>();
				c.ExpirationDate = review.expiredate;
				c.EffectiveDate = review.availabledate;
				c.ChartReviewQueueStatus = (ReviewQueueChartStatus)review.status;

				var medxt = a.GetDataObject<chtextension>();
				c.PatientDisposition = medxt.chtdisposition;
				c.TotalCharges = medxt.totalcharges;
				c.FinancialClass = medxt.financialclass;
				c.AdmitSource = medxt.admitsrc;
				c.PrimaryCarePhysicianID = medxt.primcarephysnum;
				c.ReferringPhysicianID = medxt.referphysnum;

				c.ServiceDescription = a.GetDataObject<medservice>().medservicedesc;
				c.PayorDescription = a.GetDataObject<medpayor>().medpayordesc;

				if ( _session != null )
					c.SessionObject = _session;
			} ) );

			logReviewQueueAction( queueID, DeficiencyTransactionLogAction.ReviewQueueCheckedIn );

			return charts;
		}
		#endregion

		#region Write methods

		internal ReviewQueue AddReviewQueue( string name, string description, IEnumerable<long> assignedUserIDs, DocumentTypeList assignedDocumentTypes )
		{
			// Document-type security is on exactly when at least one document type is assigned;
			// assignedDocumentTypes is dereferenced here, so it must not be null.
			var queue = new ReviewQueue
			{
				Name = name,
				Description = description,
				DocumentTypeSecurityEnabled = assignedDocumentTypes.Count > 0
			};

			// Creation is logged only when Insert reports success, yet the user links and document
			// types below are written either way, using queue.ID as it stands after the insert.
			if ( NewDataOperation().Insert( queue ) )
				logReviewQueueAction( queue.ID, DeficiencyTransactionLogAction.ReviewQueueCreated );

			var ds = new UserXReviewQueueDataAccess( _session );

			foreach ( var userID in assignedUserIDs )
			{
				var user = new UserXReviewQueue()
				{
					ID = queue.ID,
					UserID = userID
				};
				ds.Insert( user );
			}
			// Writes one log entry per assigned user ID, so an empty list writes none.
			logReviewQueueAction( queue.ID, DeficiencyTransactionLogAction.ReviewQueueUserChange, assignedUserIDs );

			var docTypesDS = new ReviewQueuexDocTypeDataAccess( _session );
			docTypesDS.UpdateDocumentTypes( queue.ID, assignedDocumentTypes );

			return queue;
		}

		internal void UpdateReviewQueue( ReviewQueue queue, IEnumerable<long> assignedUserIDs, DocumentTypeList assignedDocumentTypes )
		{
			queue.DocumentTypeSecurityEnabled = assignedDocumentTypes.Count > 0;

			if ( NewDataOperation().Update( queue ) > 0 )
				logReviewQueueAction( queue.ID, DeficiencyTransactionLogAction.ReviewQueueModified );

			// Read before the delete below, because both the removed and the new user lists are
			// judged against the links stored before this update.
			var currentUsers = UserXReviewQueue.GetReviewQueueAssignedUsers( _session, queue.ID );

			IList<long> removedUsers = new List<long>();
			currentUsers.Action( p => { if ( !assignedUserIDs.Contains( p.ID ) ) removedUsers.Add( p.ID ); } );

			var docTypesDS = new ReviewQueuexDocTypeDataAccess( _session );
			docTypesDS.UpdateDocumentTypes( queue.ID, assignedDocumentTypes );

			logReviewQueueAction( queue.ID, DeficiencyTransactionLogAction.ReviewQueueUserRemoved, removedUsers );

			// Lazy, so it is evaluated during logging after the reinsert; it only compares with
			// currentUsers, which was already read, so it still yields the IDs that had no link
			// before.
			var newUsers = assignedUserIDs.Where( p => currentUsers.Find( p ) == null );

			// All links are deleted and then every assigned ID is reinserted, so links kept across
			// the update are rewritten too.
			_deleteUsersForReviewQueue.Execute( NewDataOperation(), queue.ID );

			var ds = new UserXReviewQueueDataAccess( _session );
			foreach ( var userID in assignedUserIDs )
			{
				var user = new UserXReviewQueue()
				{
					ID = queue.ID,
					UserID = userID
				};
				ds.Insert( user );
			}
			logReviewQueueAction( queue.ID, DeficiencyTransactionLogAction.ReviewQueueUserChange, newUsers );
		}

		/// <summary>
		/// Saves one log entry per user ID, each holding the queue in ExtraInfo1 and the user in
		/// ExtraInfo2.
		/// </summary>
		private void logReviewQueueAction( long queueID, DeficiencyTransactionLogAction action, IEnumerable<long> userIDs )
		{
			foreach ( var userID in userIDs )
			{
				new DeficiencyTransactionLog( _session )
				{
					Action = action,
					ExtraInfo1 = queueID,
					ExtraInfo2 = userID
				}.Save();
			}
		}

		private void logReviewQueueAction( long queueID, DeficiencyTransactionLogAction action )
		{
			new DeficiencyTransactionLog( _session )
			{
				Action = action,
				ExtraInfo1 = queueID
			}.Save();
		}

		internal void MarkChartAsComplete( long queueID, long chartID )
		{
			// Zero IDs are rejected before any database call.
			Guard.VerifyArgumentNotZero( queueID, "queueID" );
			Guard.VerifyArgumentNotZero( chartID, "chartID" );

			_updateReviewQueueChartStatus.Execute( NewDataOperation(), ReviewQueueChartStatus.Completed, queueID, chartID );
		}

		internal bool CheckActiveCharts( IEnumerable<long> reviewQueueIDs )
		{
			// Splits the IDs into batches for the IN clause and returns at the first batch with an
			// active chart; an empty ID list returns false without querying.
			foreach ( var idSet in reviewQueueIDs.Slice().AsInClauseList() )
			{
				var results = _getActiveChartCount.Execute( NewDataOperation(), (int)ReviewQueueChartStatus.Completed, DateTime.Now,
					BelviZaEmptyTime.Value, idSet );

				if ( results.GetSqlCount( chartxreviewqueue.Columns.MRREVIEWQUEUENUM ).Value > 0 )
					return true;
			}
			return false;
		}

		internal void DeleteReviewQueues( IEnumerable<long> reviewQueueIDs )
		{
			// Each delete gets its own NewDataOperation(). The queue row goes first, then its
			// chart links and user links, followed by one log entry per queue.
			foreach ( var id in reviewQueueIDs )
			{
				_deleteMRReviewQueue.Execute( NewDataOperation(), id );
				_deleteChartsOfReviewQueue.Execute( NewDataOperation(), id );
				_deleteUsersForReviewQueue.Execute( NewDataOperation(), id );
				logReviewQueueAction( id, DeficiencyTransactionLogAction.ReviewQueueDeleted );
			}
		}
		#endregion
	}

}
