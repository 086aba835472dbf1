/*
 * Gives access to records-retention data: folder events, retention event sets, events, plans and
 * plan-set links, per-folder retention status, the retention log and document locks. Fixed queries
 * are static fields built once at type load and shared by every instance. Each method runs one of
 * them, or an insert, through the wrapped DatabaseContext and maps rows to data objects. Lookups
 * that expect one row take the first match and return the default when none exists. Deletes and
 * updates return the long that Execute reports.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using Meldanix.Data;
using Meldanix.Data.StaticQuery;
using FenteLor;
using static Meldanix.Data.Delete<FenteLor.folderevent>;
using static Meldanix.Data.StaticQuery.Select;
using static Meldanix.Data.Update<FenteLor.rimretstatus>;

namespace Meldanix.Core.Infrastructure
{
	public class RecordsContext : IRecordsContext
	{
		/// <summary>
		/// Cast to LegacyKeys in GenerateFolderEventNumber to choose the key passed to
		/// KeyGenerator.
		/// </summary>
		private const int FOLDER_EVENT_KEY = 217;

		private DatabaseContext _context;

		/// <summary>
		/// The constructor is internal, so code outside this assembly obtains instances through
		/// Create.
		/// </summary>
		internal RecordsContext(DatabaseContext context)
		{
			_context = context;
		}

		/// <summary>
		/// Builds a new DatabaseContext for the named data source and hands it to the other
		/// overload.
		/// </summary>
		public static IRecordsContext Create(string dataSourceName)
		{
			return Create(new DatabaseContext(dataSourceName));
		}

		public static IRecordsContext Create(DatabaseContext context)
		{
			return new RecordsContext(context);
		}

		public bool SaveFolderEvent(folderevent folderEvent)
		{
			return _context.Insert<folderevent>(folderEvent);
		}

		public IEnumerable<rimeventset> GetEventSetList()
		{
			return _context
				.Execute(_getAllRetentionEventSet)
				.Select(x => x.GetDataObject<rimeventset>());
		}

		public IEnumerable<rimevents> GetEventList()
		{
			return _context
				.Execute(_getAllRetentionEvent)
				.Select(x => x.GetDataObject<rimevents>());
		}
	
		public long DeleteFolderEventByFolderNum(long folderNum)
		{
			return _context
					.Execute(_deleteFolderEvents, folderNum);
		}

		public long DeleteRimLogByFolderNum(long folderNum)
		{
			return _context
					.Execute(_deleteFolderEntriesInRIMLog, folderNum);
		}

		/// <summary>
		/// Takes the first rimlog row matching folder, action and subaction, and returns the type's
		/// default when none match. GetAwaitingApprovalEventForFolder filters on the same three
		/// columns, so which entry comes back is decided by the action and subaction numbers the
		/// caller passes.
		/// </summary>
		public rimlog GetApprovedDispositionEventForFolder(long folderNum, long actionNum, long subactionNum)
		{
			return _context
					.Execute(_findApprovedDispositionEventForFolder, folderNum, actionNum, subactionNum)
					.Select(x => x.GetDataObject<rimlog>())
					.FirstOrDefault();
		}

		public rimlog GetAwaitingApprovalEventForFolder(long folderNum, long actionNum, long subactionNum)
		{
			return _context
					.Execute(_findAwaitingApprovalEventForFolder, folderNum, actionNum, subactionNum)
					.Select(x => x.GetDataObject<rimlog>())
					.FirstOrDefault();
		}

		public IEnumerable<rimretentionplan> GetRetentionPlanList()
		{
			return _context
					.Execute(_getAllRetentionPlan)
					.Select(x => x.GetDataObject<rimretentionplan>());
		}

		public IEnumerable<rimretplansetplan> GetRIMRetentionPlanSetPlanList()
		{
			return _context
					.Execute(_getAllRetentionSetPlan)
					.Select(x => x.GetDataObject<rimretplansetplan>());
		}

		public rimretstatus GetRetentionStatusByFolderId(long folderNum)
		{
			return _context
					.Execute(_getRetentionStatusByFolderId, folderNum)
					.Select(x => x.GetDataObject<rimretstatus>())
					.FirstOrDefault();
		}

		public bool SaveRetentionStatus(rimretstatus rimretStatus)
		{
			return _context.Insert<rimretstatus>(rimretStatus);
		}

		/// <summary>
		/// The statement is built on each call because it carries the given object's values. The
		/// row to change is chosen by folderNum, which is bound to the FOLDERNUM placeholder, not
		/// by any folder number inside rimretStatus.
		/// </summary>
		public long UpdateRetentionStatus(rimretstatus rimretStatus, long folderNum)
		{
			var q = Set
					.DataObject(rimretStatus)
					.Where.Column(rimretstatus.Columns.FOLDERNUM).Equals.Value
					.EndQuery;
			return _context.Execute(q, folderNum);
		}

		public bool SaveDocumentLocks(doclock docLock)
		{
			return _context.Insert<doclock>(docLock);
		}

		public long DeleteDocumentLockByFolderIdAndItemNum(long folderNum, long itemNum)
		{
			return _context
					.Execute(_deleteDocumentLockByFolderIdAndItemNum, folderNum, itemNum);
		}

		public long DeleteDocumentLockByFolderId(long folderNum)
		{
			return _context
					.Execute(_deleteDocumentLockByFolderId, folderNum);
		}

		/// <summary>
		/// DateTimeOffset.DateTime drops the offset, so the result is the database's clock time
		/// with DateTimeKind.Unspecified.
		/// </summary>
		public DateTime GetDatabaseTime()
		{
			return _context.GetDatabaseDateTimeOffset().DateTime;
		}

		public long GenerateFolderEventNumber()
		{
			var key = (LegacyKeys)FOLDER_EVENT_KEY;
			return KeyGenerator.GenerateLegacyKey(_context.DataSourceName, key);
		}

		#region Private Static Queries

		// Select Queries
		private static IQuery _getAllRetentionEventSet = From<rimeventset>().EndQuery;
		private static IQuery _getAllRetentionEvent = From<rimevents>().EndQuery;
		private static IQuery _getAllRetentionPlan = From<rimretentionplan>().EndQuery;
		/// <summary>
		/// Sorted by SEQNUM so plan-set links come back in sequence order; the other list queries
		/// set no order.
		/// </summary>
		private static IQuery _getAllRetentionSetPlan = From<rimretplansetplan>()
															.OrderAscendingBy.Column(rimretplansetplan.Columns.SEQNUM)
															.EndQuery;
		private static IQuery _getRetentionStatusByFolderId = From<rimretstatus>()
															.Where.Column(rimretstatus.Columns.FOLDERNUM).Equals.Value
															.EndQuery;

		private static IQuery _findApprovedDispositionEventForFolder = From<rimlog>()
															.Where.Column(rimlog.Columns.FOLDERNUM).Equals.Value
																.And.Column(rimlog.Columns.ACTIONNUM).Equals.Value
																.And.Column(rimlog.Columns.SUBACTIONNUM).Equals.Value
																.EndQuery;
		private static IQuery _findAwaitingApprovalEventForFolder = From<rimlog>()
															.Where.Column(rimlog.Columns.FOLDERNUM).Equals.Value
																.And.Column(rimlog.Columns.ACTIONNUM).Equals.Value
																.And.Column(rimlog.Columns.SUBACTIONNUM).Equals.Value
																.EndQuery;

		// Delete Queries
		private static IModifierQuery _deleteFolderEvents = Delete<folderevent>.Where.Column(folderevent.Columns.FOLDERNUM).Equals.Value.EndQuery;
		private static IModifierQuery _deleteFolderEntriesInRIMLog = Delete<rimlog>.Where.Column(rimlog.Columns.FOLDERNUM).Equals.Value.EndQuery;
		
		/// <summary>
		/// Removes the lock on one item in a folder, while _deleteDocumentLockByFolderId below
		/// drops every lock in the folder.
		/// </summary>
		private static IModifierQuery _deleteDocumentLockByFolderIdAndItemNum = Delete<doclock>.Where
																.Column(doclock.Columns.FOLDERNUM).Equals.Value.And
																.Column(doclock.Columns.ITEMNUM).Equals.Value
																.EndQuery;
		private static IModifierQuery _deleteDocumentLockByFolderId = Delete<doclock>.Where
																.Column(doclock.Columns.FOLDERNUM).Equals.Value
																.EndQuery;

		#endregion
	}
}
