/*
 * Service endpoints that report scan queues and scan batches to the client and save the user's
 * queue order for a workstation. Most endpoints read their inputs with GetRequestProperty or
 * GetRequestElementList and resolve a queue set from the session: either one requested queue or
 * the queues displayed for this user and workstation. They fetch data through ScanQueue,
 * BatchScan, BatchQuery and PendingCommitBatch, turn each result into an Element, and collect the
 * elements in an ElementList that is written to SoaResponse. The two batch listings apply the same
 * visibility rule: a batch in a workstation-index-only queue is shown only when IsSameWorkstation
 * holds for it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Meldanix.Types;
using Meldanix.Services;
using Meldanix.Core.Data;
using Meldanix.Core.Batch;
using Meldanix.Common.Core;
using Meldanix.Core;
using Meldanix.Common;
using Meldanix.Logging;
using Meldanix.Public;
using Meldanix.Core.Compatibility;

namespace Meldanix.Canvas.Services
{
	partial class BatchProcessService : ServiceClassBase
	{
		#region Services

		#region GetSelectedScanQueues

		/// <summary>
		/// Gets selected scan queues
		/// </summary>
		[ServiceMethod("GetSelectedScanQueues")]
		[ServiceParameter("scanqueues", false, ServiceParameterDirection.Out)]
		private void GetSelectedScanQueues()
		{
			// Any exception reaches the service framework unchanged, because the catch block only
			// rethrows it.
			try
			{
                ElementList scanQueuesReturn = new ElementList("scanqueues");
                // This is the set of queues shown on this workstation; it is used only to test
                // membership for the display flag.
                ScanQueueList workstationScanQueues = ScanQueue.GetDisplayedScanQueuesForUserWorkstation(Session);
                ScanQueueList allScanQueues = ScanQueue.GetScanQueues(Session);

                // Every queue in the system is emitted, not only the displayed ones, so the client
                // receives the full list and the display flag marks which queues are currently
                // shown.
                foreach (ScanQueue sq in allScanQueues)
                {
                    Element scanQueueElement = new Element("sq");
                    scanQueueElement.Properties.Add("scanqueuenum", sq.ID);
                    scanQueueElement.Properties.Add("scanqueuename", sq.NameLocalized);
                    // Find returning null means the queue is not in the displayed set, so display
                    // is false for it.
                    scanQueueElement.Properties.Add("display", (workstationScanQueues.Find(sq.ID) != null));
                    scanQueuesReturn.AddFast(scanQueueElement);
                }
                SoaResponse.AddParameter("scanqueues", scanQueuesReturn);
			}
			catch (Exception)
			{
				throw;
			}			
		}		
		#endregion GetSelectedScanQueues

		#region GetAvailableScanQueues
		/// <summary>
		/// Gets the available scan queues by the current user for the current workstation. ie available for scanning by this user in this workstation.
		/// </summary>
		[ServiceMethod("GetAvailableScanQueues")]
		[ServiceParameter("scanqueues", false, ServiceParameterDirection.Out)]
		private void GetAvailableScanQueues()
		{
			try
			{
                ElementList scanQueuesReturn = new ElementList("scanqueues");
				
                // The result is built from the hidden queues, not the displayed ones, and each
                // entry carries only its ID and localized name.
                ScanQueueList scanQueues = ScanQueue.GetHiddenScanQueuesForUserWorkstation(Session);

				foreach(ScanQueue sq in scanQueues)
				{
                    Element scanQueueElement = new Element("sq");
                    scanQueueElement.Properties.Add("scanqueuenum", sq.ID);
                    scanQueueElement.Properties.Add("scanqueuename", sq.NameLocalized);
                    scanQueuesReturn.AddFast(scanQueueElement);
				}
                SoaResponse.AddParameter("scanqueues", scanQueuesReturn);
			}
			catch (Exception)
			{
				throw;
			}
			
		}
		#endregion GetAvailableScanQueues

		#region SaveScanQueueList
		/// <summary>
		/// Save the zero based sort order of a scanqueue list for a workstation 
		/// </summary>
		[ServiceMethod("SaveScanQueueList")]
		[ServiceParameter("scanqueuelist", true, ServiceParameterDirection.In)]
		private void SaveScanQueueList()
		{
			try
			{
                ElementList ebagScanQueueList = GetRequestElementList("scanqueueList");
				ScanQueueXUserWorkstationList list = new ScanQueueXUserWorkstationList();
                
                foreach (Element ebagScanQueue in ebagScanQueueList)
                {
                    // Each request element supplies sqid and sortOrder. A value that
                    // Convert.ToInt64 cannot parse throws here, before the save call is reached,
                    // so nothing is stored.
                    list.Add(new ScanQueueXUserWorkstation(Convert.ToInt64(ebagScanQueue.GetProperty("sqid")), Session, Convert.ToInt64(ebagScanQueue.GetProperty("sortOrder"))));
				}
				// All entries are passed together in one call, so the save receives the complete
				// ordering at once.
				ScanQueue.SaveScanQueuesForUserForWorkstation(Session, list);
			}
			catch (Exception)
			{
				throw;
			}
		}
		#endregion SaveScanQueueList

		#region GetScanBatchesbyStatus
		/// <summary>
		/// Gets scan batches by status
		/// </summary>
		/// <remarks>
		/// The status request is a combo box item. This val is meant to only be for the status on the select step
		/// if they want Select+Confirmation they pass in Select status, and then we also see if they want confirm
		/// if so we do another search and append it to the array.
		/// </remarks>
		[ServiceMethod("GetScanBatchesbyStatus")]
		[ServiceParameter("status", true, ServiceParameterDirection.In)]
		[ServiceParameter("scanqueuenum", false)]
		[ServiceParameter("datestart", false)]
		[ServiceParameter("dateend", false)]
		[ServiceParameter("minbatchnum", false)]
		[ServiceParameter("maxbatchnum", false)]
		[ServiceParameter("batchname", false)]
		[ServiceParameter("queuename", false)]
		[ServiceParameter("getDocCounts", false)]
		[ServiceParameter("returnLockData", false)]
		[ServiceParameter("scanbatches", false, ServiceParameterDirection.Out)]
		[ServiceParameter("totalcount", false, ServiceParameterDirection.Out)]
		private void GetScanBatchesbyStatus()
		{
            ElementList scanBatchList = new ElementList("scanbatches");
			BatchScanList batches = new BatchScanList();
			ScanQueueList scanqueues = new ScanQueueList();
			// The defaults give an effectively open date range, from 1 Jan 1964 up to the current
			// time.
			DateTime start = GetRequestProperty("datestart", new DateTime(1964, 1, 1));
            DateTime end = GetRequestProperty("dateend", DateTime.Now);
			long status = GetRequestProperty("status", (long)0);
			long queueID = GetRequestProperty("scanqueuenum",(long)0);
			// A zero bound disables the ID range. The range is applied only in the Committed
			// branch and only when both bounds are positive, so min=100 with max=0 adds no range.
			long minBatchNum = GetRequestProperty("minbatchnum", (long)0);
			long maxBatchNum = GetRequestProperty("maxbatchnum", (long)0);
			string batchName = GetRequestProperty("batchname", string.Empty);
			string queueName = GetRequestProperty("queueName", string.Empty);
			// Both flags default to true, so a request that omits them gets document counts and
			// lock owners.
			bool getDocCounts = GetRequestProperty("getDocCounts", true);
			bool returnLockData = GetRequestProperty("returnLockData", true);

			//If they didn't supply a Queue go get them all.
			if (queueID > 0)
			{
				// A single requested queue is looked up among all queues, not only the displayed
				// ones. Without a queue ID, the queues displayed for this user and workstation are
				// used.
				scanqueues.Add(ScanQueue.GetScanQueues(Session).Find(queueID));
			}
			else
			{
				scanqueues = ScanQueue.GetDisplayedScanQueuesForUserWorkstation(Session);
			}

			// Any of the four select or confirmation statuses returns the union of all four. They
			// are fetched one status at a time and appended in the order Select,
			// SelectConfirmation, Confirmation, ConfirmationError, so a request for Confirmation
			// still lists Select batches first.
			if (status == (long)BatchStatus.Select || status == (long)BatchStatus.SelectConfirmation || status == (long)BatchStatus.Confirmation || status == (long)BatchStatus.ConfirmationError)
			{
				//Add the select ones
				batches.AddRange(BatchScan.GetScanBatchesByStatus(Session, (long)BatchStatus.Select, scanqueues));
				//Add the select confirmation ones
				batches.AddRange(BatchScan.GetScanBatchesByStatus(Session, (long)BatchStatus.SelectConfirmation, scanqueues));
				//Add the confirmation ones
				batches.AddRange(BatchScan.GetScanBatchesByStatus(Session, (long)BatchStatus.Confirmation, scanqueues));
				//Add the confirmation error ones
				batches.AddRange(BatchScan.GetScanBatchesByStatus(Session, (long)BatchStatus.ConfirmationError, scanqueues));
			}
			else if (status == (long)BatchStatus.Committed)
			{
				//Add the newly committed ones
				BatchQuery bq = new BatchQuery(Session);
				// Committed batches go through a BatchQuery so that the date, ID range, batch name
				// and queue name filters can be applied. No other branch uses those request
				// values.
				bq.Type = BatchType.Scanning;
				bq.AddStatus(BatchStatus.Committed);
				bq.AddDateRange(start, end);

				if (minBatchNum > 0 && maxBatchNum > 0)
				{
					// Both bounds must be positive. If only one is supplied, the query is not
					// limited by ID.
					bq.AddBatchIdRange(minBatchNum, maxBatchNum);
				}
				
				if (!string.IsNullOrEmpty(batchName))
				{
					bq.AddBatchName(batchName);
				}
				
				if (!string.IsNullOrEmpty(queueName))
				{
					bq.AddScanQueueName(queueName);
				}

				foreach (ScanQueue sq in scanqueues)
				{
					// Each resolved queue ID is added as a type modifier, which limits the query
					// to that queue set.
					bq.AddTypeModifier(sq.ID);
				}
				
				// The results are disposed after enumeration. Results that are not BatchScan fail
				// the as-cast and are skipped.
				using(IBatchResults results = bq.Execute())
				{
					while (results.MoveNext())
					{
						BatchScan b = results.CurrentBatch as BatchScan;
						// Inserting at index 0 reverses the order in which the query yields
						// batches.
						if (b != null) batches.Insert(0, b);
					}
				}
			}
			else
			{
				try
				{
					// For any other status the batches are fetched directly. A failure is recorded
					// as the response error and logged with the request GUID. Processing then
					// continues, so scanbatches is still written.
					batches.AddRange(BatchScan.GetScanBatchesByStatus(Session, GetRequestProperty("status", (long)0), scanqueues));
				}
				catch (Exception e)
				{
					SoaResponse.Error = new ServiceError(e);
					ErrorViewerWriter.Write(e, SoaRequest.Guid.ToString(), Microsoft.Extensions.Logging.LogLevel.Error);
				}
			}

            // These are the displayed queues flagged WorkstationIndexOnly. Batches in them are
            // skipped below unless IsSameWorkstation is true for the batch.
            List<ScanQueue> workstationIndexOnlyScanQueues = ScanQueue.GetDisplayedScanQueuesForUserWorkstation(Session).Where(sq => sq.WorkstationIndexOnly).ToList();
            List<long> commitReadyIds = new List<long>();
            var batchIDsInCommit = from b in batches
                                   select b.ID;
            // batchIDsInCommit is a deferred query over batches and is enumerated by each call
            // that uses it. batches does not change after this point, so this call and the
            // pending-commit lookup see the same IDs. Of those IDs, the ones now in Commit status
            // drive the commitready flag.
            commitReadyIds = (new BatchScanDataAccess(Session)).GetBatchIDsByStatusAndBatchIDList((int)BatchStatus.Commit, batchIDsInCommit);
            // These pending commit records are matched to each batch by BatchID when commit status
            // is added.
            PendingCommitBatchList pendingCommitBatchList = PendingCommitBatch.GetPendingCommitBatchesByIDs(Session, batchIDsInCommit);
            Dictionary<long, string> lockedBatchDict = new Dictionary<long, string>();
            if (returnLockData)
            {
                // Custom-process locks are requested only when at least one collected batch
                // belongs to a queue, looked up in the resolved queue set, that has
                // CustomScanProcess set. With no batches, Any is false.
                bool shouldReturnCustomProcesses = batches.Any(batch => scanqueues.Find(batch.ScanQueue.ID).CustomScanProcess);
                lockedBatchDict = BatchScan.GetLockedBatches(Session, shouldReturnCustomProcesses);
            }

			foreach (BatchScan b in batches)
			{
                // A batch is shown when it has a queue that is not workstation-index-only, or when
                // IsSameWorkstation holds regardless of its queue.
                if ((b.ScanQueue != null && !workstationIndexOnlyScanQueues.Any(s => s.ID == b.ScanQueue.ID)) || IsSameWorkstation(Session.DataSourceName, b))
                {
                    Element sbReturn = new Element("aq");
                    sbReturn.Properties.Add("batchnum", b.ID);
                    sbReturn.Properties.Add("batchname", b.Name);
                    sbReturn.Properties.Add("queuenum", b.ScanQueue.ID);
                    sbReturn.Properties.Add("queuename", b.ScanQueue.NameLocalized);
                    sbReturn.Properties.Add("scandate", Utility.DateTimeToEpoch(b.StartDate));
                    sbReturn.Properties.Add("status", (long)b.Status);
                    sbReturn.Properties.Add("queueopondoubleclk", b.ScanQueue != null ? b.ScanQueue.DoubleClickIndex : false);
                    if (getDocCounts)
                    {
                        sbReturn.Properties.Add("totaldocuments", b.TotalDocuments);
                        sbReturn.Properties.Add("numberdocuments", b.UnindexedDocuments);
                    }

                    // The lock owner is sent to the client and also copied onto the batch's
                    // LockedByUsername.
                    if (returnLockData && lockedBatchDict.Keys.Contains(b.ID))
                    {
                        string username = lockedBatchDict[b.ID];
                        sbReturn.Properties.Add("lockedByUser", username);
                        b.LockedByUsername = username;
                    }

                    // The action comes from the batch status. It is sent to the client and also
                    // passed into the hash code below.
                    StatusQueueActionMapping actionItem = ScanProcess.GetBatchDocumentActionMapping(b.Status);
                    sbReturn.Properties.Add("action", (long)actionItem.BatchDocumentAction);

                    // This stays null unless the batch is in ErrorQA and its queue has
                    // RestrictedQARescan. In that case reorderrestricted is sent, and the same
                    // value is passed into the hash.
                    bool? reorderCanRestrict = null;
                    if (b.Status == BatchStatus.ErrorQA && b.ScanQueue != null && b.ScanQueue.RestrictedQARescan)
                    {
                        var documents = b.Documents;
                        // The flag starts true and becomes false at the first document that is not
                        // NotIndexed, or at the first page that needs rescan or is marked to add
                        // pages before or after. For example, two NotIndexed documents with clean
                        // pages leave it true, and a batch with no documents also yields true.
                        reorderCanRestrict = true;
                        foreach (var document in documents)
                        {
                            if (document.Status != DocumentStatus.NotIndexed)
                            {
                                reorderCanRestrict = false;
                                break;
                            }
                            foreach (var page in document.DefaultRenditionOfLatestRevision.Pages)
                            {
                                if (page.NeedsRescan || page.AddPagesBefore || page.AddPagesAfter)
                                {
                                    reorderCanRestrict = false;
                                    break;
                                }
                            }
                            // The inner break leaves only the page loop, so this check is needed
                            // to stop the document loop as well.
                            if (reorderCanRestrict != null && !reorderCanRestrict.Value)
                            {
                                break;
                            }
                        }
                        sbReturn.Properties.Add("reorderrestricted", reorderCanRestrict.Value);
                    }
                    sbReturn.Properties.Add("stepname", BatchStatusConverter.GetStatusString(b.Status));

                    // Commit data is added for Commit and for the four select and confirmation
                    // statuses. commitdisposition is added only for the latter four, so a Commit
                    // request gets commitready and commitstatus but no disposition.
                    if (status == (long)BatchStatus.Commit || status == (long)BatchStatus.Select || status == (long)BatchStatus.SelectConfirmation || status == (long)BatchStatus.Confirmation || status == (long)BatchStatus.ConfirmationError)
                    {
                        sbReturn.Properties.Add("commitready", commitReadyIds.Contains(b.ID));

                        // A null pending list is allowed. A batch with no pending record gets no
                        // commitstatus.
                        PendingCommitBatch foundPending = null != pendingCommitBatchList ? pendingCommitBatchList.Find(match => match.BatchID == b.ID) : null;
                        if (null != foundPending)
                        {
                            sbReturn.Properties.Add("commitstatus", (long)foundPending.Status);
                            if (status == (long)BatchStatus.Select || status == (long)BatchStatus.SelectConfirmation || status == (long)BatchStatus.Confirmation || status == (long)BatchStatus.ConfirmationError)
                            {
                                sbReturn.Properties.Add("commitdisposition", foundPending.CommitDisposition);
                            }
                        }
                    }

                    if (status == (long)BatchStatus.Committed)
                    {
                        // The commit date is taken from the batch end date and is sent only for
                        // Committed requests.
                        sbReturn.Properties.Add("commitdate", Utility.DateTimeToEpoch(b.EndDate));
                    }

                    //this milestone hash code is for concurrency control in the client
                    //it should reflect any change to the folder or batch icons 
                    //where getting the new icons and overlays would be a performance hit
                    long hashcode = BatchScan.GetHashCode(b, (long)actionItem.BatchDocumentAction, (b.ScanQueue != null) ? b.ScanQueue.DoubleClickIndex : false, getDocCounts ? (long?)b.TotalDocuments : null, reorderCanRestrict);
                    // The document count enters the hash only when counts were requested, so the
                    // same batch can hash differently depending on getDocCounts.
                    sbReturn.Properties.Add("hashcode", hashcode);

                    scanBatchList.AddFast(sbReturn);
                }
			}

            SoaResponse.AddParameter("scanbatches", scanBatchList);			
		}
		#endregion GetScanBatchesbyStatus

        /// <summary>
        /// Lists the pending commit records for the queues displayed to this user and workstation,
        /// one element per record. The request and completion dates are converted with
        /// Utility.DateTimeToEpoch.
        /// </summary>
        [ServiceMethod("GetPendingCommitBatches")]
        [ServiceParameter("batches", false, ServiceParameterDirection.Out)]
        private void GetPendingCommitBatches()
        {
            ElementList scanBatchList = new ElementList("batches");

            ScanQueueList displayedQueues = ScanQueue.GetDisplayedScanQueuesForUserWorkstation(Session); //only get the batches for queues assigned to this user
            PendingCommitBatchList pendingCommitBatchList = PendingCommitBatch.GetAllPendingCommitBatches(Session, displayedQueues);

            foreach (PendingCommitBatch pcBatch in pendingCommitBatchList)
            {
                Element sbReturn = new Element("aq");
                sbReturn.Properties.Add("pendingID", pcBatch.PendingCommitID);
                sbReturn.Properties.Add("batchnum", pcBatch.BatchID);
                sbReturn.Properties.Add("batchtype", (long)pcBatch.BatchType);
                sbReturn.Properties.Add("usernum", pcBatch.UserID);
                sbReturn.Properties.Add("requestDate", Utility.DateTimeToEpoch(pcBatch.RequestDate)); 
                sbReturn.Properties.Add("completeDate", Utility.DateTimeToEpoch(pcBatch.CompletedDate));
                sbReturn.Properties.Add("commitDisposition", pcBatch.CommitDisposition); 
                sbReturn.Properties.Add("status", (long)pcBatch.Status);

                scanBatchList.AddFast(sbReturn);
            }

            SoaResponse.AddParameter("batches", scanBatchList);
        }

        #region ChunkGetScanBatchesbyStatus

        /// <summary>
        /// Get Scan Batches by Status
        /// </summary>
        /// <remarks>
        /// The status request is a combo box item. This val is meant to only be for the status on the select step
        /// if they want Select+Confirmation they pass in Select status, and then we also see if they want confirm
        /// if so we do another search and append it to the array.
        /// </remarks>
        [ServiceMethod("ChunkGetScanBatchesbyStatus")]
        [ServiceParameter("status", true, ServiceParameterDirection.In)]
        [ServiceParameter("batchcount", false)]
        [ServiceParameter("scanqueuenum", false)]
        [ServiceParameter("nextbatchid", false)]
        [ServiceParameter("datestart", false)]
        [ServiceParameter("dateend", false)]
        [ServiceParameter("minbatchnum", false)]
        [ServiceParameter("maxbatchnum", false)]
        [ServiceParameter("batchname", false)]
        [ServiceParameter("queuename", false)]
        [ServiceParameter("scanbatches", false, ServiceParameterDirection.Out)]
        [ServiceParameter("totalcount", false, ServiceParameterDirection.Out)]
        private void ChunkGetScanBatchesbyStatus()
        {
            ElementList scanBatchList = new ElementList("scanbatches");
            BatchScanList batches = new BatchScanList();
            ScanQueueList scanqueues = new ScanQueueList();
            DateTime start = GetRequestProperty("datestart", new DateTime(1964, 1, 1));
            DateTime end = GetRequestProperty("dateend", DateTime.Now);
            long minBatchNum = GetRequestProperty("minbatchnum", (long)0);
            // Unlike GetScanBatchesbyStatus, the ID range here defaults to 0 through
            // long.MaxValue. It is always passed on as an IDRange, together with the date range.
            long maxBatchNum = GetRequestProperty("maxbatchnum", long.MaxValue);
            long status = GetRequestProperty("status", (long)0);
            long queueID = GetRequestProperty("scanqueuenum", (long)0);
            long batchCount = GetRequestProperty("batchcount", (long)-1);
            long nextBatchID = GetRequestProperty("nextbatchid", (long)0);
            string batchName = GetRequestProperty("batchname", string.Empty);
            string queueName = GetRequestProperty("queuename", string.Empty);

            DateRange range = new DateRange(start, end);
            IDRange idRange = new IDRange();
            idRange.startID = minBatchNum;
            idRange.endID = maxBatchNum;

            //If they didn't supply a Queue go get them all.
            if (queueID > 0)
            {
                scanqueues.Add(ScanQueue.GetScanQueues(Session).Find(queueID));
            }
            else
            {
                scanqueues = ScanQueue.GetDisplayedScanQueuesForUserWorkstation(Session);
            }

            try
            {
                // Status, queues, nextbatchid, both ranges and both names are passed to
                // GetScanBatchesByStatusChunkRange, and all filtering happens there. A failure is
                // recorded and logged in the same way as in the non-chunked method.
                batches.AddRange(BatchScan.GetScanBatchesByStatusChunkRange(Session, status, scanqueues, nextBatchID, range, idRange,batchName,queueName));
            }
            catch (Exception e)
            {
                SoaResponse.Error = new ServiceError(e);
                ErrorViewerWriter.Write(e, SoaRequest.Guid.ToString(), Microsoft.Extensions.Logging.LogLevel.Error);
            }

            List<ScanQueue> workstationIndexOnlyScanQueues = ScanQueue.GetDisplayedScanQueuesForUserWorkstation(Session).Where(sq => sq.WorkstationIndexOnly).ToList();
            foreach (BatchScan b in batches)
            {
                // This is the same visibility rule as the non-chunked method. Because && binds
                // tighter than ||, IsSameWorkstation alone is enough to include a batch.
                if (b.ScanQueue != null && !workstationIndexOnlyScanQueues.Any(s => s.ID == b.ScanQueue.ID) || IsSameWorkstation(Session.DataSourceName, b))
                {
                    Element sbReturn = new Element("aq");
                    sbReturn.Properties.Add("batchnum", b.ID);
                    sbReturn.Properties.Add("batchname", b.Name);
                    sbReturn.Properties.Add("queuenum", b.ScanQueue.ID);
                    sbReturn.Properties.Add("queuename", b.ScanQueue.NameLocalized);
                    sbReturn.Properties.Add("scandate", Utility.DateTimeToEpoch(b.StartDate));
                    // Document counts are always included here. No lock, action, step name, commit
                    // status or hash data is added.
                    sbReturn.Properties.Add("totaldocuments", b.TotalDocuments);
                    sbReturn.Properties.Add("numberdocuments", b.UnindexedDocuments);
                    sbReturn.Properties.Add("status", (long)b.Status);
                    sbReturn.Properties.Add("queueopondoubleclk", b.ScanQueue != null ? b.ScanQueue.DoubleClickIndex : false);


                    if (b.Status == BatchStatus.ErrorQA && b.ScanQueue != null && b.ScanQueue.RestrictedQARescan)
                    {
                        var documents = b.Documents;
                        // This applies the same restriction test as GetScanBatchesbyStatus, but
                        // uses a plain bool.
                        var reorderCanRestrict = true;
                        foreach (var document in documents)
                        {
                            if (document.Status != DocumentStatus.NotIndexed)
                            {
                                reorderCanRestrict = false;
                                break;
                            }
                            foreach (var page in document.DefaultRenditionOfLatestRevision.Pages)
                            {
                                if (page.NeedsRescan || page.AddPagesBefore || page.AddPagesAfter)
                                {
                                    reorderCanRestrict = false;
                                    break;
                                }
                            }
                            if (!reorderCanRestrict)
                            {
                                break;
                            }
                        }
                        sbReturn.Properties.Add("reorderrestricted", reorderCanRestrict);
                    }

                    // As in the non-chunked method, the commit date is the batch end date and is
                    // sent only for Committed requests.
                    if (status == (long)BatchStatus.Committed)
                        sbReturn.Properties.Add("commitdate", Utility.DateTimeToEpoch(b.EndDate));

                    scanBatchList.AddFast(sbReturn);
                }
            }

            SoaResponse.AddParameter("scanbatches", scanBatchList);
        }

		#endregion ChunkGetScanBatchesbyStatus

        #region GetCommittedBatchQuery
        /// <summary>
        /// Reports whether the system property UserSpecifiedCommittedBatchRange is set. It also
        /// reports the lowest and highest committed batch numbers across the queues displayed to
        /// this user and workstation.
        /// </summary>
        [ServiceMethod("GetCommittedBatchQueryInfo")]
        [ServiceParameter("usingrange", false, ServiceParameterDirection.Out)]
        [ServiceParameter("minbatchnum", false, ServiceParameterDirection.Out)]
        [ServiceParameter("maxbatchnum", false, ServiceParameterDirection.Out)]
        private void GetCommittedBatchQueryInfo()
        {
            bool userSpecifyRange = SystemProperties.GetSystemProperties(Session.DataSourceName).UserSpecifiedCommittedBatchRange;
            SoaResponse.AddParameter("usingrange", userSpecifyRange);

            ScanQueueList displayedQueues = ScanQueue.GetDisplayedScanQueuesForUserWorkstation(Session); //only get the batches for queues assigned to this user

            Tuple<long, long> minMaxBatchIds = BatchScan.GetMinMaxCommittedBatchNumByQueues(Session, displayedQueues);
            SoaResponse.AddParameter("minbatchnum", minMaxBatchIds.Item1); //min
            SoaResponse.AddParameter("maxbatchnum", minMaxBatchIds.Item2); //max
        }
		#endregion

		#endregion Services
	}
}
