/*
 * Provides the database reads and writes behind the conversion framework, over one
 * DatabaseContext. Most statements are built once as static queries, and their Value placeholders
 * are bound positionally from the arguments passed to Execute. A document moves between the
 * document queue (tpcfdocqueue) and the failure queue (tpcffailqueue), with per-item error records
 * in tpcfdocerrors. MoveDocumentToFailureQueue and RequeueFromFailureQueue each make that move
 * inside a transaction. The tpcfqueuestatus row acts as a lock through compare-and-set updates,
 * and it also stores the priority/itemnum cursor that GetNextQueuedDocuments uses to page through
 * the queue. Plugin, file-identifier, processor-log and scheduler-task lookups are thin wrappers
 * over single queries.
 */
using Meldanix.Common.Core.Model.PlatterManagement;
using Meldanix.Common.Core.Scheduler.PlatterManagement;
using Meldanix.ConversionFrameworkPluginInterface;
using Meldanix.Core.PlatterManagement.ConversionDiskGroups.QueueProcessing;
using Meldanix.Data;
using Meldanix.Data.DynamicQuery;
using Meldanix.Data.Exceptions;
using Meldanix.Data.StaticQuery;
using Meldanix.PlatterManagement;
using Meldanix.PlatterManagement.DataObjects;
using FenteLor;
using Meldanix.ServiceModel;
using Meldanix.ThirdPartyConversionFramework.Common.Interfaces;
using Meldanix.Types;
using System;
using System.Collections.Generic;
using System.Linq;
using DynamicSelect = Meldanix.Data.DynamicQuery.Select;
using Select = Meldanix.Data.StaticQuery.Select;

namespace Meldanix.Core.PlatterManagement.ConversionDiskGroups
{
	/// <summary>
	/// One instance wraps one DatabaseContext and keeps one cached paging query, so instances share
	/// nothing beyond the static query objects. Every method runs against the context given to the
	/// constructor, and methods that open transactions use that same context.
	/// </summary>
	internal class ConversionFrameworkDataAccess : IF3FailureHandlerDataAccess, IFileIdentifierMigrationDataAccess, ICrawlerLogDataAccess, IStoreResultsDataAccess, IConversionFileFinderDataAccess, IF3ProcessingQueueDataAccess, IPluginDataAccess, IQueueStatusLockDataAccess, IQueuedDocumentProviderDataAccess, IAdHocLocalF3ConversionExecutorDataAccess, IF3FailedDocumentProcessorDataAccess
	{
		#region Queries

		static IQuery _getServerQuery = Select
			.From<tpcfserver>()
			.EndQuery;

		static IQuery _getSettingsQuery = Select
			.From<tpcfsettings>()
			.EndQuery;

		/// <summary>
		/// Only the item number is bound. RemoveDocumentFromQueue runs this, and
		/// RemoveDocumentFromDocQueue runs the equivalent _deleteDocumentFromDocQueue, so both
		/// remove every queue row for the item.
		/// </summary>
		static IModifierQuery<tpcfdocqueue> _deleteFromQueueQuery = Delete<tpcfdocqueue>
			.Where.Column(tpcfdocqueue.Columns.ITEMNUM).Equals.Value
			.EndQuery;

		static IQuery _getPluginQuery = Select
			.From<tpcfplugin>()
			.Where.Column(tpcfplugin.Columns.TPCFPLUGINNUM).Equals.Value
			.EndQuery;

		/// <summary>
		/// The disk group number is bound first and the plugin type second, which is the order
		/// GetConversionPluginForDiskGroup and GetFileAccessPluginForDiskGroup pass them.
		/// </summary>
		static IQuery _getPluginForDGQuery = Select
			.From<tpcfplugin>()
			.Where.Column(tpcfplugin.Columns.DISKGROUPNUM).Equals.Value
			.And.Column(tpcfplugin.Columns.PLUGINTYPE).Equals.Value
			.EndQuery;

		static IQuery _getPluginParamsQuery = Select
			.From<tpcfpluginparam>()
			.Where.Column(tpcfpluginparam.Columns.TPCFPLUGINNUM).Equals.Value
			.EndQuery;

		/// <summary>
		/// Rows come back ordered by revision and then by page, so a caller sees each revision's
		/// identifiers together and in page order.
		/// </summary>
		static IQuery _getFileIdentifiersForDocumentQuery = Select
			.From<tpcffileidentifier>()
			.Where.Column(tpcffileidentifier.Columns.ITEMNUM).Equals.Value
			.OrderAscendingBy.Column(tpcffileidentifier.Columns.DOCREVNUM)
			.OrderAscendingBy.Column(tpcffileidentifier.Columns.ITEMPAGENUM)
			.EndQuery;

		/// <summary>
		/// The placeholder file type is fixed in the statement, so only the item number is bound,
		/// and real renditions of the same item are left in place.
		/// </summary>
		static IModifierQuery<itemdatapage> _deleteIDPPlaceholdersQuery = Delete<itemdatapage>
			.Where.Column(itemdatapage.Columns.ITEMNUM).Equals.Value.And.Column(itemdatapage.Columns.FILETYPENUM).Equals.ConstantValue((long)FileTypes.PlaceholderFile)
			.EndQuery;
		/// <summary>
		/// Placeholders bind in statement order: the new FILEPATH from SET first, then itemnum,
		/// docrevnum, filetypenum, diskgroupnum and the old FILEPATH. Matching on the old path
		/// means only a row that still holds that path is renamed.
		/// </summary>
		static IModifierQuery<itemdatapage> _updateItemDataPageTempFileName = Update<itemdatapage>
			.Set.Column(itemdatapage.Columns.FILEPATH).Equals.Value
			.Where.Column(itemdatapage.Columns.ITEMNUM).Equals.Value.And.Column(itemdatapage.Columns.DOCREVNUM).Equals.Value
				.And.Column(itemdatapage.Columns.FILETYPENUM).Equals.Value.And.Column(itemdatapage.Columns.DISKGROUPNUM).Equals.Value
				.And.Column(itemdatapage.Columns.FILEPATH).Equals.Value
			.EndQuery;

		/// <summary>
		/// Returns one row per distinct (revision, file type) combination found in the item's
		/// pages, not one row per page.
		/// </summary>
		static IQuery _getDistinctRevisionRenditionPairsForDocumentQuery = Select
			.Distinct.Columns(itemdatapage.Columns.DOCREVNUM, itemdatapage.Columns.FILETYPENUM).From<itemdatapage>()
			.Where.Column(itemdatapage.Columns.ITEMNUM).Equals.Value
			.EndQuery;

		/// <summary>
		/// Selects disk groups of the conversion type whose FLAGS include the F3MonitoringEnabled
		/// bit. A conversion group without that bit is not returned.
		/// </summary>
		static IQuery _getDistinctConversionDGNums = Select
			.Distinct.Columns(diskgroup.Columns.DISKGROUPNUM).From<diskgroup>()
			.Where.Column(diskgroup.Columns.DISKGROUPTYPE).Equals.ConstantValue((long)DiskGroupType.ConversionDiskGroup)
			.And.Column(diskgroup.Columns.FLAGS).HasFlagSet.ConstantValue((long)DiskGroupFlags.F3MonitoringEnabled)
			.EndQuery;

		static IQuery _getPriorityForQueuedDocument = Select
			.Columns(tpcfdocqueue.Columns.PRIORITY).From<tpcfdocqueue>()
			.Where.Column(tpcfdocqueue.Columns.ITEMNUM).Equals.Value
			.EndQuery;

		static IQuery _getPrimaryDocQuery = Select
			.From<tpcfdocrelation>()
			.Where.Column(tpcfdocrelation.Columns.CHILDITEMNUM).Equals.Value
			.EndQuery;

		static IQuery _getAuxDocumentsQuery = Select
			.From<tpcfdocrelation>()
			.Where.Column(tpcfdocrelation.Columns.ITEMNUM).Equals.Value
			.OrderAscendingBy.Column(tpcfdocrelation.Columns.CHILDORDER)
			.EndQuery;

		/// <summary>
		/// The left outer join keeps disk groups with no queued documents, so for those groups the
		/// ITEMNUM count is taken over null join columns.
		/// </summary>
		static IQuery _getUnconvertedDocsCountByDiskGroup = Select
			.Columns(diskgroup.Columns.All, tpcfdocqueue.Columns.DISKGROUPNUM, tpcfdocqueue.Columns.ITEMNUM.SQLCountOf())
			.From<diskgroup>().LeftOuterJoin<tpcfdocqueue>().On.Column(diskgroup.Columns.DISKGROUPNUM).Equals.Column(tpcfdocqueue.Columns.DISKGROUPNUM)
			.EndQuery;

		/// <summary>
		/// Sums DOCSPROCESSED over log rows whose LOGDATE is at or after the bound date.
		/// GetConversionProcessorStats runs it once for each time window.
		/// </summary>
		static IQuery _getDocsProcessedAfterDateQuery = Select
			.Columns(tpcfprocessorlog.Columns.DOCSPROCESSED.SQLSumOf())
			.From<tpcfprocessorlog>()
			.Where.Column(tpcfprocessorlog.Columns.LOGDATE).GreaterThanEquals.Value
			.EndQuery;

		static IQuery _getDocsProcessedAllTimeQuery = Select
			.Columns(tpcfprocessorlog.Columns.DOCSPROCESSED.SQLSumOf())
			.From<tpcfprocessorlog>()
			.EndQuery;

		static IQuery _getAllUnconvertedDocsCount = Select
			.Columns(tpcfdocqueue.Columns.ITEMNUM.SQLCountOf())
			.From<tpcfdocqueue>()
			.EndQuery;

		/// <summary>
		/// The comparison is strict, so a failure added exactly at the bound date is not counted.
		/// </summary>
		static IQuery _getFailedDocsBeforeDateCount = Select
			.Columns(tpcffailqueue.Columns.ITEMNUM.SQLCountOf())
			.From<tpcffailqueue>()
			.Where.Column(tpcffailqueue.Columns.DATEADDED).LessThan.Value
			.EndQuery;

		/// <summary>
		/// Sorting ascending by LOGDATE and capping at one row yields the earliest log entry, if
		/// there is one.
		/// </summary>
		static IQuery _getFirstCrawlerLogDate = Select
			.From<tpcfprocessorlog>()
			.Where.MAXROWCOUNT(1)
			.OrderAscendingBy.Column(tpcfprocessorlog.Columns.LOGDATE)
			.EndQuery;

		static IQuery _getSchedulerTask = Select
			.From<tpcfschedulertask>()
				.Where.Column(tpcfschedulertask.Columns.SCHEDTASKNUM).Equals.Value
			.EndQuery;

		/// <summary>
		/// Only FLAGS is changed. The flags value is bound first and the task number second.
		/// </summary>
		static IModifierQuery<tpcfschedulertask> _updateSchedulerTask = Update<tpcfschedulertask>
			.Set.Column(tpcfschedulertask.Columns.FLAGS).Equals.Value
			.Where.Column(tpcfschedulertask.Columns.SCHEDTASKNUM).Equals.Value
			.EndQuery;

		static IModifierQuery<tpcfschedulertask> _deleteSchedulerTask = Delete<tpcfschedulertask>
			.Where.Column(tpcfschedulertask.Columns.SCHEDTASKNUM).Equals.Value
			.EndQuery;

		static IModifierQuery<revnotetable> _deleteRevNoteTableEntriesQuery = Delete<revnotetable>
			.Where.Column(revnotetable.Columns.ITEMNUM).Equals.Value
			.EndQuery;

		/// <summary>
		/// ERRORCOUNT is incremented inside the statement (ThisColumn plus 1), so no read is needed
		/// to compute the new count. Placeholders bind as date, message, class, code and then
		/// itemnum.
		/// </summary>
		static IModifierQuery<tpcfdocerrors> _updateDocErrorsForNewError =
			Update<tpcfdocerrors>
			.Set.Column(tpcfdocerrors.Columns.LASTERRORDATE).Equals.Value
				.Column(tpcfdocerrors.Columns.LASTERRORMESSAGE).Equals.Value
				.Column(tpcfdocerrors.Columns.LASTERRORCLASS).Equals.Value
				.Column(tpcfdocerrors.Columns.LASTERRORCODE).Equals.Value
				.Column(tpcfdocerrors.Columns.ERRORCOUNT).Equals.ThisColumn.Plus.ConstantValue(1)
			.Where.Column(tpcfdocerrors.Columns.ITEMNUM).Equals.Value
			.EndQuery;

		static IQuery _getDocErrorsForItemNum = Select
			.From<tpcfdocerrors>()
			.Where.Column(tpcfdocerrors.Columns.ITEMNUM).Equals.Value
			.EndQuery;

		static IQuery _getDocQueueForItemNum = Select
			.From<tpcfdocqueue>()
			.Where.Column(tpcfdocqueue.Columns.ITEMNUM).Equals.Value
			.EndQuery;

		static IQuery _getFailQueueForItemNum = Select
			.From<tpcffailqueue>()
			.Where.Column(tpcffailqueue.Columns.ITEMNUM).Equals.Value
			.EndQuery;

		static IModifierQuery<tpcffailqueue> _deleteFailQueueForItemNum = Delete<tpcffailqueue>
			.Where.Column(tpcffailqueue.Columns.ITEMNUM).Equals.Value
			.EndQuery;

		static IModifierQuery<tpcfdocerrors> _deleteDocErrorForItemNum = Delete<tpcfdocerrors>
			.Where.Column(tpcfdocerrors.Columns.ITEMNUM).Equals.Value
			.EndQuery;

		/// <summary>
		/// The inner join limits the result to error records whose item is still in the failure
		/// queue and whose last error is strictly older than the bound date.
		/// </summary>
		static IQuery _getOldDocErrorsRows = Select
			.From<tpcfdocerrors>().InnerJoin<tpcffailqueue>().On.Column(tpcfdocerrors.Columns.ITEMNUM).Equals.Column(tpcffailqueue.Columns.ITEMNUM)
			.Where.Column(tpcfdocerrors.Columns.LASTERRORDATE).LessThan.Value
			.EndQuery;

		static IQuery _getFailQueueRows = Select
			.Columns(tpcffailqueue.Columns.ITEMNUM)
			.From<tpcffailqueue>()
			.EndQuery;

		static IModifierQuery<tpcffailqueue> _updateStoredResultsFailureStatus = Update<tpcffailqueue>
			.Set.Column(tpcffailqueue.Columns.FAILSTATUS).Equals.Value
			.Where.Column(tpcffailqueue.Columns.ITEMNUM).Equals.Value
			.EndQuery;

		static IModifierQuery<tpcfdocqueue> _deleteDocumentFromDocQueue = Delete<tpcfdocqueue>
			.Where.Column(tpcfdocqueue.Columns.ITEMNUM).Equals.Value
			.EndQuery;

		static IQuery _getFileTypeNumsByDocId = Select
			.Columns(itemdatapage.Columns.FILETYPENUM)
			.From<itemdatapage>()
			.Where.Column(itemdatapage.Columns.ITEMNUM).Equals.Value
			.EndQuery;

		/// <summary>
		/// This is a compare-and-set. The row moves to InProgress only while it is NotInProgress,
		/// so when two callers race, only one sees a nonzero affected-row count.
		/// </summary>
		static IModifierQuery _setQueueStatusInProgress = Update<tpcfqueuestatus>
			.Set.Column(tpcfqueuestatus.Columns.QUEUESTATUS).Equals.ConstantValue((int)QueueStatusValue.InProgress)
			.Where.Column(tpcfqueuestatus.Columns.QUEUESTATUS).Equals.ConstantValue((int)QueueStatusValue.NotInProgress)
			.EndQuery;

		/// <summary>
		/// This is the reverse transition. It affects rows only if they are currently InProgress,
		/// so calling it when the lock is not held changes nothing.
		/// </summary>
		static IModifierQuery _setQueueStatusCompleted = Update<tpcfqueuestatus>
			.Set.Column(tpcfqueuestatus.Columns.QUEUESTATUS).Equals.ConstantValue((int)QueueStatusValue.NotInProgress)
			.Where.Column(tpcfqueuestatus.Columns.QUEUESTATUS).Equals.ConstantValue((int)QueueStatusValue.InProgress)
			.EndQuery;

		/// <summary>
		/// Finds status rows whose DATEADDED is strictly older than the bound time.
		/// GetStaleQueueStatus uses this to detect a lock that has been held too long.
		/// </summary>
		static IQuery _getStaleQueueStatus = Select
			.From<tpcfqueuestatus>()
			.Where.Column(tpcfqueuestatus.Columns.DATEADDED).LessThan.Value
			.EndQuery;

		static IQuery _getMaxPriorityInDocQueue = Select
			.Columns(tpcfdocqueue.Columns.PRIORITY.SQLMaxOf())
			.From<tpcfdocqueue>()
			.EndQuery;

		/// <summary>
		/// There is no Where clause, so every tpcfqueuestatus row is rewritten. LASTITEMNUM is
		/// reset to 0 so the next page starts at the beginning of LASTPRIORITY.
		/// </summary>
		static IModifierQuery _resetQueueStatus = Update<tpcfqueuestatus>
			.Set.Column(tpcfqueuestatus.Columns.DATEADDED).Equals.Value.Column(tpcfqueuestatus.Columns.LASTPRIORITY).Equals.Value
				.Column(tpcfqueuestatus.Columns.LASTITEMNUM).Equals.ConstantValue(0)
			.EndQuery;

		static IQuery _getQueueStatus = Select
			.From<tpcfqueuestatus>()
			.EndQuery;

		/// <summary>
		/// There is no Where clause, so every status row receives the cursor. The item number binds
		/// first and the priority second.
		/// </summary>
		static IModifierQuery _updateQueueStatus = Update<tpcfqueuestatus>
			.Set.Column(tpcfqueuestatus.Columns.LASTITEMNUM).Equals.Value.Column(tpcfqueuestatus.Columns.LASTPRIORITY).Equals.Value
			.EndQuery;

		/// <summary>
		/// The row cap from MAXROWCOUNT(workload) is built into the query itself rather than bound
		/// as a parameter, so a separate query object is needed for each workload. This class keeps
		/// the most recently built one.
		/// </summary>
		private class GetNextQueuedDocumentsQuery
		{
			private IQuery _cachedQuery;
			private int _cachedWorkload;

			public IQuery GetCachedQuery(int workload)
			{
				// The query is rebuilt on the first call and whenever the workload changes. For
				// example, calls with 50, 50 and 100 build the query twice, and the second call
				// reuses the first query.
				if (_cachedWorkload != workload || _cachedQuery == null)
				{
					_cachedQuery = ConstructQuery(workload);
					_cachedWorkload = workload;
				}

				return _cachedQuery;
			}

			private IQuery ConstructQuery(int workload)
			{
				// This is keyset paging. It returns rows at the same priority with an itemnum
				// above the last one, or rows at a strictly lower priority, ordered by priority
				// descending and then itemnum ascending. For example, with a last position of
				// (itemnum 40, priority 5), it returns priority-5 items after 40, then priority 4
				// and below. Rows with a priority above the last one are not returned.
				return Select
					.From<tpcfdocqueue>()
					.Where
						.MAXROWCOUNT(workload)
						.And
						.BeginScope
							.Column(tpcfdocqueue.Columns.ITEMNUM).GreaterThan.Value
							.And.Column(tpcfdocqueue.Columns.PRIORITY).Equals.Value
						.EndScope
						.Or.Column(tpcfdocqueue.Columns.PRIORITY).LessThan.Value
					.OrderDescendingBy.Column(tpcfdocqueue.Columns.PRIORITY)
					.OrderAscendingBy.Column(tpcfdocqueue.Columns.ITEMNUM)
					.EndQuery;
			}
		}

		#endregion Queries

		private readonly DatabaseContext _dbContext;
		/// <summary>
		/// The cache belongs to this instance, so a new instance builds its paging query again on
		/// first use.
		/// </summary>
		private GetNextQueuedDocumentsQuery _getNextQueuedDocumentsQuery = new GetNextQueuedDocumentsQuery();

		public ConversionFrameworkDataAccess(DatabaseContext dbContext)
		{
			_dbContext = dbContext;
		}

		#region ITPCFDataAccess

		/// <summary>
		/// SingleOrDefault yields null when tpcfserver has no rows and throws when it has more than
		/// one.
		/// </summary>
		public ConversionServer GetConversionServer()
		{
			return
				_dbContext
					.Execute(_getServerQuery)
					.Select(ado => new ConversionServer(ado.GetDataObject<tpcfserver>()))
					.SingleOrDefault();
		}

		/// <summary>
		/// As with the server row, tpcfsettings must hold at most one row: zero rows gives null,
		/// and two or more throw.
		/// </summary>
		public TPCFSettings GetSettings()
		{
			return
				_dbContext
					.Execute(_getSettingsQuery)
					.Select(ado => new TPCFSettings(ado.GetDataObject<tpcfsettings>()))
					.SingleOrDefault();
		}

		public void RemoveDocumentFromQueue(tpcfdocqueue queuedDocument)
		{
			RemoveDocumentFromQueue(queuedDocument.itemnum);
		}

		public void RemoveDocumentFromQueue(long itemnum)
		{
			_dbContext.Execute(_deleteFromQueueQuery, itemnum);
		}

		#endregion ITPCFDataAccess

		#region IPluginDataAccess

		/// <summary>
		/// Returns null when no plugin has the number.
		/// </summary>
		public PluginRecord GetPlugin(long pluginNum)
		{
			return
				_dbContext
					.Execute(_getPluginQuery, pluginNum)
					.Select(ado => new PluginRecord(ado.GetDataObject<tpcfplugin>()))
					.FirstOrDefault();
		}

		/// <summary>
		/// Returns the first conversion plugin configured for the disk group, or null when there is
		/// none. If several match, the row order decides which one is returned.
		/// </summary>
		public IConversionPluginRecord GetConversionPluginForDiskGroup(long diskGroupNum)
		{
			return
				_dbContext
					.Execute(_getPluginForDGQuery, diskGroupNum, PluginType.ConversionPlugin)
					.Select(ado => new PluginRecord(ado.GetDataObject<tpcfplugin>()))
					.FirstOrDefault();
		}

		public IConversionPluginRecord GetFileAccessPluginForDiskGroup(long diskGroupNum)
		{
			return
				_dbContext
					.Execute(_getPluginForDGQuery, diskGroupNum, PluginType.FileAccessPlugin)
					.Select(ado => new PluginRecord(ado.GetDataObject<tpcfplugin>()))
					.FirstOrDefault();
		}

		/// <summary>
		/// Each parameter record is given the context's data source name together with its row.
		/// </summary>
		public IEnumerable<global::Meldanix.ConversionFrameworkPluginInterface.IPluginParam> GetPluginParams(long pluginNum)
		{
			return
				_dbContext
					.Execute(_getPluginParamsQuery, pluginNum)
					.Select(ado => new PluginParam(_dbContext.DataSourceName, ado.GetDataObject<tpcfpluginparam>()));
		}

		#endregion IPluginDataAccess

		#region IFileIdentifierMigrationDataAccess

		public void InsertFileIdentifierEntry(FileIdentifierInfo fileIdentifierInfo)
		{
			// Copies the four identifying fields into a new tpcffileidentifier row. Nothing here
			// checks for an existing entry with the same key.
			_dbContext.Insert(new tpcffileidentifier
			{
				itemnum = fileIdentifierInfo.ItemNum,
				docrevnum = fileIdentifierInfo.RevisionNum,
				itempagenum = fileIdentifierInfo.ItemPageNum,
				filepath = fileIdentifierInfo.FilePath
			}, false);
		}

		public IEnumerable<FileIdentifier> GetFileIdentifiersForDocument(long itemNum)
		{
			return _dbContext
				.Execute(_getFileIdentifiersForDocumentQuery, itemNum)
				.Select(ado => new FileIdentifier(ado.GetDataObject<tpcffileidentifier>()));
		}

		public void RemovePlaceholderItemdatapages(long itemNum)
		{
			_dbContext
				.Execute(_deleteIDPPlaceholdersQuery, itemNum);
		}

		/// <summary>
		/// The arguments are reordered when passed to Execute so they match the placeholder order
		/// of _updateItemDataPageTempFileName, with the new name first and the old name last.
		/// </summary>
		public void UpdateItemDataPageTempFileName(long documentID, long revisionID, long fileTypeID, long diskGroupID, string oldFileName, string newFileName)
		{
			_dbContext.Execute(_updateItemDataPageTempFileName, newFileName, documentID, revisionID, fileTypeID, diskGroupID, oldFileName);
		}

		#endregion IFileIdentifierMigrationDataAccess

		#region IF3ProcessingQueueDataAccess

		public IEnumerable<(long docRevNum, long fileTypeNum)> GetDistinctRevisionRenditionPairsForDocument(long itemnum)
		{
			// Each result row is mapped to a (revision, file type) tuple taken from the same
			// itemdatapage object.
			return _dbContext.Execute(_getDistinctRevisionRenditionPairsForDocumentQuery, itemnum)
				.Select(ado => (ado.GetDataObject<itemdatapage>().docrevnum,
					ado.GetDataObject<itemdatapage>().filetypenum));
		}

		public IEnumerable<long> GetDistinctF3DiskGroupNums()
		{
			return _dbContext.Execute(_getDistinctConversionDGNums)
				.Select(ado => ado.GetDataObject<diskgroup>().diskgroupnum);
		}

		#endregion IF3PDataAccess

		#region IF3DataAccess
		public long GetPriorityForQueuedDocument(long docId)
		{
			// Returns 0 when the document has no queue row, so a missing document cannot be told
			// apart from one queued at priority 0.
			return _dbContext.Execute(_getPriorityForQueuedDocument, docId)
				.FirstOrDefault()
				?.GetDataObject<tpcfdocqueue>().priority ?? 0;
		}

		public void InsertDocRelationEntry(long itemNum, long childItemNum, int index)
		{
			_dbContext.Insert(new tpcfdocrelation
			{
				itemnum = itemNum, childitemnum = childItemNum, childorder = index
			}, false);
		}

		/// <summary>
		/// Looks up the relation row in which the given item is the child and returns the parent's
		/// itemnum. It returns 0 when the item is not a child. If the item has several parent rows,
		/// the first returned row decides the result.
		/// </summary>
		public long GetPrimaryDocument(long possibleChildItemNum)
		{
			var primaryDocEntry = _dbContext.Execute(_getPrimaryDocQuery, possibleChildItemNum)
				.Select(ado => ado.GetDataObject<tpcfdocrelation>()).FirstOrDefault();

			if (primaryDocEntry == null)
			{
				return 0;
			}

			return primaryDocEntry.itemnum;
		}

		/// <summary>
		/// Returns the item's child relations in CHILDORDER order, the same order
		/// InsertDocRelationEntry records through its index argument.
		/// </summary>
		public IEnumerable<DocRelation> GetDocRelations(long itemNum)
		{
			return _dbContext.Execute(_getAuxDocumentsQuery, itemNum).Select(ado => new DocRelation(ado.GetDataObject<tpcfdocrelation>()));
		}

		/// <summary>
		/// Every disk group row is read, and non-conversion groups are filtered out in memory
		/// afterwards. A null count becomes 0. Each kept group is turned into an element with its
		/// name, ID and count of queued documents.
		/// </summary>
		public ElementList GetUnconvertedDocsCountByDiskGroup()
		{
			var results = _dbContext.Execute(_getUnconvertedDocsCountByDiskGroup);

			var docsWithCountData = results.Select(row =>
			{
				var dg = new Diskgroup(row.GetDataObject<diskgroup>());
				var count = row.GetSqlCount(tpcfdocqueue.Columns.ITEMNUM) ?? 0;

				return (dg, count);
			});

			ElementList returnValue = new ElementList();
			returnValue.AddRange(docsWithCountData
				.Where(dgWithCount => dgWithCount.dg.IsConversionDiskGroup())
				.Select(dgWithCount => new UnconvertedDocsByDiskGroupModel(dgWithCount.dg.Name, dgWithCount.dg.ID, dgWithCount.count).BackingElement));

			return returnValue;
		}

		#endregion IF3DataAccess

		#region ICrawlerLogDataAccess

		/// <summary>
		/// The log date comes from the database's UTC time rather than this machine's clock. The
		/// duration is stored as whole milliseconds because the cast truncates, so 1234.9 ms is
		/// stored as 1234.
		/// </summary>
		public void InsertCrawlerLogEntry(CrawlerLogStatus status, long docsProcessed, long numErrors, long schedTaskNum, TimeSpan duration)
		{
			_dbContext.Insert(new tpcfprocessorlog
			{
				logdate = _dbContext.DataSourceName.GetUTCDatabaseTime(),
				status = (long)status,
				docsprocessed = docsProcessed,
				numerrors = numErrors,
				schedtasknum = schedTaskNum,
				duration = (long)duration.TotalMilliseconds
			}, false);
		}

		/// <summary>
		/// A bound equal to BelviZaEmptyTime is treated as absent. The bool is true when more than
		/// 1000 rows matched. Only the first 1000 rows are returned.
		/// </summary>
		public (ElementList, bool) GetConversionProcessorHistoryEntries(DateTime startLogDate, DateTime endLogDate)
		{
			// The query is assembled from pieces: the FROM clause first, then each optional date
			// bound, then the row cap, and the combined query is compiled once at the end.
			var whereClauses = new DynamicQuery();
			whereClauses.Add(DynamicSelect.From<tpcfprocessorlog>().End);

			// Both bounds are inclusive (>= and <=). Passing BelviZaEmptyTime for both dates reads
			// the log without any date filter.
			if (startLogDate != BelviZaEmptyTime.Value)
			{
				var minSearchDateWhereClause = (Where.Column(tpcfprocessorlog.Columns.LOGDATE).GreaterThanEquals.Value).End;
				minSearchDateWhereClause.AddParameters(startLogDate);
				whereClauses.Add(minSearchDateWhereClause);
			}

			if (endLogDate != BelviZaEmptyTime.Value)
			{
				var maxSearchDateWhereClause = (Where.Column(tpcfprocessorlog.Columns.LOGDATE).LessThanEquals.Value).End;
				maxSearchDateWhereClause.AddParameters(endLogDate);
				whereClauses.Add(maxSearchDateWhereClause);
			}

			// Limit to 1001 rows so we can determine if there are more.
			whereClauses.Add(Where.MAXROWCOUNT(1001).End);

			// For example, 1001 matching rows give 1000 elements and a true flag, while exactly
			// 1000 rows give 1000 elements and a false flag.
			var databaseResults = _dbContext.Execute(whereClauses.Compile());

			ElementList returnValue = new ElementList();
			returnValue.AddRange(databaseResults
				.Take(1000)
				.Select(row => row.GetDataObject<tpcfprocessorlog>())
				.Select(entry => new ConversionProcessorHistoryModel
				{
					DocumentsProcessed = entry.docsprocessed,
					NumberOfErrors = entry.numerrors,
					TaskID = entry.schedtasknum,
					LogDate = entry.logdate,
					Status = (CrawlerLogStatus)entry.status,
					Milliseconds = entry.duration
				}.BackingElement));

			return (returnValue, databaseResults.Count() > 1000);
		}

		/// <summary>
		/// The day, week and month windows are measured from this machine's UTC clock, and the
		/// month window is a fixed 30 days. FirstLogDate falls back to BelviZaEmptyTime when the log
		/// is empty.
		/// </summary>
		public ConversionProcessorStatsModel GetConversionProcessorStats()
		{
			//start query at yesterday's time
			DateTime lastDayDateTime = DateTime.UtcNow.AddDays(-1);
			//start query at last week's time
			DateTime lastWeekDateTime = DateTime.UtcNow.AddDays(-7);
			//start query at last month's time
			DateTime lastMonthDateTime = DateTime.UtcNow.AddDays(-30);

			ConversionProcessorStatsModel returnModel = new ConversionProcessorStatsModel();

			// The three windows overlap because each one sums every log row at or after its own
			// start, so the last-week figure includes the last-day documents.
			returnModel.LastDayDocs = Convert.ToInt64(_dbContext.Execute(_getDocsProcessedAfterDateQuery, lastDayDateTime).First()
				.GetSqlSum(tpcfprocessorlog.Columns.DOCSPROCESSED));

			returnModel.LastWeekDocs = Convert.ToInt64(_dbContext.Execute(_getDocsProcessedAfterDateQuery, lastWeekDateTime).First()
				.GetSqlSum(tpcfprocessorlog.Columns.DOCSPROCESSED));

			returnModel.LastMonthDocs = Convert.ToInt64(_dbContext.Execute(_getDocsProcessedAfterDateQuery, lastMonthDateTime).First()
				.GetSqlSum(tpcfprocessorlog.Columns.DOCSPROCESSED));

			returnModel.AllTimeDocs = Convert.ToInt64(_dbContext.Execute(_getDocsProcessedAllTimeQuery).First()
				.GetSqlSum(tpcfprocessorlog.Columns.DOCSPROCESSED));

			// RemainingDocs counts every row in the document queue, whatever its disk group or
			// priority.
			returnModel.RemainingDocs = Convert.ToInt64(_dbContext.Execute(_getAllUnconvertedDocsCount).First()
					.GetSqlCount(tpcfdocqueue.Columns.ITEMNUM));

			// FailedDocs leaves out recent failures. See GetAllFailedDocsCount for the cutoff it
			// applies.
			returnModel.FailedDocs = GetAllFailedDocsCount();

			// When the log has no rows, FirstOrDefault yields null, which is what triggers the
			// fallback to BelviZaEmptyTime on the next line.
			var firstLogDateResult = _dbContext.Execute(_getFirstCrawlerLogDate).FirstOrDefault();
			returnModel.FirstLogDate = firstLogDateResult?.GetDataObject<tpcfprocessorlog>().logdate ?? BelviZaEmptyTime.Value;

			return returnModel;
		}

		public long GetAllFailedDocsCount()
		{
			// The cutoff is the database clock minus Constants.ConversionPrefailThreshold.
			// Failures added more recently than that are not counted, and a failure added exactly
			// at the cutoff is also excluded because the query uses a strict less-than.
			DateTime maxThreshold = _dbContext.GetDatabaseDateTimeOffset().UtcDateTime - Constants.ConversionPrefailThreshold;
			return GetAllFailDocsBeforeDateCount(maxThreshold);
		}

		public long GetAllFailDocsBeforeDateCount(DateTime endDateTime)
		{
			return Convert.ToInt64(_dbContext.Execute(_getFailedDocsBeforeDateCount, endDateTime).First()
					.GetSqlCount(tpcffailqueue.Columns.ITEMNUM));
		}

		/// <summary>
		/// Returns up to 1000 failed documents together with the total number matching the same
		/// filters. A null filter argument means that filter is not applied. The rows and the count
		/// come from two separate queries, so the count can differ from the rows if the queues
		/// change between them.
		/// </summary>
		public (ElementList Documents, long TotalResultCount) GetFailedDocuments(
			long? diskGroupNum, DateTime? lastErrorDateStart, DateTime? lastErrorDateEnd,
			long? batchNum, ErrorClass? errorClass, long? errorCode, F3FailureStatus? failureStatus, DateTime? dateAdded)
		{
			var returnValueData = new ElementList();
			var query = ConstructFailedDocsColumnsQuery(diskGroupNum, lastErrorDateStart, lastErrorDateEnd,
				batchNum, errorClass, errorCode, failureStatus, dateAdded);
			var results = _dbContext.Execute(query.Compile()).ToList();

			// tpcfdocerrors comes from a left outer join and may be null, so its fields fall back
			// to class 0, code 0, BelviZaEmptyTime and an empty message. The itemdata and
			// diskgroup objects come from inner joins.
			returnValueData.AddRange(results
				.Select(ado => (ado.GetDataObject<tpcffailqueue>(),
					ado.GetDataObject<tpcfdocerrors>(),
					ado.GetDataObject<FenteLor.itemdata>(),
					ado.GetDataObject<diskgroup>()))
				.Select(data => new ConversionFailedDocumentModel
				{
					BatchNum = data.Item3.batchnum,
					DiskGroupName = data.Item4.diskgroupname,
					DiskGroupNum = data.Item4.diskgroupnum,
					ItemNum = data.Item1.itemnum,
					LastErrorClass = (ErrorClass)(data.Item2?.lasterrorclass ?? 0),
					LastErrorCode = data.Item2?.lasterrorcode ?? 0,
					LastErrorDate = data.Item2?.lasterrordate ?? BelviZaEmptyTime.Value,
					LastErrorMessage = data.Item2?.lasterrormessage ?? ""
				}.BackingElement));

			// The count query is built from the same body as the column query, so it applies the
			// same joins and filters but has no 1000-row cap.
			var totalCountData = _dbContext.Execute(ConstructFailedDocsCountQuery(diskGroupNum, lastErrorDateStart, lastErrorDateEnd,
				batchNum, errorClass, errorCode, failureStatus, dateAdded).Compile()).First();
			var totalCount = totalCountData.GetSqlCount(tpcffailqueue.Columns.ITEMNUM) ?? 0;
			return (returnValueData, totalCount);
		}

		/// <summary>
		/// The shared body supplies the joins and filters, and this method adds the column list,
		/// the 1000-row cap and a descending ordering by last error date and then itemnum.
		/// </summary>
		private DynamicQuery ConstructFailedDocsColumnsQuery(
			long? diskGroupNum, DateTime? lastErrorDateStart, DateTime? lastErrorDateEnd,
			long? batchNum, ErrorClass? errorClass, long? errorCode, F3FailureStatus? failureStatus, DateTime? dateAdded)
		{
			var query = ConstructFailedDocsQueryBody(diskGroupNum, lastErrorDateStart, lastErrorDateEnd,
				batchNum, errorClass, errorCode, failureStatus, dateAdded);

			var selectClause = DynamicSelect
				.Columns(tpcffailqueue.Columns.All, tpcfdocerrors.Columns.All,
					diskgroup.Columns.DISKGROUPNUM, diskgroup.Columns.DISKGROUPNAME, itemdata.Columns.BATCHNUM)
				.From<tpcffailqueue>()
				.End;
			query.Add(selectClause);

			query.Add((Where.MAXROWCOUNT(1000)).End);

			// use an ordering that puts errors at the top and gives us an ordering
			// within those that will be deterministic for pagination
			query.Add(Order.DescendingBy.Column(tpcfdocerrors.Columns.LASTERRORDATE).End);
			query.Add(Order.DescendingBy.Column(tpcfdocerrors.Columns.ITEMNUM).End);

			return query;
		}

		/// <summary>
		/// The count query uses only the shared body and a COUNT column, with no ordering and no
		/// cap.
		/// </summary>
		private DynamicQuery ConstructFailedDocsCountQuery(
			long? diskGroupNum, DateTime? lastErrorDateStart, DateTime? lastErrorDateEnd,
			long? batchNum, ErrorClass? errorClass, long? errorCode, F3FailureStatus? failureStatus, DateTime? dateAdded)
		{
			var query = ConstructFailedDocsQueryBody(diskGroupNum, lastErrorDateStart, lastErrorDateEnd,
				batchNum, errorClass, errorCode, failureStatus, dateAdded);

			var selectClause = DynamicSelect
				.Columns(tpcffailqueue.Columns.ITEMNUM.SQLCountOf())
				.From<tpcffailqueue>()
				.End;
			query.Add(selectClause);

			return query;
		}

		/// <summary>
		/// This body is shared by the listing, the count and RequeueFilteredDocuments, so a change
		/// here affects all three. Each filter clause is added only when its argument has a value.
		/// </summary>
		private DynamicQuery ConstructFailedDocsQueryBody(
			long? diskGroupNum, DateTime? lastErrorDateStart, DateTime? lastErrorDateEnd,
			long? batchNum, ErrorClass? errorClass, long? errorCode, F3FailureStatus? failureStatus, DateTime? dateAdded)
		{
			var query = new DynamicQuery();

			// The left join keeps failures that have no error record. The inner joins below drop
			// failures whose item or disk group row is missing.
			var joinToErrorsClause = LeftOuterJoin.With<tpcfdocerrors>()
				.On.Column(tpcffailqueue.Columns.ITEMNUM).Equals.Column(tpcfdocerrors.Columns.ITEMNUM)
				.End;
			query.Add(joinToErrorsClause);

			var joinToItemDataClause = InnerJoin.With<itemdata>()
				.On.Column(tpcffailqueue.Columns.ITEMNUM).Equals.Column(itemdata.Columns.ITEMNUM)
				.End;
			query.Add(joinToItemDataClause);

			var joinToDiskGroupClause = InnerJoin.With<diskgroup>()
				.On.Column(tpcffailqueue.Columns.DISKGROUPNUM).Equals.Column(diskgroup.Columns.DISKGROUPNUM)
				.End;
			query.Add(joinToDiskGroupClause);

			if (diskGroupNum.HasValue)
			{
				var whereDGNumClause = (Where.Column(tpcffailqueue.Columns.DISKGROUPNUM).Equals.Value).End;
				whereDGNumClause.AddParameters(diskGroupNum.Value);
				query.Add(whereDGNumClause);
			}

			// Both error-date filters compare the joined error row, so when either is given,
			// failures without an error record drop out, because comparisons against null columns
			// fail in SQL.
			if (lastErrorDateStart.HasValue)
			{
				var whereStartDateClause = (Where.Column(tpcfdocerrors.Columns.LASTERRORDATE).GreaterThanEquals.Value).End;
				whereStartDateClause.AddParameters(lastErrorDateStart.Value);
				query.Add(whereStartDateClause);
			}

			if (lastErrorDateEnd.HasValue)
			{
				var whereEndDateClause = (Where.Column(tpcfdocerrors.Columns.LASTERRORDATE).LessThanEquals.Value).End;
				whereEndDateClause.AddParameters(lastErrorDateEnd.Value);
				query.Add(whereEndDateClause);
			}

			if (batchNum.HasValue)
			{
				var whereBatchNumClause = (Where.Column(itemdata.Columns.BATCHNUM).Equals.Value).End;
				whereBatchNumClause.AddParameters(batchNum.Value);
				query.Add(whereBatchNumClause);
			}

			if (errorClass.HasValue)
			{
				var whereErrorClassClause = (Where.Column(tpcfdocerrors.Columns.LASTERRORCLASS).Equals.Value).End;
				whereErrorClassClause.AddParameters(errorClass.Value);
				query.Add(whereErrorClassClause);
			}

			if (errorCode.HasValue)
			{
				var whereErrorCodeClause = (Where.Column(tpcfdocerrors.Columns.LASTERRORCODE).Equals.Value).End;
				whereErrorCodeClause.AddParameters(errorCode.Value);
				query.Add(whereErrorCodeClause);
			}

			if (failureStatus.HasValue)
			{
				var whereFailStatusClause = (Where.Column(tpcffailqueue.Columns.FAILSTATUS).Equals.Value).End;
				whereFailStatusClause.AddParameters(failureStatus.Value);
				query.Add(whereFailStatusClause);
			}

			// dateAdded acts as an inclusive upper bound on when the failure was queued, not as an
			// exact match.
			if (dateAdded.HasValue)
			{
				var whereDateAddedClause = (Where.Column(tpcffailqueue.Columns.DATEADDED).LessThanEquals.Value).End;
				whereDateAddedClause.AddParameters(dateAdded.Value);
				query.Add(whereDateAddedClause);
			}

			return query;
		}

		/// <summary>
		/// Returns null when no configuration row exists for the task number.
		/// </summary>
		public ConversionDGMigrationTaskConfiguration GetSchedulerTaskConfiguration(long schedTaskNum)
		{
			var taskConfig = _dbContext.Execute(_getSchedulerTask, schedTaskNum).FirstOrDefault()
				?.GetDataObject<tpcfschedulertask>();

			if (taskConfig == null)
			{
				// task has not run yet, return so the caller can insert the
				// default configuration
				return null;
			}

			return new ConversionDGMigrationTaskConfiguration(taskConfig);
		}

		/// <summary>
		/// Flags is overwritten with AutoCommit rather than combined with it, so any other flag the
		/// caller set is lost. An existing row has only FLAGS updated. The other configuration
		/// fields are written only when a new row is inserted with the task number.
		/// </summary>
		public void UpdateSchedulerTaskConfiguration(long taskID, ConversionDGMigrationTaskConfiguration configuration)
		{
			// Always set the auto-commit flag in any update
			// to the task configuration
			configuration.Flags = ConversionDGMigrationTaskFlags.AutoCommit;

			// The existence check and the write run inside one transaction, and both go through
			// the same context.
			using (var transaction = _dbContext.BeginTransaction())
			{
				if (GetSchedulerTaskConfiguration(taskID) != null)
				{
					_dbContext.Execute(_updateSchedulerTask, configuration.Flags, taskID);
				}
				else
				{
					configuration.DataObject.schedtasknum = taskID;
					_dbContext.Insert(configuration.DataObject, false);
				}

				transaction.Commit();
			}
		}

		public void DeleteSchedulerTaskConfiguration(long taskID)
		{
			_dbContext.Execute(_deleteSchedulerTask, taskID);
		}

		public void DeleteRevNoteTableEntries(long itemNum)
		{
			_dbContext.Execute(_deleteRevNoteTableEntriesQuery, itemNum);
		}

		/// <summary>
		/// This is an upsert that tries the insert first. A new record starts with ErrorCount 1. If
		/// the insert fails, the count is incremented in place, and the row is read back so the
		/// returned record carries the stored count: a third error for the same item returns
		/// ErrorCount 3.
		/// </summary>
		public DocErrorsRecord InsertOrUpdateDocErrors(long itemNum, string errorMessage, ErrorClass errorClass, long errorCode)
		{
			var utcDate = _dbContext.DataSourceName.GetUTCDatabaseTime();

			var docErrorsRecord = new DocErrorsRecord
			{
				ItemNum = itemNum,
				ErrorCount = 1,
				LastErrorDate = utcDate,
				LastErrorMessage = errorMessage,
				LastErrorClass = errorClass,
				LastErrorCode = errorCode
			};

			if (!InsertDocErrorsRecord(docErrorsRecord)) // insert likely to fail due to already existing record
			{
				// Anything other than exactly one affected row is treated as an error.
				if (_dbContext.Execute(_updateDocErrorsForNewError, utcDate, errorMessage, errorClass, errorCode, itemNum) != 1)
				{
					throw new Exception($"Unable to insert or update tpcfdocerrors record for itemnum {itemNum}");
				}

				var dataObj =
					_dbContext.Execute(_getDocErrorsForItemNum, itemNum).FirstOrDefault()
						?.GetDataObject<tpcfdocerrors>();
				if (dataObj == null)
				{
					throw new Exception($"Unable to query tpcfdocerrors record for itemnum {itemNum}");
				}

				docErrorsRecord = new DocErrorsRecord(dataObj);
			}

			return docErrorsRecord;
		}

		/// <summary>
		/// Only a DatabaseException is turned into false. If Insert returns false, the plain
		/// Exception thrown here is not a DatabaseException, so it propagates out of
		/// InsertOrUpdateDocErrors.
		/// </summary>
		private bool InsertDocErrorsRecord(DocErrorsRecord record)
		{
			try
			{
				if (!_dbContext.Insert(record.DataObject, false))
				{
					throw new Exception($"DatabaseContext.Insert returned false for tpcfdocerrors for itemnum {record.ItemNum}.");
				}

				return true;
			}
			catch (DatabaseException)
			{
				// already exists, need to update it to get a lock
				return false;
			}
		}

		#endregion ICrawlerLogDataAccess

		#region IStoreResultsDataAccess

		public tpcffailqueue GetFailQueueForItemNum(long itemNum)
		{
			return _dbContext.Execute(_getFailQueueForItemNum, itemNum).FirstOrDefault()?.GetDataObject<tpcffailqueue>();
		}

		/// <summary>
		/// Returns false when the item is not in the document queue but is already in the failure
		/// queue. It throws when the item is in neither. The queue row is read before the
		/// transaction starts, and its disk group and priority are copied into the failure row.
		/// FAILSTATUS is not set here.
		/// </summary>
		public bool MoveDocumentToFailureQueue(long itemNum)
		{
			var queueRecord = _dbContext.Execute(_getDocQueueForItemNum, itemNum).FirstOrDefault()
				?.GetDataObject<tpcfdocqueue>();
			if (queueRecord == null)
			{
				if (_dbContext.Execute(_getFailQueueForItemNum, itemNum).FirstOrDefault()?.GetDataObject<tpcffailqueue>() != null)
				{
					// already failed for some other reason, this is OK since we are just trying
					// to move the item from the docque onto the failqueue.
					// However, there should never be multiple results per item in the docqueue.
					return false;
				}

				// We should never attempt a move from the Document Queue to the Failure Queue when the
				// item is not in the Document Queue at all.
				throw new Exception($"tpcfdocqueue entry not found for itemnum {itemNum}");
			}

			// The delete and the insert share one transaction, so the item is not left missing
			// from both queues when the commit is not reached.
			using (var transaction = _dbContext.BeginTransaction())
			{
				RemoveDocumentFromQueue(itemNum);
				_dbContext.Insert(new tpcffailqueue
				{
					itemnum = itemNum,
					diskgroupnum = queueRecord.diskgroupnum,
					priority = queueRecord.priority,
					dateadded = _dbContext.GetDatabaseDateTimeOffset().UtcDateTime
				}, false);
				transaction.Commit();

				return true;
			}
		}

		/// <summary>
		/// These two deletes are not wrapped in a transaction. Missing rows are not an error.
		/// </summary>
		public void RemoveFailureInfoForItemnum(long itemNum)
		{
			_dbContext.Execute(_deleteFailQueueForItemNum, itemNum);
			_dbContext.Execute(_deleteDocErrorForItemNum, itemNum);
		}

		/// <summary>
		/// Throws if the item is not in the failure queue. For FailedPartialConvert items, the
		/// requeue is refused and false is returned as soon as any page has a file type other than
		/// the placeholder. For example, an item with only placeholder pages goes ahead, while one
		/// with a single real rendition is skipped. Otherwise the method returns true, even when
		/// the item was already in the document queue.
		/// </summary>
		public bool RequeueFromFailureQueue(long itemNum, IPMLogger logger)
		{
			var failqueueRecord = _dbContext.Execute(_getFailQueueForItemNum, itemNum).FirstOrDefault()
				?.GetDataObject<tpcffailqueue>();
			if (failqueueRecord == null)
			{
				throw new Exception($"tpcffailqueue entry not found for itemnum {itemNum}");
			}

			if (failqueueRecord.failstatus == (long)F3FailureStatus.FailedPartialConvert)
			{
				//Permit re-queuing of F3 partial failures only when and if the document
				//in question has been fully converted by other means.
				foreach (long ftNode in GetFileTypeNumsByDocId(itemNum))
				{
					if (ftNode != (long)FileTypes.PlaceholderFile) // Placeholder FT. Added by F3.
					{
						logger.LogMessage($"Skipping the requeue of document {itemNum}, because it was partially converted.");
						return false;
					}
				}
			}

			// The failure row, the error record and any needed queue insert are changed in one
			// transaction. A re-queued item takes its disk group and priority from the failure
			// row.
			using (var transaction = _dbContext.BeginTransaction())
			{
				_dbContext.Execute(_deleteFailQueueForItemNum, itemNum);
				var docQueueRecord =
				_dbContext.Execute(_getDocQueueForItemNum, itemNum).FirstOrDefault()?.GetDataObject<tpcfdocqueue>();
				if (docQueueRecord == null)
				{
					_dbContext.Insert(new tpcfdocqueue
					{
						itemnum = itemNum,
						diskgroupnum = failqueueRecord.diskgroupnum,
						priority = failqueueRecord.priority
					}, false);
				}
				else
				{
					logger.LogMessage($"Document {itemNum} was already in the conversion document queue.");
				}

				_dbContext.Execute(_deleteDocErrorForItemNum, itemNum);

				transaction.Commit();
			}

			return true;
		}

		public long RequeueOldFailedDocuments(long daysUntilReprocess, System.Threading.CancellationToken cancelToken, IPMLogger logger)
		{
			// The cutoff uses the database's UTC time. For example, with daysUntilReprocess set to
			// 7, error records last updated more than seven days ago are retried.
			DateTime prefailRetryTime = _dbContext.DataSourceName.GetUTCDatabaseTime().AddDays(-daysUntilReprocess);

			long success = 0;

			using (var failResults = _dbContext.ExecuteDataReader(_getOldDocErrorsRows, prefailRetryTime))
			{
				foreach (var dataObjects in failResults)
				{
					// Cancellation is checked before each row, so the item being processed when
					// cancellation is requested still finishes.
					if (cancelToken.IsCancellationRequested)
					{
						break;
					}

					tpcfdocerrors errDataObj = dataObjects.GetDataObject<tpcfdocerrors>();
					// Any exception for one item is swallowed, and that item is simply not counted
					// as a success.
					try
					{
						if (RequeueFromFailureQueue(errDataObj.itemnum, logger))
						{
							success++;
						}
					}
					catch (Exception)
					{
						// Continue on to the next queue item
					}
				}
			}

			return success;
		}

		/// <summary>
		/// Every row read counts toward the total, including the row on which cancellation is
		/// noticed. For example, with cancellation seen on the fourth row after three successes,
		/// the result is (3, 1) even though the fourth item was not attempted.
		/// </summary>
		public (long success, long failed) RequeueAllFailedDocuments(System.Threading.CancellationToken cancelToken, IPMLogger logger)
		{
			long failQueueCount = 0;
			long success = 0;
			using (var failResults = _dbContext.ExecuteDataReader(_getFailQueueRows))
			{
				foreach (var dataObjects in failResults)
				{
					failQueueCount++;
					if (cancelToken.IsCancellationRequested)
					{
						break;
					}

					tpcffailqueue failDataObj = dataObjects.GetDataObject<tpcffailqueue>();
					try
					{
						if (RequeueFromFailureQueue(failDataObj.itemnum, logger))
						{
							success++;
						}
					}
					catch (Exception)
					{
						// Continue on to the next queue item
					}
				}
			}

			long failures = failQueueCount - success;
			return (success, failures);
		}

		/// <summary>
		/// This uses the same filter body as GetFailedDocuments but with no 1000-row cap, so every
		/// matching failure is read through the data reader and retried in order.
		/// </summary>
		public (long success, long failed) RequeueFilteredDocuments(
			long? diskGroupNum, DateTime? lastErrorDateStart, DateTime? lastErrorDateEnd,
			long? batchNum, ErrorClass? errorClass, long? errorCode, F3FailureStatus? failureStatus, DateTime? dateAdded, 
			System.Threading.CancellationToken cancelToken, IPMLogger logger)
		{
			long totalRequested = 0;
			long success = 0;

			var query = ConstructFailedDocsQueryBody(diskGroupNum, lastErrorDateStart, lastErrorDateEnd,
				batchNum, errorClass, errorCode, failureStatus, dateAdded);
			var selectClause = DynamicSelect
				.Columns(tpcffailqueue.Columns.ITEMNUM)
				.From<tpcffailqueue>()
				.End;
			query.Add(selectClause);

			query.Add(Order.DescendingBy.Column(tpcfdocerrors.Columns.LASTERRORDATE).End);
			query.Add(Order.DescendingBy.Column(tpcfdocerrors.Columns.ITEMNUM).End);

			using (var failResults = _dbContext.ExecuteDataReader(query.Compile()))
			{
				foreach (var dataObjects in failResults)
				{
					totalRequested++;
					if (cancelToken.IsCancellationRequested)
					{
						break;
					}

					tpcffailqueue failDataObj = dataObjects.GetDataObject<tpcffailqueue>();
					try
					{
						if (RequeueFromFailureQueue(failDataObj.itemnum, logger))
						{
							success++;
						}
					}
					catch (Exception)
					{
						// Continue on to the next queue item
					}
				}
			}

			long failures = totalRequested - success;
			return (success, failures);
		}

		/// <summary>
		/// The counting works the same way as for the other bulk requeues. An ID that is not in the
		/// failure queue throws inside RequeueFromFailureQueue and is counted as a failure.
		/// </summary>
		public (long success, long failed) RequeueSelectedDocuments(
			IEnumerable<long> selectedDocs,
			System.Threading.CancellationToken cancelToken, IPMLogger logger)
		{
			long totalRequested = 0;
			long success = 0;

			foreach (var docId in selectedDocs)
			{
				totalRequested++;
				if (cancelToken.IsCancellationRequested)
				{
					break;
				}

				try
				{
					if (RequeueFromFailureQueue(docId, logger))
					{
						success++;
					}
				}
				catch (Exception)
				{
					// Continue on to the next queue item
				}
			}

			long failures = totalRequested - success;
			return (success, failures);
		}

		// Returns true if a failure queue entry for the itemnum was found
		public bool UpdateDocFailureRecord(long itemNum, F3FailureStatus failureStatus)
		{
			// The affected-row count from the update decides the result, so zero means no failure
			// row exists for the item.
			return _dbContext.Execute(_updateStoredResultsFailureStatus, (long)failureStatus, itemNum) != 0;
		}

		/// <summary>
		/// A duplicate-key DatabaseException becomes a CollisionException. Any other
		/// DatabaseException propagates unchanged. If Insert returns false, a
		/// DocumentStorageException is thrown.
		/// </summary>
		public void InsertDocFailure(long itemNum, long diskGroupNum, F3FailureStatus failureStatus, long failurePriority)
		{
			try
			{
				var utcDate = _dbContext.DataSourceName.GetUTCDatabaseTime();
				var record = new tpcffailqueue
				{
					itemnum = itemNum,
					diskgroupnum = diskGroupNum,
					failstatus = (long)failureStatus,
					dateadded = utcDate,
					priority = failurePriority
				};

				if (!_dbContext.Insert(record, false))
				{
					throw new DocumentStorageException($"Unable to insert tpcffailqueue record for itemnum {itemNum}.");
				}
			}
			catch (DatabaseException ex) when (ex.ContainsNativeErrorCode(DatabaseExceptionCode.RecordExists))
			{
				throw new CollisionException(itemNum, ex);
			}
		}

		/// <summary>
		/// This is the throwing variant of UpdateDocFailureRecord, for callers that require the
		/// item to be in the failure queue.
		/// </summary>
		public void UpdateDocFailureStatus(long itemNum, F3FailureStatus failureStatus)
		{
			if (!UpdateDocFailureRecord(itemNum, failureStatus))
			{
				throw new DocumentNotFoundException($"DocumentID {itemNum} not in the failure queue");
			}
		}

		/// <summary>
		/// Returns null when the item is not in the failure queue, and otherwise its stored status
		/// cast to the enum.
		/// </summary>
		public F3FailureStatus? GetDocFailureStatus(long itemNum)
		{
			var failQueueDataObject = _dbContext.Execute(_getFailQueueForItemNum, itemNum).FirstOrDefault();
			if (failQueueDataObject == null)
			{
				return null;
			}

			return (F3FailureStatus)(failQueueDataObject.GetDataObject<tpcffailqueue>()).failstatus;
		}

		public void RemoveDocumentFromFailureQueue(long itemNum)
		{
			_dbContext.Execute(_deleteFailQueueForItemNum, itemNum);
		}

		#endregion IStoreResultsDataAccess

		#region IConversionFileFinderDataAccess

		public void RemoveDocumentFromDocQueue(long itemNum)
		{
			_dbContext.Execute(_deleteDocumentFromDocQueue, itemNum);
		}

		/// <summary>
		/// Returns one entry per page row, so a file type appears once for each page that uses it.
		/// RequeueFromFailureQueue relies on this to look for non-placeholder renditions.
		/// </summary>
		public IEnumerable<long> GetFileTypeNumsByDocId(long docId)
		{
			return _dbContext
				.Execute(_getFileTypeNumsByDocId, docId)
				.Select(ado => ado.GetDataObject<itemdatapage>().filetypenum);
		}

		#endregion IConversionFileFinderDataAccess

		#region IPlatformContentFrameworkDataAccess

		/// <summary>
		/// The transaction comes from the same context, so queries run through this instance until
		/// commit take part in it.
		/// </summary>
		public IF3DatabaseTransaction BeginDatabaseTransaction()
		{
			return new F3DatabaseTransaction(BeginTransaction());
		}

		public DatabaseTransaction BeginTransaction()
		{
			return _dbContext.BeginTransaction();
		}

		/// <summary>
		/// True means this call moved the status from NotInProgress to InProgress and so holds the
		/// lock. False means another holder already has it, or no status row exists.
		/// </summary>
		public bool SetQueueStatusInProgress()
		{
			return _dbContext.Execute(_setQueueStatusInProgress) > 0;
		}

		/// <summary>
		/// True only when a row was InProgress and has now been released.
		/// </summary>
		public bool SetQueueStatusCompleted()
		{
			return _dbContext.Execute(_setQueueStatusCompleted) > 0;
		}

		/// <summary>
		/// The threshold is the database time minus the given number of minutes. Returns null when
		/// the status row is not older than that, and throws if more than one row qualifies.
		/// </summary>
		public tpcfqueuestatus GetStaleQueueStatus(long queueResetThresholdMinutes)
		{
			var thresholdDateTime = _dbContext.GetDatabaseDateTimeOffset()
				.AddMinutes(-queueResetThresholdMinutes).UtcDateTime;

			return
				_dbContext
					.Execute(_getStaleQueueStatus, thresholdDateTime)
					.Select(ado => ado.GetDataObject<tpcfqueuestatus>())
					.SingleOrDefault();
		}

		/// <summary>
		/// The status date is set to the database time and the cursor is moved to the highest
		/// queued priority with itemnum 0. For example, with priorities 3 and 7 queued, the next
		/// page starts with priority-7 items. An empty queue gives priority 0. QUEUESTATUS itself
		/// is not changed.
		/// </summary>
		public void ResetQueueStatus()
		{
			var dateAdded = _dbContext.GetDatabaseDateTimeOffset().UtcDateTime;
			var lastPriority = _dbContext.Execute(_getMaxPriorityInDocQueue)
				.FirstOrDefault()?.GetSqlMaxColumn(tpcfdocqueue.Columns.PRIORITY).Value ?? 0;

			_dbContext.Execute(_resetQueueStatus, dateAdded, lastPriority);
		}

		/// <summary>
		/// Single throws unless tpcfqueuestatus holds exactly one row.
		/// </summary>
		public tpcfqueuestatus GetQueueStatus()
		{
			return
				_dbContext
					.Execute(_getQueueStatus)
					.Select(ado => ado.GetDataObject<tpcfqueuestatus>())
					.Single();
		}

		#endregion IPlatformContentFrameworkDataAccess

		#region IQueuedDocumentProviderDataAccess

		/// <summary>
		/// Stores the last document handed out, so that the next GetNextQueuedDocuments call can
		/// continue after it.
		/// </summary>
		public void UpdateQueueStatus(long itemnum, long priority)
		{
			_dbContext.Execute(_updateQueueStatus, itemnum, priority);
		}

		public List<tpcfdocqueue> GetNextQueuedDocuments(long lastItemnum, long lastPriority, int workload)
		{
			var query = _getNextQueuedDocumentsQuery.GetCachedQuery(workload);
			// lastPriority is bound twice, once for the equal-priority range and once for the
			// lower-priority range, after lastItemnum.
			return _dbContext.Execute(query, lastItemnum, lastPriority, lastPriority)
				.Select(ado => ado.GetDataObject<tpcfdocqueue>())
				.ToList();
		}

		#endregion IQueuedDocumentProviderDataAccess
	}
}
