/*
 * Maps records-management storage to domain objects. A factory builds the adapter from a data
 * source name, a context and a RecordsCache, and the adapter forwards each call to the context,
 * converting rows with ConvertTo or As. It covers folder events, retention plans and status,
 * disposition and approval log lookups, the fiscal-year setting, and RIM document locks on a
 * folder's documents. In this adapter the cache is used only to read system settings.
 */
using System;
using System.Globalization;
using Meldanix.Core.Records;
using Meldanix.Data;
using Meldanix.Data.StaticQuery;
using FenteLor;
using Meldanix.Core.Infrastructure;
using Meldanix.Data.Legacy;
using Meldanix.Data.Legacy.Extensions;

namespace Meldanix.Core.DataAccessAdapter
{
	public class RecordsDataAccessAdapterFactory : IRecordsDataAccessFactory
	{
		public IRecordsDataAccess Create(string dataSource)
		{
			// The short overload creates a new context and a fresh RecordsCache on every call.
			return Create(dataSource, RecordsContext.Create(dataSource), new RecordsCache());
		}
		public IRecordsDataAccess Create(string dataSource, IRecordsContext context, RecordsCache recordsCache)
		{
			return new RecordsDataAccessAdapter(dataSource, context, recordsCache);
		}
	}

	public class RecordsDataAccessAdapter : IRecordsDataAccess
	{
		private string _dataSourceName;
		private IRecordsContext _context;
		private RecordsCache _recordsCache;

		public RecordsDataAccessAdapter(string dataSource, IRecordsContext context, RecordsCache recordsCache)
		{
			_dataSourceName = dataSource;
			_context = context;
			_recordsCache = recordsCache;
		}

		public void InsertFolderEvent(FolderEvent folderEvent)
		{
			// The number is set on the caller's domain object before conversion, so the saved row
			// carries it and the caller's object keeps it.
			folderEvent.FolderEventNum = _context.GenerateFolderEventNumber();
			folderevent evt = folderEvent.As<FolderEvent, folderevent>();
			_context.SaveFolderEvent(evt);
		}
		public RimEventSetList GetEventSets()
		{
			return _context.GetEventSetList().ConvertTo<rimeventset, RimEventSetList>(_dataSourceName);
		}
		public RimEventList GetEvents()
		{
			return _context.GetEventList().ConvertTo<rimevents, RimEventList>(_dataSourceName);
		}

		public bool DeletePendingEventsForFolder(Folder folder)
		{
			// Returns true when at least one row was deleted and false when the folder had none.
			return _context.DeleteFolderEventByFolderNum(folder.ID) > 0;
		}
		public bool DeleteRIMEntriesForFolder(Folder folder)
		{
			return _context.DeleteRimLogByFolderNum(folder.ID) > 0;
		}

		public long GetIDForUserWhoApprovedDisposition(Folder folder)
		{
			rimlog rimLog = _context.GetApprovedDispositionEventForFolder(folder.ID, (long)RimEvent.DestroyedAtTransfer, (long)RimEventSet.Retention);
			// Returns -1 when no approved disposition log entry exists for the folder.
			return rimLog != null ? rimLog.usernum : -1;
		}

		public DateTime? GetDateFolderEnteredAwaitingApproval(Folder folder)
		{
			rimlog rimLog = _context.GetAwaitingApprovalEventForFolder(folder.ID,
				(long)RimEvent.AwaitingApproval, (long)RimEventSet.TransferApprovalAndHold);
			// The cast gives the conditional the type DateTime?, so a missing log entry yields
			// null.
			return rimLog != null ? rimLog.logdate : null as DateTime?;
		}

		public RetentionPlanList GetAllRetentionPlans()
		{
			return _context.GetRetentionPlanList().ConvertTo<rimretentionplan, RetentionPlanList>(_dataSourceName);
		}
		public RIMRetentionPlanSetPlanList GetAllRIMRetentionPlanSetPlans()
		{
			return _context.GetRIMRetentionPlanSetPlanList().ConvertTo<rimretplansetplan, RIMRetentionPlanSetPlanList>(_dataSourceName);
		}

		public RetentionStatus GetStatusByFolderID(long folderID)
		{
			rimretstatus retStatus = _context.GetRetentionStatusByFolderId(folderID);
			// A missing status row yields null instead of a converted object.
			return retStatus == null ? null : retStatus.ConvertTo<rimretstatus, RetentionStatus>(_dataSourceName);
		}

		public void InsertRetentionStatus(RetentionStatus retStatus)
		{
			rimretstatus retentionStatus = retStatus.As<RetentionStatus, rimretstatus>();
			_context.SaveRetentionStatus(retentionStatus);
		}

		public void UpdateRetentionStatus(RetentionStatus retStatus)
		{
			rimretstatus retentionStatus = retStatus.As<RetentionStatus, rimretstatus>();

			// The folder ID is passed separately as the key that identifies the row to update.
			_context.UpdateRetentionStatus(retentionStatus, retStatus.FolderID);
		}

		public DateTime GetFiscalYear()
		{
			DateTime retVal;
			// The setting must match MM-dd-yyyy exactly under the invariant culture; for example,
			// "06-30-2010" parses to June 30, 2010.
			if (!DateTime.TryParseExact(_recordsCache.GetSystemSettings(_dataSourceName)["RIMFiscalYear"],
				"MM-dd-yyyy", CultureInfo.InvariantCulture, DateTimeStyles.None, out retVal))
			{
				// Any value not in that format falls back to this fixed date.
				retVal = new DateTime(2005, 12, 31);
			}
			return retVal;
		}

		public void AddDocumentLocksForFolder(Folder folder, long usernum)
		{
			// The using block disposes the document results after enumerating them, and each
			// document gets its own lock row.
			using (DocumentResults docs = folder.GetDocuments())
			{
				foreach (Document doc in docs)
				{
					AddDocumentLockForFolder(doc.ID, folder, usernum);
				}
			}
		}

		public void AddDocumentLockForFolder(Document doc, Folder folder, long usernum)
		{
			AddDocumentLockForFolder(doc.ID, folder, usernum);
		}

		public void RemoveDocumentLockForFolder(Document doc, Folder folder, long usernum)
		{
			RemoveDocumentLockForFolder(doc.ID, folder.ID);
		}

		public void DropDocumentLocksForFolder(long lOBFolderNum)
		{
			_context.DeleteDocumentLockByFolderId(lOBFolderNum);
		}

		/// <summary>
		/// The lock time comes from the database clock rather than the local machine, and the
		/// reason is always RIM.
		/// </summary>
		public void AddDocumentLockForFolder(long docId, Folder folder, long usernum)
		{
			doclock docLock = new doclock();
			docLock.usernum = usernum;
			docLock.foldernum = folder.ID;
			docLock.datelocked = _context.GetDatabaseTime();
			docLock.itemnum = docId;
			docLock.lockreason = (int)Meldanix.Core.Document.DocumentLockReason.RIM;
			_context.SaveDocumentLocks(docLock);
		}

		public void RemoveDocumentLockForFolder(long docId, long folderId)
		{
			// The context takes the folder ID first and the item number second.
			_context.DeleteDocumentLockByFolderIdAndItemNum(folderId, docId);
		}
	}

	public class RecordsCache
	{
		/// <summary>
		/// Virtual, so a subclass can supply settings without going through the static
		/// SystemSettings call.
		/// </summary>
		public virtual SystemSettingsList GetSystemSettings(string dataSourceName)
		{
			return SystemSettings.GetSystemSettings(dataSourceName);
		}
	}
}
