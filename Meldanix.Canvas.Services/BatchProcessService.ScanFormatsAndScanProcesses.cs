/*
 * Serves request handlers on the batch process service that read scan formats, scan queues, scan
 * processes and batch document sets for the current session and write them as named output
 * parameters on SoaResponse. Each handler reads its inputs with GetRequestProperty, calls static
 * lookups on ScanFormat, ScanQueue, ScanProcessManager, BatchScan or BatchDocumentSet, and builds
 * Element and ElementList trees for the response. Several handlers start from the queues displayed
 * for the session's user and workstation. When an input ID is zero or missing, most handlers add
 * no output, except GetScanFormatByID, which still returns an element built from a new ScanFormat.
 * Exceptions are caught only in GetAssignedScanQueues, GetScanProcesses and GetScanQueueProcesses.
 */
using Meldanix.Common;
using Meldanix.Common.Acquisition;
using Meldanix.Core;
using Meldanix.Core.Batch;
using Meldanix.Core.Batch.Routing;
using Meldanix.Data;
using Meldanix.Logging;
using Meldanix.Public;
using Meldanix.Services;
using Meldanix.Types;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Meldanix.Canvas.Services
{
	internal partial class BatchProcessService : ServiceClassBase
	{
		/// <summary>
		/// Returns the scan formats for batch scanning, or for scanning from disk when
		/// scanFromDiskOnly is set. It also returns a one-column display layout, and sometimes the
		/// pending global format changes.
		/// </summary>
		[ServiceMethod("GetFullScanFormats")]
		[ServiceParameter("scanFromDiskOnly", false)]
		[ServiceParameter("scanFormats", false, ServiceParameterDirection.Output)]
		[ServiceParameter("globalFormatChanges", false, ServiceParameterDirection.Output)]
		[ServiceParameter("displayColumns", false, ServiceParameterDirection.Output)]
		private void GetFullScanFormats()
		{
			bool scanFromDiskOnly = GetRequestProperty("scanFromDiskOnly", false);
			ElementList scanFormatList = new ElementList("scanFormats");
			ElementList formatChanges = new ElementList();
			bool autoApplyGlobalFormatChanges = false;

			// The returned list is used only when the out flag comes back false. The out list of
			// changes is sent only when that flag is true.
			ScanFormatList availableFormats = ScanFormat.CheckForPendingGlobalFormatUpdates(Session, scanFromDiskOnly, out autoApplyGlobalFormatChanges, out formatChanges);

			// If the global formats need to be applied
			if (autoApplyGlobalFormatChanges)
			{
				// When global changes are auto-applied, the formats come from a fresh query
				// instead of availableFormats. That query is the disk-only one when
				// scanFromDiskOnly is set.
				foreach (ScanFormat sf in scanFromDiskOnly ? ScanFormat.GetBatchScanFromDiskFormats(Session) : ScanFormat.GetBatchScanFormats(Session))
				{
					scanFormatList.AddFast(createScanFormatElement(sf));
				}
				// In the other branch globalFormatChanges is never added, so callers must treat
				// that output as optional.
				SoaResponse.AddParameter("globalFormatChanges", formatChanges);
			}
			else
			{
				foreach (ScanFormat sf in availableFormats)
				{
					scanFormatList.AddFast(createScanFormatElement(sf));
				}
			}

			SoaResponse.AddParameter("scanFormats", scanFormatList);

			ElementList columnList = new ElementList("DisplayColumnCollection");
			// The single display column is keyed "scanFormatName", with header "Scan Format",
			// string type and width 400.
			Element col1 = CreateDisplayColumnElement("scanFormatName", "Scan Format", DataType.String, 400);
			columnList.AddFast(col1);

			SoaResponse.AddParameter("displayColumns", columnList);
		}

		/// <summary>
		/// Lists every global scan format as elements. If there are none, it sends an empty
		/// globalScanFormats list.
		/// </summary>
		[ServiceMethod("GetExistingGlobalScanFormats")]
		[ServiceParameter("globalScanFormats", false, ServiceParameterDirection.Output)]
		private void GetExistingGlobalScanFormats()
		{
			ElementList scanFormatElements = new ElementList();
			foreach (ScanFormat sf in ScanFormat.GetGlobalScanFormats(Session))
			{
				scanFormatElements.AddFast(createScanFormatElement(sf));
			}

			SoaResponse.AddParameter("globalScanFormats", scanFormatElements);
		}

		/// <summary>
		/// Finds the default scan format and default page location for the workstation's
		/// scan-and-index queue. Either output is omitted when it cannot be determined, including
		/// when no displayed queue qualifies.
		/// </summary>
		[ServiceMethod("GetScanFormatAndDefaultLocationForScanMorePages")]
		[ServiceParameter("defaultLoc", false, ServiceParameterDirection.Output)]
		[ServiceParameter("sfID", false, ServiceParameterDirection.Output)]
		private void GetScanFormatAndDefaultLocationForScanMorePages()
		{
			ScanQueueList scanQueues = ScanQueue.GetDisplayedScanQueuesForUserWorkstation(Session);

			if ((scanQueues != null) && (scanQueues.Count > 0))
			{
				// Sorting comes before filtering, so the chosen queue is the alphabetically first
				// displayed queue whose RawScanFlags4 has ScanQueueEnableScanAndIndex.
				ScanQueue firstScanQueue = scanQueues.OrderBy(sq => sq.Name)
													 .Where(sq => FlagUtility.IsFlagSet(sq.RawScanFlags4, ScanFlags4.ScanQueueEnableScanAndIndex))
													 .FirstOrDefault();
				// The value -1 means unknown and suppresses defaultLoc below.
				long defaultScanLocation = -1;

				if (firstScanQueue != null)
				{
					// Only the three location bits are kept. None set gives 1, Back alone gives 0,
					// Both gives 2 and Prompt gives 3. Any other masked value matches no case and
					// leaves -1.
					switch (firstScanQueue.RawScanFlags2 & (long)(ScanFlags2.AdhocQueueDefaultLocationBack | ScanFlags2.AdhocQueueDefaultLocationBoth | ScanFlags2.AdhocQueueDefaultLocationPrompt))
					{
						case 0:
							defaultScanLocation = 1;
							break;
						case (long)ScanFlags2.AdhocQueueDefaultLocationBack:
							defaultScanLocation = 0;
							break;
						case (long)ScanFlags2.AdhocQueueDefaultLocationBoth:
							defaultScanLocation = 2;
							break;
						case (long)ScanFlags2.AdhocQueueDefaultLocationPrompt:
							defaultScanLocation = 3;
							break;
					}

					long scanFormatId = ScanQueue.GetDefaultScanFormatIDByScanQueueID(Session.DataSourceName, Session.Workstation.ID, firstScanQueue.ID);

					// A non-positive format ID is treated as no default, so sfID is left out.
					if (scanFormatId > 0)
					{
						SoaResponse.AddParameter("sfID", scanFormatId);
					}

					if (defaultScanLocation != -1)
					{
						SoaResponse.AddParameter("defaultLoc", defaultScanLocation);
					}
				}
			}
		}

		/// <summary>
		/// Always adds scanFormat. A non-positive ID, or one that finds no format, yields the
		/// element of a default-constructed ScanFormat instead of an error.
		/// </summary>
		[ServiceMethod("GetScanFormatByID")]
		[ServiceParameter("ID", true)]
		[ServiceParameter("scanFormat", false, ServiceParameterDirection.Output)]
		private void GetScanFormatByID()
		{
			long scanFormatID = GetRequestProperty("ID", (long)0);

			if (scanFormatID > 0)
			{
				ScanFormat scanFormatObj = ScanFormat.GetScanFormatByID(Session, scanFormatID);

				if (scanFormatObj != null)
				{
					SoaResponse.AddParameter("scanFormat", createScanFormatElement(scanFormatObj));
				}
				else
				{
					SoaResponse.AddParameter("scanFormat", createScanFormatElement(new ScanFormat()));
				}
			}
			else
			{
				SoaResponse.AddParameter("scanFormat", createScanFormatElement(new ScanFormat()));
			}
		}

		/// <summary>
		/// This is used in the scenario where there is no AdHoc ScanQueue for a workstation and scanning needs to be done from the file system.
		/// </summary>
		[ServiceMethod("GetAdhocScanFormat")]
		[ServiceParameter("scanFormat", false, ServiceParameterDirection.Output)]
		private void GetAdhocScanFormat()
		{
			// When no ad hoc format exists for the workstation, the response carries no scanFormat
			// parameter.
			ScanFormat scanFormatObj = ScanFormat.GetAdhocScanFormat(Session, Session.Workstation.ID);

			if (scanFormatObj != null)
			{
				SoaResponse.AddParameter("scanFormat", createScanFormatElement(scanFormatObj));
			}
		}

		[ServiceMethod("GetDefaultScanFormatByScanQueueID")]
		[ServiceParameter("ScanQueueID", true)]
		[ServiceParameter("sfID", false, ServiceParameterDirection.Output)]
		private void GetDefaultScanFormatByScanQueueID()
		{
			long scanQueueId = GetRequestProperty("ScanQueueID", (long)0);

			if (scanQueueId > 0)
			{
				// Unlike the scan-more-pages handler, this one adds sfID whatever the lookup
				// returns, including zero or a negative value.
				long scanFormatId = ScanQueue.GetDefaultScanFormatIDByScanQueueID(Session.DataSourceName, Session.Workstation.ID, scanQueueId);
				SoaResponse.AddParameter("sfID", scanFormatId);
			}
		}

		[ServiceMethod("GetPreIndexData")]
		[ServiceParameter("ScanQueueID", true)]
		[ServiceParameter("defaultDocID", false, ServiceParameterDirection.Output)]
		[ServiceParameter("fullIndex", false, ServiceParameterDirection.Output)]
		private void GetPreIndexData()
		{
			// A missing or non-positive ScanQueueID produces no outputs and no log entry.
			long scanQueueId = GetRequestProperty("ScanQueueID", (long)0);

			if (scanQueueId > 0)
			{
				ScanQueue scanQueueObj = ScanQueue.FromID(Session, scanQueueId);

				if (scanQueueObj != null)
				{
					SoaResponse.AddParameter("defaultDocID", scanQueueObj.DefaultDocumentTypeID);
					// fullIndex is the inverse of the queue's DefaultPreindex flag: pre-indexing
					// queues report false, all others true.
					if (scanQueueObj.DefaultPreindex)
					{
						SoaResponse.AddParameter("fullIndex", false);
					}
					else
					{
						SoaResponse.AddParameter("fullIndex", true);
					}
				}
				else
				{
					// A null result from FromID is logged as a missing right on the queue, and
					// neither output is sent.
					DiagnosticsLogger.WriteErrorMessage(String.Format("User does not have rights to scan queue {0}", scanQueueId));
				}
			}
		}

		[ServiceMethod("GetBatchAutoName")]
		[ServiceParameter("ScanQueueID", true)]
		[ServiceParameter("batchName", false, ServiceParameterDirection.Output)]
		private void GetBatchAutoName()
		{
			long scanQueueID = GetRequestProperty("ScanQueueID", (long)0);

			if (scanQueueID > 0)
			{
				// Loads every queue visible to the session and matches by ID. An ID not in that
				// set is logged as a rights failure and no batchName is added.
				IEnumerable<ScanQueue> allScanQueues = ScanQueue.GetScanQueues(Session);

				ScanQueue selectedQueue = allScanQueues.FirstOrDefault(x => x.ID == scanQueueID);

				if (selectedQueue != null)
				{
					SoaResponse.AddParameter("batchName", selectedQueue.GetAutoName(Session));
				}
				else
				{
					DiagnosticsLogger.WriteErrorMessage(String.Format("User does not have rights to scan queue {0}", scanQueueID));
				}
			}
		}

		[ServiceMethod("GetAssignedScanQueues")]
		[ServiceParameter("returnBatchCount", false, ServiceParameterDirection.Input)]
		[ServiceParameter("scanqueues", false, ServiceParameterDirection.Output)]
		private void GetAssignedScanQueues()
		{
			try
			{
				bool returnBatchCount = GetRequestProperty("returnBatchCount", false);
				ElementList sqElementList = new ElementList("scanqueues");

				ScanQueueList scanQueues = ScanQueue.GetDisplayedScanQueuesForUserWorkstation(Session);

				// Starting with an empty dictionary keeps the ContainsKey check valid when counts
				// are not requested.
				var queueCount = new Dictionary<ScanQueue, long>();
				if (returnBatchCount)
				{
					// The counts dictionary is keyed by ScanQueue objects, so a queue gets
					// batchcount only if that object is a key in the returned dictionary.
					queueCount = new ScanProcessManager(Session).GetBatchCountsByScanQueues(scanQueues);
				}

				foreach (ScanQueue sq in scanQueues)
				{
					// Null entries in the queue list are skipped, not emitted as empty elements.
					if (sq != null)
					{
						Element sqElement = new Element("sq");
						sqElement.Properties.Add("scanqueuename", sq.NameLocalized);
						sqElement.Properties.Add("scanqueuenum", sq.ID);
						sqElement.Properties.Add("bitmapnum", sq.BitmapID);

						if (returnBatchCount && queueCount.ContainsKey(sq))
						{
							sqElement.Properties.Add("batchcount", queueCount[sq]);
						}

						sqElementList.AddFast(sqElement);
					}
				}
				 
				SoaResponse.AddParameter("scanqueues", sqElementList);
			}
			catch (Exception ex)
			{
				ErrorViewerWriter.Write(ex);
			}
		}

		[ServiceMethod("GetScanProcesses")]
		[ServiceParameter("scanProcess", true, ServiceParameterDirection.Output)]
		private void GetScanProcesses()
		{
			try
			{
				ScanQueueList scanQueues = ScanQueue.GetDisplayedScanQueuesForUserWorkstation(Session);

				ScanProcessManager mm = new ScanProcessManager(Session);

				// Process data for the displayed queues goes through CreateScanProcessElementList.
				// Any exception is both logged and returned as the response error.
				SoaResponse.AddParameter("scanProcess", CreateScanProcessElementList(mm.GetScanProcessByScanQueues(scanQueues)));
			}
			catch (Exception ex)
			{
				ErrorViewerWriter.Write(ex);
				SoaResponse.Error = new ServiceError(ex);
			}
		}

		[Obsolete("Do Not Use - Method only called in ScanProcessEditor which was made obsolete in OnBase16")]
		[ServiceMethod("GetScanQueueProcesses")]
		[ServiceParameter("scanProcess", true, ServiceParameterDirection.Output)]
		private void GetScanQueueProcesses()
		{
			try
			{
				ScanQueueList scanQueues = ScanQueue.GetDisplayedScanQueuesForUserWorkstation(Session);

				// Reconciliation runs before the queue processes and status counts are read.
				ScanProcessManager.ReconcileProcesses(Session);
				
				var queueProcesses = new ScanProcessManager(Session).GetQueueProcess();

				// Item1 maps IDs to counts and becomes the statusCounts list. Item2 maps scan
				// queue IDs to batch counts for each process row.
				var statusCounts = ScanProcessManager.GetStatusCounts(Session, scanQueues);

				Element scanProcess = new Element("scanProcess");

				ElementList counts = new ElementList("counts");
				foreach (KeyValuePair<long, long> kvp in statusCounts.Item1)
				{
					Element statusCount = new Element("statusCount");
					statusCount.SetProperty("ID", kvp.Key);
					statusCount.SetProperty("Count", kvp.Value);
					counts.AddFast(statusCount);
				}
				scanProcess.SetProperty("statusCounts", counts);

				ElementList scanProcessQueues = new ElementList("scanProcessQueues");
				// Each entry pairs a scan queue (Item1) with its process record (Item2). Queue
				// fields and process fields are merged into one sqProcess element.
				foreach (var process in queueProcesses)
				{
					Element scanProcessQueue = new Element("sqProcess");

					scanProcessQueue.Properties.Add("spxsqnum", process.Item2.ID);
					scanProcessQueue.Properties.Add("customProcess", process.Item1.CustomScanProcess);
					scanProcessQueue.Properties.Add("scanqueuenum", process.Item1.ID);
					scanProcessQueue.Properties.Add("scanqueuename", process.Item1.Name);
					scanProcessQueue.Properties.Add("revisionnum", process.Item2.RevisionID);
					// A queue absent from Item2 reports a batch count of 0 rather than being
					// skipped.
					scanProcessQueue.Properties.Add("batchcount", statusCounts.Item2.ContainsKey(process.Item1.ID) ? statusCounts.Item2[process.Item1.ID] : 0);
					scanProcessQueue.Properties.Add("custom", process.Item2.ProcessDetails.Custom);
					scanProcessQueue.Properties.Add("active", process.Item2.Active);
					scanProcessQueue.Properties.Add("subprocess", process.Item2.ProcessDetails.SubProcess);
					scanProcessQueue.Properties.Add("sortorder", process.Item1.SortOrder);

					// processname and startid are only emitted for sub-processes, so consumers
					// must not expect them on top-level processes.
					if (process.Item2.ProcessDetails.SubProcess)
					{
						scanProcessQueue.Properties.Add("processname", process.Item2.ProcessName);
						scanProcessQueue.Properties.Add("startid", process.Item2.ProcessDetails.StartID);
					}

					// The process steps are built with the queue ID passed along, tying each step
					// list to its owning queue.
					scanProcessQueue.Properties.Add("process", CreateCustomScanProcessElementList(process.Item2.ProcessDetails.Process, process.Item1.ID));

					scanProcessQueues.AddFast(scanProcessQueue);
				}
				scanProcess.SetProperty("scanProcess", scanProcessQueues);

				SoaResponse.AddParameter("scanProcess", scanProcess);
			}
			catch (Exception ex)
			{
				ErrorViewerWriter.Write(ex);
				SoaResponse.Error = new ServiceError(ex); 
			}
		}

		/// <summary>
		/// Returns one element per document set of the given batch. It can include per-set document
		/// counts and the name of the user holding a lock.
		/// </summary>
		[ServiceMethod("GetBatchDocSetsForBatch")]
		[ServiceParameter("batchnum", true, ServiceParameterDirection.Input)]
		[ServiceParameter("getDocCounts", false, ServiceParameterDirection.Input)]
		[ServiceParameter("returnLockData", false, ServiceParameterDirection.Input)]
		[ServiceParameter("docsets", true, ServiceParameterDirection.Output)]
		private void GetBatchDocSetsForBatch()
		{
			// RequestParms
			long batchId = GetRequestProperty("batchnum", (long)0);
			bool showLocked = GetRequestProperty("returnLockData", false);
			// getDocCounts defaults to true when absent, while returnLockData defaults to false.
			bool getDocCounts = GetRequestProperty("getDocCounts", true);

			// Assemble document set list
			IEnumerable<BatchDocumentSet> docSetList = BatchDocumentSet.GetBatchDocSetsByBatchId(Session,
				batchId, getDocCounts);

			// Creates the element to hold the docsets
			ElementList docSetElements = new ElementList("documentsets");

			// An empty dictionary stands in when locks are not requested, so lookups below need no
			// null check.
			var docSetLocks = new Dictionary<long, string>();
			if (showLocked)
			{
				// GetLockedDocSets takes only the session. Its results are matched to this batch's
				// sets by DocumentSetID, and the value is the locking user's name.
				docSetLocks = BatchScan.GetLockedDocSets(Session);
			}

			foreach (BatchDocumentSet bds in docSetList)
			{
				Element docSetElement = new Element();
				// A set with no status step reports scan process ID 0. The same value feeds the
				// hash below.
				long processID = bds?.StatusStep != null ? bds.StatusStep.ScanProcessXScanQueueID : 0;
				// lockingUser stays null when locks were not requested or the set is not in the
				// lock map, and then lockedByUser is omitted.
				string lockingUser = showLocked && docSetLocks.Keys.Contains(bds.DocumentSetID) ? docSetLocks[bds.DocumentSetID] : null;

				if (lockingUser != null)
				{
					docSetElement.Properties.Add("lockedByUser", docSetLocks[bds.DocumentSetID]);
				}
				// Every batch- and queue-derived field falls back to 0, an empty string or false
				// when Batch or its ScanQueue is null.
				docSetElement.Properties.Add("batchnum", bds.Batch != null ? bds.Batch.ID : 0);
				docSetElement.Properties.Add("batchname", (bds.Batch != null ? bds.Batch.Name : string.Empty));
				docSetElement.Properties.Add("queuename", (bds.Batch != null && bds.Batch.ScanQueue != null ? bds.Batch.ScanQueue.Name : string.Empty));
				docSetElement.Properties.Add("queuenum", (bds.Batch != null && bds.Batch.ScanQueue != null? bds.Batch.ScanQueue.ID : 0));
				// Without a batch, scandate is the epoch value of BelviZaEmptyTime.Value rather
				// than being omitted.
				docSetElement.Properties.Add("scandate", (bds.Batch != null ? Utility.DateTimeToEpoch(bds.Batch.StartDate) : Utility.DateTimeToEpoch(BelviZaEmptyTime.Value)));
				docSetElement.Properties.Add("action", bds.StatusStep != null ? (int)bds.StatusStep.Action : 0);
				docSetElement.Properties.Add("stepnum", bds.StatusStep != null ? bds.StatusStep.ID : 0);
				docSetElement.Properties.Add("stepname", (bds.StatusStep != null ? bds.StatusStep.Name : string.Empty));
				docSetElement.Properties.Add("substatus", (long)bds.DocumentSetSubStatus);
				docSetElement.Properties.Add("docsetid", bds.DocumentSetID);
				docSetElement.Properties.Add("queueopondoubleclk", (bds.Batch != null && bds.Batch.ScanQueue != null ? bds.Batch.ScanQueue.DoubleClickIndex : false));
				docSetElement.Properties.Add("scanprocessid", processID);
				// A missing batch reports the BatchStatus.None value as its status.
				docSetElement.Properties.Add("status", bds.Batch != null ? (long)bds.Batch.Status : (long)Meldanix.Common.Core.BatchStatus.None);
				if (getDocCounts)
				{
					docSetElement.Properties.Add("totaldocuments", bds.DocumentCount);
				}
				// The hash is computed from the same processID, getDocCounts flag and lockingUser
				// value used for the fields above.
				docSetElement.Properties.Add("hashcode", BatchDocumentSet.GetHashCode(bds, processID, getDocCounts, lockingUser));

				docSetElements.AddFast(docSetElement);
			}

			SoaResponse.AddParameter("docsets", docSetElements);
		}
	}
}
