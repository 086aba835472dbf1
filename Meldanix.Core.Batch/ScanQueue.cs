using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Text.RegularExpressions;

using Meldanix.Common;
using Meldanix.Common.Acquisition;
using Meldanix.Common.Core;
using Meldanix.Common.Core.Scanning;
using Meldanix.Core.Data;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Data.StaticQuery;
using Meldanix.Logging;
using FenteLor;

namespace Meldanix.Core.Batch
{
	public class ScanQueue : CoreDataObjectContainerDataSourceBased<scanqueue>, IBarcodeProcessorSettings, IProcessorSettings, IDataIndexed, IDataIndexedById, ICoreObjectIndexedById, IDataIndexedByName, ICoreObjectIndexedByName, ICoreObjectIndexed, INameLocalized, IAutoNameStringLocalized, IAutoNameable
	{
		private ScanImageProcessList _sipfList;
		private Session _session;
		private long _statusStepID;

		[Obsolete("Do not use.", true)]
		public ScanQueue() : base() { }
		/// <summary>
		/// The data source name is stored so the lookups that read it, such as localized names and
		/// the barcode process, reach the same data source.
		/// </summary>
		public ScanQueue(scanqueue dataObject, string dataSourceName)
			: base(dataObject)
		{
			DataSourceName = dataSourceName;
		}

		#region "Static methods"
		///<summary>
		///Gets all ScanQueue objects for this DataSource.
		///</summary>
		///<param name="datasourceName">The name of the DataSource for the ScanQueue objects you want</param>
		///<returns>The ScanQueueList for this Session and DataSource.</returns>
		public static ScanQueueList GetScanQueues(string datasourceName)
		{
			// The list is cached per data source under ScanQueueList and loaded only when it is
			// not already in the cache.
			return CoreUtility.GetDatasourceCollection<ScanQueueList>(datasourceName, dsn => loadDatasource(dsn), CacheKey.ScanQueueList);
		}

		private static ScanQueueList loadDatasource(string datasourceName)
		{
			return BatchQueueDataAccessRegistry.Instance.GetService().Create(datasourceName).GetScanQueues();
		}

		///<summary>
		///Gets all ScanQueue objects for this Session.
		///</summary>
		///<param name="session">The Session for which you want the ScanQueues</param>
		///<returns>The ScanQueueList for this Session.</returns>
		public static ScanQueueList GetScanQueues(Session session)
		{
			// The list is cached in the session under the per-user key, so changes only show up
			// after that cache entry is cleared.
			return CoreUtility.GetSessionCollection<ScanQueueList>(session, s => LoadSession(s), CacheKey.UnityScanQueuesForUser);
		}

		private static ScanQueueList LoadSession(Session session)
		{
			return BatchQueueDataAccessRegistry.Instance.GetService().Create(session).GetScanQueuesForUser(session);
		}

		///<summary>
		///Gets all scan queues for user for workstation.
		///</summary>
		private static ScanQueueList GetScanQueuesForUserForWorkstation(Session session)
		{
			return CoreUtility.GetSessionCollection<ScanQueueList>(
				session,
				s => loadScanQueuesForUserForWorkstation(s),
				CacheKey.UnityScanQueuesForUserForWorkstation);
		}

		private static ScanQueueList loadScanQueuesForUserForWorkstation(Session session)
		{
			return ScanQueueDataAccessRegistry.Instance.GetService().Create(session).GetScanQueuesForUserForWorkstation(session);
		}

		public static void SaveScanQueuesForUserForWorkstation(Session session, ScanQueueXUserWorkstationList scanqueueIDsandOrder)
		{
			ScanQueueDataAccessRegistry.Instance.GetService().Create(session)
				.SaveScanQueuesForUserForWorkstation(session, scanqueueIDsandOrder);
			// After saving, both the per-workstation queue list and the scan-process cache are
			// cleared so the next read reloads the new order. Without this, callers would keep
			// seeing the cached lists from before the save.
			ResetScanProcessCache(session);
		}

		/// <summary>
		/// Returns a list of all scan queues for the user for the workstation
		/// </summary>
		public static ScanQueueList GetAllScanQueuesForUserWorkstation(Session session)
		{
			return GetScanQueuesForUserForWorkstation(session);
		}

		/// <summary>
		/// Gets the displayed scan queues for user workstation.
		/// </summary>
		/// <param name="session">The session you are using.</param>
		public static ScanQueueList GetDisplayedScanQueuesForUserWorkstation(Session session)
		{
			ScanQueueList displayedQueues = new ScanQueueList();
			// A SortOrder above zero marks a queue as displayed for this user and workstation.
			// GetHiddenScanQueuesForUserWorkstation takes the complement (<= 0), so the two lists
			// always split the same cached set between them.
			displayedQueues.AddRange(GetScanQueuesForUserForWorkstation(session).Where(s => s.SortOrder > 0));
			// This sorts the new list, not the cached collection, so the cached order is left
			// untouched.
			displayedQueues.Sort((x, y) => x.SortOrder.CompareTo(y.SortOrder));
			return displayedQueues;
		}

		/// <summary>
		/// Gets a 64 bit hash code of this scanqueue as well as the number of pending ticklers.
		/// </summary>
		/// <param name="sq">The ScanQueue to calculate the has for.</param>
		/// <param name="batchCount">This is the optional number of pending tickler batches for this user and scanqueue.</param>
		public static long GetHashCode(ScanQueue sq, long? batchCount)
		{
			StringBuilder sb = new StringBuilder();
			//Unique identification for the queue.
			sb.Append(sq.NameLocalized + "|");
			sb.Append(sq.ID.ToString() + "|");
			sb.Append(sq.CustomScanProcess.ToString() + "|");
			sb.Append(sq.SortOrder.ToString() + "|");

			//Number of pending ticklers should also be reflected in the fingerprint.
			sb.Append(batchCount == null ? "" : batchCount.Value.ToString() + "|");

			//Hash is Exclusive Ored 64 bits at a time.
			byte[] bytes = Encoding.UTF8.GetBytes(sb.ToString());
			var sha = new SHA256Cng();
			// The 32-byte SHA-256 digest is cut into four 8-byte pieces, each read as an Int64,
			// and the four are XORed together into one 64-bit fingerprint. Aggregate without a
			// seed needs at least one piece, which a 32-byte digest always supplies.
			return sha.ComputeHash(bytes)
				.Slice(8)
				.Select(slice => BitConverter.ToInt64(slice.ToArray(), 0))
				.Aggregate((sum, index) => sum ^ index);
		}

		/// <summary>
		/// Gets all of the scan queues that should not be displayed for a user at a workstation.
		/// </summary>
		public static ScanQueueList GetHiddenScanQueuesForUserWorkstation(Session session)
		{
			ScanQueueList hiddenQueues = new ScanQueueList();
			hiddenQueues.AddRange(GetScanQueuesForUserForWorkstation(session).Where(s => s.SortOrder <= 0));
			return hiddenQueues;
		}

		/// <summary>
		/// Clears the GetScanQueuesForUserForWorkstation and ScanProcesses cache.
		/// </summary>
		public static void ResetScanProcessCache(Session session)
		{
			// Both keys must be removed together, because scan-process membership decides which
			// queues GetScanQueuesWithScanFormats shows.
			session.Cache.RemoveItem(CacheKey.UnityScanQueuesForUserForWorkstation, true);
			session.Cache.RemoveItem(CacheKey.ScanProcesses, true);
		}

		///<summary>
		///Gets the number of items (images) in the given scan queue and status
		///</summary>
		///<param name="datasourceName">The name of the DataSource which contains this ScanQueue</param>
		///<param name="queueID">The Id number of the ScanQueue you want to count</param>
		///<param name="status">The status of the items you want to count</param>
		///<returns>The number of items in this ScanQueue with the given status</returns>
		public static long GetScanQueueStatusCount(string datasourceName, long queueID, long status)
		{
			return ScanQueueDataAccessRegistry.Instance.GetService().Create(datasourceName).GetScanQueueStatusCount(queueID, status);                                                                              
		}

		///<summary>
		///Gets the number of batches with a given status
		///</summary>
		///<param name="datasourceName">The name of the DataSource which contains this ScanQueue</param>
		///<param name="status">The status of the items you want to count</param>
		///<returns>The number of batches with the given status</returns>
		public static long GetStatusCount(string datasourceName, long status)
		{
			return ScanQueueDataAccessRegistry.Instance.GetService().Create(datasourceName).GetBatchStatusCount(status);
		}

		///<summary>
		///Gets the number of batches for a given scan queue
		///</summary>
		///<param name="datasourceName">The name of the DataSource which contains this ScanQueue</param>
		///<param name="queueID">The Id number of the ScanQueue you want to count</param>
		///<returns>The number of batches in the given ScanQueue</returns>
		public static long GetScanQueueBatchCount(string datasourceName, long queueID)
		{
			return ScanQueueDataAccessRegistry.Instance.GetService().Create(datasourceName).GetScanQueueBatchCount(queueID);
		}

		/// <summary>
		/// Sets the use this type of scan format for this type of scan queue.
		/// </summary>
		/// <param name="dataSourceName">Name of the data source.</param>
		/// <param name="workstationID">The workstation ID.</param>
		/// <param name="scanQueueID">The scan queue ID.</param>
		/// <param name="scanFormatID">The scan format ID.</param>
		public static void SetScanFormatForScanQueue(string dataSourceName, long workstationID, long scanQueueID, long scanFormatID)
		{
			ScanQueueDataAccessRegistry.Instance.GetService().Create(dataSourceName).UpdateScanFormatForScanQueue(workstationID, scanQueueID, scanFormatID);
		}

		/// <summary>
		/// Gets all the scan queues that exist in the data source to which
		/// the session is connected - 
		/// along with all scan formats that exist in the data source, even if there
		/// are no scan queues included in the list for those formats.
		/// </summary>
		/// <param name="session">The session.</param>
		/// <returns>ScanQueueXScanFormatList.</returns>
		public static ScanQueueXScanFormatList GetScanQueuesWithScanFormats(Session session)
		{
			ScanQueueXScanFormatList sqs = new ScanQueueXScanFormatList();
			try
			{
				IEnumerable<AggregateDataObject> aggregateDataObjects = ScanQueueDataAccessRegistry.Instance.GetService().Create(session.DataSourceName).GetScanQueuesWithScanFormats(session.Workstation.ID);
				ScanQueueList scanQueues = GetDisplayedScanQueuesForUserWorkstation(session);
				HashSet<long> displayedQueueIDList = new HashSet<long>(scanQueues.Select(s => s.ID));
				var scanProcessManager = new Meldanix.Core.Batch.Routing.ScanProcessManager(session);
				List<long> processListIDsForUser = scanProcessManager.GetScanQueueIDsForImportStepsByUser();

				foreach (AggregateDataObject aggregateDataObject in aggregateDataObjects)
				{
					scanqueue scanQueueData = aggregateDataObject.GetDataObject<scanqueue>();
					scanformat scanFormatData = aggregateDataObject.GetDataObject<scanformat>();

					// Only displayed queues with a nonzero queuenum are kept. The null check on
					// displayedQueueIDList comes after Contains has already been called on it.
					if (scanQueueData != null && scanQueueData.queuenum != 0 && displayedQueueIDList.Contains(scanQueueData.queuenum) && displayedQueueIDList != null)
					{
						// A scan-process queue appears only when the user has an import step for
						// it. Ordinary queues always pass this test.
						if (!scanQueueData.scanflags7.IsFlagSet(ScanFlags7.IsScanProcessQueue) || processListIDsForUser.Contains(scanQueueData.queuenum))
						{
							ScanQueueXScanFormat sqXsf = new ScanQueueXScanFormat();
							sqXsf.ID = scanQueueData.queuenum;

							// Find runs against the displayed list, which holds this queueID
							// because of the check above, so scanQueue is expected to be non-null
							// by the time SortOrder is read below.
							ScanQueue scanQueue = scanQueues.Find(scanQueueData.queuenum);
							sqXsf.Name = scanQueue != null ? scanQueue.NameLocalized : scanQueueData.queuename;
							sqXsf.ScanBarcodeID = scanQueueData.scanfilenum;
							// if true, this queue will have icons in the ScanWindow to allow 'processing' operations to be performed (discard patch, discard patch and back, split on
							// patch)
							sqXsf.ProcessPatchCode = ((scanQueueData.scanflags.IsFlagSet(ScanFlags1.SeparateOnPatchPage) 
								| scanQueueData.scanflags2.IsFlagSet(ScanFlags2.DiscardPatchPageBack) 
								| scanQueueData.scanflags.IsFlagSet(ScanFlags1.DiscardPatchPage)) 
								& !scanQueueData.scanflags4.IsFlagSet(ScanFlags4.BarcodeQueue));
							sqXsf.NotForDirectScanning = scanQueueData.scanflags4.IsFlagSet(ScanFlags4.NotForDirectScanning);

							sqXsf.ScanQueueSortOrder = scanQueue.SortOrder;
							// A missing format, or formatnum 0, leaves the format fields unset and
							// marks the acquisition type as 0.
							if (scanFormatData != null && scanFormatData.formatnum != 0)
							{
								sqXsf.ScanFormatID = scanFormatData.formatnum;
								sqXsf.ScanFormatName = scanFormatData.formatname;
								sqXsf.AcquisitionType = scanFormatData.scansystem;
							}
							else
							{
								sqXsf.AcquisitionType = 0;
							}
							sqs.Add(sqXsf);
						}
					}
				}

				// This second pass adds displayed queues that had no row in the aggregate query,
				// so every displayed queue the user may use is listed, even one with no scan
				// format. Find on ID stops a queue from being added twice.
				foreach (ScanQueue queue in scanQueues)
				{
					if (!queue.CustomScanProcess || processListIDsForUser.Contains(queue.ID))
					{
						if (sqs.Find(queue.ID) == null)
						{
							ScanQueueXScanFormat sqXsf = new ScanQueueXScanFormat();
							sqXsf.ID = queue.ID;
							sqXsf.Name = queue.NameLocalized;
							sqXsf.ScanBarcodeID = (queue.dataObject != null) ? queue.dataObject.scanfilenum : 0;
							// if true, this queue will have icons in the ScanWindow to allow 'processing' operations to be performed (discard patch, discard patch and back, split on
							// patch)
							sqXsf.ProcessPatchCode = ((queue.DiscardPatchPage | queue.DiscardPatchPageBack | queue.SeparateOnPatchPage) & !queue.BarcodeQueue);
							sqXsf.AcquisitionType = 0;
							sqXsf.NotForDirectScanning = (queue.RawScanFlags4.IsFlagSet(ScanFlags4.NotForDirectScanning));
							sqXsf.ScanQueueSortOrder = queue.SortOrder;
							sqs.Add(sqXsf);
						}
					}
				}
				// The combined list is re-sorted by queue sort order, because the entries from the
				// second pass were appended at the end.
				sqs.Sort((x, y) => x.ScanQueueSortOrder.CompareTo(y.ScanQueueSortOrder));
			}
			catch (Exception exc)
			{
				// Any failure is logged and whatever was built so far is returned, possibly empty
				// or only partly filled. Callers are never given the exception.
				DiagnosticsLogger.WriteError(exc);
			}
			return sqs;
		}

		/// <summary>
		/// Gets a list of documenttypes, which have been designated for this scanqueue enabling users to have
		/// specific documenttypes not appear for a certain scan queue via the Manager.
		/// </summary>
		/// <param name="datasourceName">The datasourceName for which to look for ScanQueues.</param>
		/// <param name="scanQueueID">The ScanQueue for which to look for ScanQueueDocumentTypes.</param>
		/// <returns>The document type names keyed by document type ID. Empty if none are found.</returns>
		public static Dictionary<long, string> GetDocumentTypesByScanQueue(string datasourceName, long scanQueueID)
		{
			IEnumerable<AggregateDataObject> aggregateDataObjects = ScanQueueDataAccessRegistry.Instance.GetService().Create(datasourceName).GetDocumentTypesByScanQueue(scanQueueID);

			var dtsByScanQueue = new Dictionary<long, string>();
			foreach (AggregateDataObject aggregateDataObject in aggregateDataObjects)
			{
				doctype avDocType = aggregateDataObject.GetDataObject<doctype>();
				if (avDocType != null)
				{
					// Dictionary.Add throws if the same document type ID comes back twice.
					dtsByScanQueue.Add(avDocType.itemtypenum, avDocType.itemtypename);
				}
			}
			return dtsByScanQueue;
		}

		/// <summary>
		/// Saves the new document types for scan queue.
		/// </summary>
		/// <param name="datasourceName">Name of the datasource.</param>
		/// <param name="scanQueueId">The scan queue id.</param>
		/// <param name="documentTypeIdList">The document type id list.</param>
		/// <returns>Whether the document types were saved successfully to the scan queue.</returns>
		public static bool SaveDocumentTypesForScanQueue(string datasourceName, long scanQueueId, IList<long> documentTypeIdList)
		{
			// Assume success until other wise told.
			bool success = true;

			// First off, delete all the document types for this scan queue.
			var dataAccess = ScanQueueDataAccessRegistry.Instance.GetService().Create(datasourceName);
			// The old assignments are removed before the new list is inserted. If the removal
			// fails, no insert is tried and the result is false. If the insert fails after a
			// successful removal, the queue is left with no document types and the result is also
			// false.
			if (dataAccess.RemoveDocumentTypesFromScanQueue(scanQueueId))
			{
				// Now insert the document types given.
				if (!dataAccess.UpdateDocumentTypesForScanQueue(scanQueueId, documentTypeIdList))
				{
					success = false;
				}
			}
			else
			{
				success = false;
			}
			return success;
		}

		/// <summary>
		/// Gets the default scan format ID by scan queue ID.
		/// </summary>
		public static long GetDefaultScanFormatIDByScanQueueID(string datasourceName, long workstationID, long scanQueueID)
		{
			return ScanQueueDataAccessRegistry.Instance.GetService().Create(datasourceName).GetDefaultScanFormatIDForScanQueue(workstationID, scanQueueID);
		}

		/// <summary>
		/// Gets a ScanQueue from its ID.
		/// </summary>
		/// <param name="datasourceName">The datasourceName from which you want to get the ScanQueue.</param>
		/// <param name="scanQueueID">The scanqueue.queuenum value in the datasource of the ScanQueue you want to get.</param>
		/// <returns>The ScanQueue if found. Returns null if not found.</returns>
		public static ScanQueue FromID(string datasourceName, long scanQueueID)
		{
			return BatchQueueDataAccessRegistry.Instance.GetService().Create(datasourceName).GetScanQueueByID(scanQueueID);
		}

		/// <summary>
		/// Gets the ScanQueue with the given ID from the GetScanQueues(session) list.
		/// </summary>
		/// <param name="session">The session the user is logged into.</param>
		/// <param name="scanQueueID">The queuenum value in the datasource of the ScanQueue you want to get.</param>
		public static ScanQueue FromID(Session session, long scanQueueID)
		{
			// This searches the session's cached queue list and returns null when the ID is not in
			// it.
			return GetScanQueues(session).FirstOrDefault(x => x.ID == scanQueueID);
		}

		/// <summary>
		/// Gets the scan queues from IDs.
		/// </summary>
		/// <param name="datasourceName">Name of the datasource.</param>
		/// <param name="sqIDs">The sq IDs.</param>
		public static ScanQueueList FromIDs(string datasourceName, List<long> sqIDs)
		{
			return ScanQueueDataAccessRegistry.Instance.GetService().Create(datasourceName).GetScanQueueListFromIDs(sqIDs);
		}

		/// <summary>
		/// Gets the scan queue ID from batch ID.
		/// </summary>
		/// <param name="datasourceName">Name of the data source.</param>
		/// <param name="batchID">The batch ID.</param>
		public static Int64 GetScanQueueIDFromBatchID(string datasourceName, long batchID)
		{

			BatchScanDataAccess dataAccess = new BatchScanDataAccess(datasourceName);
			return dataAccess.GetScanQueueIDByBatchID(batchID);
 
		}

		/// <summary>
		/// Gets the script ids by type.
		/// </summary>
		/// <param name="datasourceName">Name of the datasource.</param>
		/// <param name="sqIDs">The sq ids.</param>
		/// <param name="scriptType">Type of the script.</param>
		public static ScriptHookList GetScriptIDsByType(string datasourceName, List<long> sqIDs, ScriptHooks scriptType)
		{
			// The returned hooks are sorted by sequence in place before being handed back.
			ScriptHookList scriptHookList = ScanQueueDataAccessRegistry.Instance.GetService().Create(datasourceName).GetUnityScriptIDsFromScanQueueIDListAndScriptType(sqIDs, scriptType);
			scriptHookList.Sort(ScriptHook.ScriptHookSequenceComparer);
			return scriptHookList;
		}

		/// <summary>
		/// Gets the script ids for sq ids.
		/// </summary>
		/// <param name="datasourceName">Name of the datasource.</param>
		/// <param name="sqIDs">The sq ids.</param>
		public static ScriptHookList GetScriptIDs(string datasourceName, List<long> sqIDs)
		{
			return ScanQueueDataAccessRegistry.Instance.GetService().Create(datasourceName).GetUnityScriptIDsFromScanQueueID(sqIDs);
		}

		#endregion

		#region "Instance methods"

		/// <summary>
		/// Gets the scan queue document types that belong to this scan queue.
		/// </summary>
		public ScanQueueDocumentTypeList GetScanQueueDocumentTypes(Session session)
		{
			ScanQueueDocumentTypeList allTypes = ScanQueueDocumentType.GetScanQueueDocumentTypes(session);
			ScanQueueDocumentTypeList queueTypes = new ScanQueueDocumentTypeList();
			foreach (ScanQueueDocumentType docType in allTypes)
			{
				// This filters the session-wide document-type list down to this queue's ID. Null
				// entries are skipped.
				if (docType != null && docType.ScanQueueID == ID)
				{
					queueTypes.Add(docType);
				}
			}
			return queueTypes;
		}

		/// <summary>
		/// Determines whether a batch should be sent to QA, based on the applicable trust level.
		/// </summary>
		public bool GetQACoinTossResult(Session session)
		{
			bool sendToQA = false;
			long trustLevel = -1;
			// A queue with neither QA flag set that is not a custom scan process gets trust level
			// 100 and so is never sent to QA. The per-user lookups are skipped in that case.
			if (!QAImageQuality && !QAIndexQuality && !CustomScanProcess)
			{
				trustLevel = 100;
			}
			else
			{
				// The trust level falls back in this order: the user's setting for this queue,
				// then the user's general level, then the queue's qapercent, then 100. Any
				// negative value, including the -1 used when no queue-user row exists, means "not
				// set" and moves on to the next source.
				ScanQueueXUser queueUser = ScanQueueXUser.GetScanQueueXUsers(session.DataSourceName).FindByUserIDAndScanQueueID(session.User.ID, ID);
				trustLevel = queueUser == null ? -1 : queueUser.QATrustLevel;
				if (trustLevel < 0)
				{
					trustLevel = session.User.QATrustLevel;
				}
				if (trustLevel < 0)
				{
					trustLevel = QATrustLevel;
				}
				if (trustLevel < 0)
				{
					trustLevel = 100;
				}
			}
			// Next(1, 101) draws a whole number from 1 to 100 inclusive, so a batch goes to QA
			// when the draw exceeds the trust level. For example, a trust level of 80 sends draws
			// 81 to 100 to QA, about 20% of batches. A level of 100 or more never sends a batch,
			// and a level of 0 always sends one. A negative level cannot reach this line because
			// of the fallbacks above.
			if (new Random().Next(1, 101) > trustLevel)
			{
				sendToQA = true;
			}
			return sendToQA;
		}

		public string GetAutoName(Session session)
		{
			// The session is kept in a field because the auto-name symbol callbacks read it. It
			// must be set before Generate runs.
			_session = session;
			return AutoNameUtility.Generate(this, AutoNameUtility.RealTimeSymbolOption.None, false, false, true);
		}

		public ScanQueue ShallowCopy()
		{
			// MemberwiseClone copies only references, so the copy shares dataObject, the cached
			// image-process list and the session field. Flag setters on either object change the
			// shared data.
			return (ScanQueue)MemberwiseClone();
		}

		#endregion

		#region "Properties"

		public long ID
		{
			get { return dataObject.queuenum; }
			internal set { dataObject.queuenum = value; }
		}

		long IProcessorSettings.ScanQueueID
		{
			get { return ID; }
		}

		long IProcessorSettings.StatusStepID
		{
			get { return _statusStepID; }
		}

		public string Name
		{
			get { return dataObject.queuename; }
			internal set { dataObject.queuename = value; }
		}

		public string AutoNameStringLocalized
		{
			get
			{
				// Casting to the interface calls the explicit implementation that looks up the
				// translation. If no translation exists, the raw AutoNameString is used.
				IAutoNameStringLocalized localized = this;
				if (localized.AutoNameStringLocalized != null)
				{
					return localized.AutoNameStringLocalized;
				}
				return AutoNameString;
			}
		}

		string IAutoNameStringLocalized.AutoNameStringLocalized
		{
			get
			{
				LocalizedConfigItem item = LocalizedConfigItem.GetLocalizedAutoName(DataSourceName, ConfigurationItemType.ScanQueue, ID);
				if (item != null)
				{
					return item.TranslatedValue;
				}
				return null;
			}
		}

		public string NameLocalized
		{
			get
			{
				// When there is no localized entry, the stored queue name is returned.
				LocalizedConfigItem item = LocalizedConfigItem.GetLocalizedName(DataSourceName, ConfigurationItemType.ScanQueue, ID);
				if (item == null)
				{
					return Name;
				}
				return item.TranslatedValue;
			}
		}

		public bool KodakImprinter
		{
			get { return RawScanFlags2.IsFlagSet(ScanFlags2.KodakImprinter); }
		}

		public bool ImageProcessReplacesRevision
		{
			get { return RawScanFlags2.IsFlagSet(ScanFlags2.ImageProcessReplacesRevision); }
		}

		public bool AdvancedCreateNewDocument
		{
			get { return RawScanFlags2.IsFlagSet(ScanFlags2.AdvancedCreateNewDocument); }
		}

		public bool JalbevanReindexLogic
		{
			get { return RawScanFlags2.IsFlagSet(ScanFlags2.JalbevanReindexLogic); }
		}

		public bool AppendMatchingDocuments
		{
			get { return RawScanFlags4.IsFlagSet(ScanFlags4.AppendMatchingDocuments); }
		}

		public bool AppendToBeginning
		{
			get { return RawScanFlags5.IsFlagSet(ScanFlags5.AppendToBeginning); }
		}

		public bool VerifyAppendTarget
		{
			get { return RawScanFlags5.IsFlagSet(ScanFlags5.VerifyAppendTarget); }
		}

		public bool BarcodeAppendSameBatch
		{
			get { return RawScanFlags5.IsFlagSet(ScanFlags5.BarcodeAppendSameBatch); }
		}

		public bool ArchiveLinkQueue
		{
			// Both ArchiveLink bits must be set for this to be true.
			get { return RawScanFlags3.IsFlagSet(ScanFlags3.ArchiveLink) && RawScanFlags3.IsFlagSet(ScanFlags3.ArchiveLinkQueue); }
		}

		public bool EISPreindexQueue
		{
			get { return RawScanFlags6.IsFlagSet(ScanFlags6.EISPreindexQueue); }
		}

		public bool EISPostindexQueue
		{
			get { return RawScanFlags6.IsFlagSet(ScanFlags6.EISPostindexQueue); }
		}

		public bool EISPrecommitQueue
		{
			get { return RawScanFlags6.IsFlagSet(ScanFlags6.EISPrecommitQueue); }
		}

		public bool AutoCommit
		{
			get { return RawScanFlags1.IsFlagSet(ScanFlags1.AutoCommit); }
		}

		public bool AutoFolder
		{
			get { return RawScanFlags1.IsFlagSet(ScanFlags1.AutoFolder); }
		}

		public string AutoNameString
		{
			get { return dataObject.autonamestring; }
		}

		public bool DoubleBlindIndex
		{
			get { return RawScanFlags1.IsFlagSet(ScanFlags1.DoubleBlindIndex); }
		}

		public bool CheckPreviousRevision
		{
			get { return RawScanFlags1.IsFlagSet(ScanFlags1.CheckPreviousRevision); }
		}

		public bool AppendMatchingUniqueOnly
		{
			get { return RawScanFlags1.IsFlagSet(ScanFlags1.AppendMatchingUniqueOnly); }
		}

		public bool DelayMigrationCommit
		{
			get { return RawScanFlags3.IsFlagSet(ScanFlags3.DelayMigrationCommit); }
		}

		public IScanBarCodeProcess BarcodeProcess
		{
			get { return ScanBarCodeProcess.FromID(DataSourceName, ScanFileID); }
			// Setting this is ignored and a warning is logged, because the barcode process is
			// always derived from ScanFileID.
			set { DiagnosticsLogger.WriteWarning("Ignored attempt to set ScanQueue's BarcodeProcess"); }
		}

		public bool BarcodeQueue
		{
			get { return RawScanFlags4.IsFlagSet(ScanFlags4.BarcodeQueue); }
		}

		public long BitmapID
		{
			get { return dataObject.bitmapnum; }
		}

		public bool ConvertToPDF
		{
			get { return RawScanFlags3.IsFlagSet(ScanFlags3.ConvertToPDF); }
		}

		public bool CustomProcessQueue
		{
			get { return RawScanFlags4.IsFlagSet(ScanFlags4.CustomProcessQueue); }
		}

		public long Creator
		{
			get { return dataObject.creator; }
		}

		public long DefaultDocumentTypeID
		{
			get { return dataObject.maxdocnum; }
		}

		public bool DefaultPreindex
		{
			get { return RawScanFlags2.IsFlagSet(ScanFlags2.DefaultPreindex); }
		}

		public long DefaultScanFormatID
		{
			get { return dataObject.defscanformatnum; }
		}

		public bool DeleteSweptFiles
		{
			get { return RawScanFlags1.IsFlagSet(ScanFlags1.DeleteSweptFiles); }
		}

		public long DiskGroupID
		{
			get { return dataObject.diskgroupnum; }
		}

		public bool EOBSeparator
		{
			get { return RawScanFlags2.IsFlagSet(ScanFlags2.EOBSeparator); }
		}

		public bool ExcludeDisconnectedScanning
		{
			get { return RawScanFlags4.IsFlagSet(ScanFlags4.ExcludeDisconnectedScanning); }
		}

		public bool ExternalIndexing
		{
			get { return RawScanFlags4.IsFlagSet(ScanFlags4.ExternalIndexing); }
		}

		public long IconID
		{
			get { return dataObject.iconnum; }
		}

		public bool ImageProcessQueue
		{
			get { return RawScanFlags4.IsFlagSet(ScanFlags4.ImageProcessQueue); }
		}

		public bool IndexedBetweenQueues
		{
			get { return RawScanFlags2.IsFlagSet(ScanFlags2.IndexedBetweenQueues); }
		}

		public bool InitiateWorkflow
		{
			get { return RawScanFlags3.IsFlagSet(ScanFlags3.InitiateWorkflow); }
		}

		public bool InitiateWorkflowDuringCommit
		{
			get { return RawScanFlags1.IsFlagSet(ScanFlags1.InitiateWorkflowDuringCommit); }
		}

		public bool ManagerResolutionQueue
		{
			// True only when QA index quality is on and the "no manager resolution" bit is clear.
			get { return !RawScanFlags4.IsFlagSet(ScanFlags4.NoManagerResolutionQueue) && RawScanFlags3.IsFlagSet(ScanFlags3.QAIndexQuality); }
		}

		public bool ReverifyReindexedDocuments
		{
			// Like the next property, this only counts when QA index quality is enabled.
			get { return RawScanFlags3.IsFlagSet(ScanFlags3.QAIndexQuality) && RawScanFlags6.IsFlagSet(ScanFlags6.ReverifyReindexedDocuments); }
		}

		public bool DoNotAllowIndexerToPerformQAReview
		{
			get { return RawScanFlags3.IsFlagSet(ScanFlags3.QAIndexQuality) && RawScanFlags6.IsFlagSet(ScanFlags6.DoNotAllowIndexerToPerformQAReview); }
		}

		public PatchCodeType PatchExclude
		{
			get { return (PatchCodeType)dataObject.patchallow; }
		}

		public long ProcessType
		{
			get { return dataObject.processtype; }
		}

		public bool QAImageQuality
		{
			get { return RawScanFlags3.IsFlagSet(ScanFlags3.QAImageQuality); }
		}

		public bool QAIndexQuality
		{
			get { return RawScanFlags3.IsFlagSet(ScanFlags3.QAIndexQuality); }
		}

		public long QATrustLevel
		{
			get { return dataObject.qapercent; }
		}

		public string QueuePath
		{
			get { return dataObject.queuepath; }
		}

		public bool DocumentClassificationQueue
		{
			get { return RawScanFlags7.IsFlagSet(ScanFlags7.DocumentClassificationQueue); }
			set { RawScanFlags7 = RawScanFlags7.SetFlag(ScanFlags7.DocumentClassificationQueue, value); }
		}

		public bool AdvancedCaptureQueue
		{
			get { return RawScanFlags5.IsFlagSet(ScanFlags5.AdvancedCaptureQueue); }
			set { RawScanFlags5 = RawScanFlags5.SetFlag(ScanFlags5.AdvancedCaptureQueue, value); }
		}

		public bool AutoAdvancedCaptureQueue
		{
			get { return RawScanFlags5.IsFlagSet(ScanFlags5.AutoAdvancedCaptureQueue); }
			set { RawScanFlags5 = RawScanFlags5.SetFlag(ScanFlags5.AutoAdvancedCaptureQueue, value); }
		}

		public bool ACSkipDocumentsUnidentifiedFirstPage
		{
			get { return RawScanFlags6.IsFlagSet(ScanFlags6.ACSkipDocumentsUnidentifiedFirstPage); }
			set { RawScanFlags6 = RawScanFlags6.SetFlag(ScanFlags6.ACSkipDocumentsUnidentifiedFirstPage, value); }
		}

		public bool AdvancedCaptureObnoNiaProcessing
		{
			get { return RawScanFlags6.IsFlagSet(ScanFlags6.AdvancedCaptureObnoNiaProcessing); }
			set { RawScanFlags6 = RawScanFlags6.SetFlag(ScanFlags6.AdvancedCaptureObnoNiaProcessing, value); }
		}

		public bool IntelligentCaptureEOBQueue
		{
			get { return RawScanFlags7.IsFlagSet(ScanFlags7.IntelligentCaptureEOBQueue); }
			set { RawScanFlags7 = RawScanFlags7.SetFlag(ScanFlags7.IntelligentCaptureEOBQueue, value); }
		}

		public bool IntelligentCaptureAPQueue
		{
			get { return RawScanFlags5.IsFlagSet(ScanFlags5.IntelligentCaptureAPQueue); }
			set { RawScanFlags5 = RawScanFlags5.SetFlag(ScanFlags5.IntelligentCaptureAPQueue, value); }
		}

		public bool IceobRequireDocumentVerification
		{
			get { return RawScanFlags7.IsFlagSet(ScanFlags7.IceobRequireDocumentVerification); }
			set { RawScanFlags7 = RawScanFlags7.SetFlag(ScanFlags7.IceobRequireDocumentVerification, value); }
		}

		public bool IceobSkipVerification
		{
			get { return RawScanFlags7.IsFlagSet(ScanFlags7.IceobSkipVerification); }
			set { RawScanFlags7 = RawScanFlags7.SetFlag(ScanFlags7.IceobSkipVerification, value); }
		}

		public bool IcapRequireDocumentVerification
		{
			get { return RawScanFlags5.IsFlagSet(ScanFlags5.IcapRequireDocumentVerification); }
			set { RawScanFlags5 = RawScanFlags5.SetFlag(ScanFlags5.IcapRequireDocumentVerification, value); }
		}

		public bool IcapDisableAutomatedDocumentSeparation
		{
			get { return RawScanFlags5.IsFlagSet(ScanFlags5.IcapDisableAutomatedDocumentSeparation); }
		}

		public bool IcapTBD2
		{
			get { return RawScanFlags5.IsFlagSet(ScanFlags5.IcapTBD2); }
		}

		public bool IcapTBD3
		{
			get { return RawScanFlags5.IsFlagSet(ScanFlags5.IcapTBD3); }
		}

		public bool IcapTBD4
		{
			get { return RawScanFlags6.IsFlagSet(ScanFlags6.IcapTBD4); }
		}

		public bool FullPageOCRDocuments
		{
			get { return RawScanFlags1.IsFlagSet(ScanFlags1.FullPageOCRDocuments); }
			set { RawScanFlags1 = RawScanFlags1.SetFlag(ScanFlags1.FullPageOCRDocuments, value); }
		}

		public bool AutoFullPageOCRBatches
		{
			get { return RawScanFlags1.IsFlagSet(ScanFlags1.AutoFullPageOCRBatches); }
			set { RawScanFlags1 = RawScanFlags1.SetFlag(ScanFlags1.AutoFullPageOCRBatches, value); }
		}

		public bool FullPageOCRRespectLinesPerPage
		{
			get { return RawScanFlags2.IsFlagSet(ScanFlags2.FullPageOCRRespectLinesPerPage); }
			set { RawScanFlags2 = RawScanFlags2.SetFlag(ScanFlags2.FullPageOCRRespectLinesPerPage, value); }
		}

		public long RawScanFlags1
		{
			get { return dataObject.scanflags; }
			set { dataObject.scanflags = value; }
		}

		public long RawScanFlags2
		{
			get { return dataObject.scanflags2; }
			set { dataObject.scanflags2 = value; }
		}

		public long RawScanFlags3
		{
			get { return dataObject.scanflags3; }
			set { dataObject.scanflags3 = value; }
		}

		public long RawScanFlags4
		{
			get { return dataObject.scanflags4; }
			set { dataObject.scanflags4 = value; }
		}

		public long RawScanFlags5
		{
			get { return dataObject.scanflags5; }
			set { dataObject.scanflags5 = value; }
		}

		public long RawScanFlags6
		{
			get { return dataObject.scanflags6; }
			set { dataObject.scanflags6 = value; }
		}

		public long RawScanFlags7
		{
			get { return dataObject.scanflags7; }
			set { dataObject.scanflags7 = value; }
		}

		public bool RevertToInitialDocumentType
		{
			get { return RawScanFlags4.IsFlagSet(ScanFlags4.RevertToInitialDocumentType); }
		}

		public long ScanFileID
		{
			get { return dataObject.scanfilenum; }
		}

		public long MaxQItems
		{
			get { return dataObject.maxqitems; }
		}

		public bool SecureUnindexedDocumentDelete
		{
			get { return RawScanFlags5.IsFlagSet(ScanFlags5.SecureUnindexedDocumentDelete); }
		}

		public bool WorkstationIndexOnly
		{
			get { return RawScanFlags4.IsFlagSet(ScanFlags4.WorkstationIndexOnly); }
		}

		public bool DoubleClickIndex
		{
			get { return RawScanFlags4.IsFlagSet(ScanFlags4.DoubleClickIndex); }
		}

		public string SweepDirectory
		{
			get { return dataObject.sweepdir; }
		}

		public bool SweepImagesOnly
		{
			get { return RawScanFlags3.IsFlagSet(ScanFlags3.SweepImagesOnly); }
		}

		public bool SweepFullIndex
		{
			get { return RawScanFlags3.IsFlagSet(ScanFlags3.SweepFullIndex); }
		}

		public long Threshold
		{
			get { return dataObject.thresh; }
		}

		public bool UseDocumentReindexQueue
		{
			get { return RawScanFlags2.IsFlagSet(ScanFlags2.UseDocumentReindexQueue); }
		}

		public bool UseQueueSortingQueue
		{
			get { return RawScanFlags5.IsFlagSet(ScanFlags5.UseQueueSortingQueue); }
		}

		public bool UseScanQueuePostIndexSorting
		{
			get { return RawScanFlags6.IsFlagSet(ScanFlags6.UseScanQueuePostIndexSorting); }
		}

		public bool UseDocumentSeparationQueue
		{
			get { return RawScanFlags1.IsFlagSet(ScanFlags1.UseDocumentSeparationQueue); }
		}

		public bool UseManagerResolutionQueue
		{
			get { return !RawScanFlags4.IsFlagSet(ScanFlags4.NoManagerResolutionQueue); }
		}

		public long VBScriptID
		{
			get { return dataObject.vbscriptnum; }
		}

		public bool WebDAVEnabled
		{
			get { return RawScanFlags4.IsFlagSet(ScanFlags4.WebDAVEnabled); }
		}

		public bool KeepKeywords
		{
			get { return RawScanFlags1.IsFlagSet(ScanFlags1.KeepKeywords); }
		}

		public bool KeepCommonKeywords
		{
			get { return RawScanFlags1.IsFlagSet(ScanFlags1.KeepCommonKeywords); }
		}

		public bool KeepCommonPreIndex
		{
			get { return RawScanFlags3.IsFlagSet(ScanFlags3.KeepCommonPreIndex); }
		}

		public bool ReplaceCommonPreIndex
		{
			get { return RawScanFlags3.IsFlagSet(ScanFlags3.ReplaceCommonPreIndex); }
		}

		public bool KeepKeysIndexDTChange
		{
			get { return RawScanFlags6.IsFlagSet(ScanFlags6.KeepKeysIndexDTChange); }
		}

		public bool TabCycleSuspectKeys
		{
			get { return RawScanFlags5.IsFlagSet(ScanFlags5.TabCycleSuspectKeys); }
		}

		public bool ForcePrompt
		{
			get { return RawScanFlags1.IsFlagSet(ScanFlags1.ForcePrompt); }
		}

		public bool DiscardBlankPage
		{
			get { return RawScanFlags1.IsFlagSet(ScanFlags1.DiscardBlankPage); }
		}

		public bool SeparateOnBlankPage
		{
			get { return RawScanFlags1.IsFlagSet(ScanFlags1.SeparateOnBlankPage); }
		}

		public bool DiscardPatchPage
		{
			get { return RawScanFlags1.IsFlagSet(ScanFlags1.DiscardPatchPage); }
		}

		public bool DiscardPatchPageBack
		{
			get { return RawScanFlags2.IsFlagSet(ScanFlags2.DiscardPatchPageBack); }
		}

		public bool SeparateOnPatchPage
		{
			get { return RawScanFlags1.IsFlagSet(ScanFlags1.SeparateOnPatchPage); }
		}

		public bool ClearKeywordOnDocumentSeparation
		{
			get { return RawScanFlags5.IsFlagSet(ScanFlags5.ClearKeywordOnDocumentSeparation); }
		}

		public bool LogKeywordModifications
		{
			get { return RawScanFlags5.IsFlagSet(ScanFlags5.LogKeywordModifications); }
		}

		public bool PreventKeywordAppend
		{
			get { return RawScanFlags6.IsFlagSet(ScanFlags6.PreventKeywordAppend); }
		}

		public bool SetKeywordsAsReadOnly
		{
			get { return RawScanFlags1.IsFlagSet(ScanFlags1.SetKeywordsAsReadOnly); }
		}

		public bool RecurseSubdirectories
		{
			get { return RawScanFlags2.IsFlagSet(ScanFlags2.RecurseSubdirectories); }
		}

		public bool DeleteSweptFolders
		{
			get { return RawScanFlags4.IsFlagSet(ScanFlags4.DeleteSweptFolders); }
		}

		public bool CheckSweepResolution
		{
			get { return RawScanFlags2.IsFlagSet(ScanFlags2.CheckSweepResolution); }
		}

		public bool OneDocPerSubFolder
		{
			get { return RawScanFlags4.IsFlagSet(ScanFlags4.OneDocPerSubFolder); }
		}

		public bool BatchPerSecondLevelFolder
		{
			get { return RawScanFlags4.IsFlagSet(ScanFlags4.BatchPerSecondLevelFolder); }
		}

		public bool MedicalRecordDeficiencyDrop
		{
			get { return RawScanFlags6.IsFlagSet(ScanFlags6.MedicalRecordDeficiencyDrop); }
		}

		public bool BringAppendTargetToBatch
		{
			get { return RawScanFlags6.IsFlagSet(ScanFlags6.BringAppendTargetToBatch); }
		}

		public bool PreventAutofillsAtScanTime
		{
			get { return RawScanFlags6.IsFlagSet(ScanFlags6.PreventAutofillsAtScanTime); }
		}

		public bool MarkRescanDuringIndexing
		{
			get { return RawScanFlags6.IsFlagSet(ScanFlags6.MarkRescanDuringIndexing); }
		}

		public bool PreventManualIndexDefaultDocumentType
		{
			get { return RawScanFlags5.IsFlagSet(ScanFlags5.PreventManualIndexDefaultDocumentType); }
		}

		public bool ClearFolderKeywords
		{
			get { return RawScanFlags1.IsFlagSet(ScanFlags1.ClearFolderKeywords); }
		}

		public bool ForceRequiredKeywordsOnScan
		{
			get { return RawScanFlags6.IsFlagSet(ScanFlags6.ForceRequiredKeywordsOnScan); }
		}

		public bool BarcodeAppendMatches
		{
			get { return RawScanFlags2.IsFlagSet(ScanFlags2.BarcodeAppendMatches); }
		}

		public bool BarcodeAppendEntireDocument
		{
			get { return RawScanFlags2.IsFlagSet(ScanFlags2.BarcodeAppendEntireDocument); }
		}

		public bool BarcodeAppendToBeginning
		{
			get { return RawScanFlags5.IsFlagSet(ScanFlags5.BarcodeAppendToBeginning); }
		}

		public bool MaintainBlankPages
		{
			get { return RawScanFlags6.IsFlagSet(ScanFlags6.MaintainBlankPages); }
		}

		public bool RestrictedQARescan
		{
			get { return RawScanFlags7.IsFlagSet(ScanFlags7.RestrictedQARescan); }
		}

		public bool CustomScanProcess
		{
			get { return RawScanFlags7.IsFlagSet(ScanFlags7.IsScanProcessQueue); }
			set { RawScanFlags7 = RawScanFlags7.SetFlag(ScanFlags7.IsScanProcessQueue, value); }
		}

		public bool PreventUndoDuringIndex
		{
			get { return RawScanFlags7.IsFlagSet(ScanFlags7.PreventUndoDuringIndex); }
		}

		public bool StoreKeywordSetData
		{
			get { return RawScanFlags1.IsFlagSet(ScanFlags1.StoreKeywordSetData); }
		}

		public bool DisableAppendPage
		{
			get { return RawScanFlags1.IsFlagSet(ScanFlags1.DisableAppendPage); }
		}

		public bool DisableClassificationVerification
		{
			get { return RawScanFlags7.IsFlagSet(ScanFlags7.DisableClassificationVerification); }
		}

		public ScanImageProcessList ScanImageProcesses
		{
			get
			{
				// Double-checked lazy load: the outer check skips the lock once the list exists,
				// and the inner check stops two threads from both loading it. The lock is taken on
				// the object itself.
				if (_sipfList == null)
				{
					lock (this)
					{
						if (_sipfList == null)
						{
							_sipfList = ScanImageProcess.GetScanImageProcessesForScanQueue(this);
						}
					}
				}
				return _sipfList;
			}
		}

		public long FacilityID
		{
			get { return dataObject.facilitynum; }
		}

		/// <summary>
		/// SortOrder is not stored on dataObject. It is set from outside, and its value decides
		/// whether a queue is displayed (&gt; 0) or hidden (&lt;= 0).
		/// </summary>
		public long SortOrder { get; set; }

		#endregion

		#region "IAutoNameable"

		string IAutoNameable.GetAutoNameSymbolMember(AutoNameUtility.AutoNameSymbolExpansionOptions options)
		{
			// The tokens are case-sensitive. Date and time use the data source clock, not the
			// local one. "#" and any unknown token return null, while "#2" and "E" expand to an
			// empty string.
			switch (options.Match.Groups["token"].Value)
			{
				case "N":
					return Name;
				case "D":
					// This relies on _session, so GetAutoName must have set it first. Called
					// another way, the session-based cases here fail on a null _session.
					return DateTimeFormatUtility.ToString(DataSource.GetDataSourceTime(_session.DataSourceName), DateTimeFormat.ShortDate);
				case "I":
					return DateTimeFormatUtility.ToString(DataSource.GetDataSourceTime(_session.DataSourceName), DateTimeFormat.ShortTime);
				case "U":
					return _session.User.Name;
				case "R":
					return _session.User.RealName;
				case "#":
					return null;
				case "W":
					// A session with no workstation yields an empty name instead of failing.
					if (_session.Workstation == null)
					{
						return string.Empty;
					}
					return _session.Workstation.Name;
				case "#2":
					return string.Empty;
				case "E":
					return string.Empty;
				case "%":
					return "%";
				default:
					return null;
			}
		}

		string IAutoNameable.AutoNameString
		{
			get { return AutoNameString; }
		}

		string IAutoNameable.AutoNameStringLocalized
		{
			get { return AutoNameStringLocalized; }
		}

		Regex IAutoNameable.AutoNameRegex
		{
			get { return AutoNameUtility.RegEx.ScanQueueAutoName; }
		}

		#endregion
	}
}
