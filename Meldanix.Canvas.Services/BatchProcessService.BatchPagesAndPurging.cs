/*
 * Serves service requests for scanned batches, reading inputs with GetRequestProperty and writing
 * outputs to SoaResponse. It checks uncommitted-batch limits, moves a document into a separate
 * batch, closes batches, edits pages and documents, reports counts, runs a purge in stages and
 * builds a keyword-panel form instance. The purge runs across three calls.
 * LockBatchesAndBeginPurge puts a UserValidating lock on each eligible batch.
 * BeginPurgingScannedBatches accepts only batches holding that lock, or committed batches that are
 * not processing, starts the purge, and caches its result in the session under a new operation ID.
 * EndPurgingScannedBatches polls with that ID, and ForceStopPurgingBatches refreshes a batch's
 * counts and releases its lock.
 */
using Meldanix.Core;
using Meldanix.Core.Batch;
using Meldanix.Core.Batch.Routing;
using Meldanix.Core.Data;
using Meldanix.Core.Forms;
using Meldanix.Services;
using Meldanix.Types;
using Meldanix.Data.Legacy;
using Meldanix.Common.Core;
using Meldanix.Common.Forms;
using Meldanix.Common.Core.UnityForms;
using Meldanix.Localization;
using System;
using System.Collections.Generic;
using System.Text;
using System.Linq;
using FenteLor;

namespace Meldanix.Canvas.Services
{
    internal partial class BatchProcessService : ServiceClassBase
    {

        /// <summary>
        /// Returns true while one more uncommitted batch fits under the limit. A queue with a
        /// positive MaxQItems uses that limit and counts only its own batches; otherwise the system
        /// UncommittedBatchLimit is compared with the count for scope 0. For example, MaxQItems 10
        /// with 10 uncommitted batches in that queue gives false.
        /// </summary>
        [ServiceMethod("CanCreateMoreBatches")]
        [ServiceParameter("queuenum", false)]
        [ServiceParameter("success", true, ServiceParameterDirection.Output)]
        void CanCreateMoreBatches()
        {
            long queueID = GetRequestProperty("queuenum", 0L);
            // The queue is looked up in the GetScanQueues list, so an ID that is not in that list,
            // including the default 0, gets the system-wide limit.
            ScanQueue scanqueue = ScanQueue.GetScanQueues(Session)
                .FirstOrDefault(x => x.ID == queueID);
            long queuemax = (scanqueue != null && scanqueue.MaxQItems > 0) ?
                scanqueue.MaxQItems : Meldanix.Core.SystemProperties.GetSystemProperties(Session.DataSourceName).UncommittedBatchLimit;
            // The count's scope must match where the limit came from: the queue's ID when its own
            // limit applies, otherwise 0.
            long totalBatches = Meldanix.Core.Batch.BatchScan.GetTotalNonCommittedBatchCount(Session,
                (scanqueue != null && scanqueue.MaxQItems > 0) ?
                scanqueue.ID : 0);
            SoaResponse.AddParameter("success", totalBatches < queuemax);
        }

        /// <summary>
        /// Applies the same limit rule as CanCreateMoreBatches but returns how many more batches
        /// fit, never below zero. Here the queue is loaded with ScanQueue.FromID instead of being
        /// looked up in the GetScanQueues list.
        /// </summary>
        [ServiceMethod("GetNumBatchesCanBeCreated")]
        [ServiceParameter("queuenum", false)]
        [ServiceParameter("numBatchesCanBeCreated", true, ServiceParameterDirection.Output)]
        private void GetNumBatchesCanBeCreated()
        {
            long queueID = GetRequestProperty("queuenum", 0L);

            Meldanix.Core.Batch.ScanQueue scanqueue = Meldanix.Core.Batch.ScanQueue.FromID(Session, queueID);
            long maximumBatches = 0;
            // When scanqueue is null, the lifted comparison null > 0 is false, so a missing queue
            // takes the system-limit branch.
            if (scanqueue?.MaxQItems > 0)
            {
                maximumBatches = (scanqueue.MaxQItems - Meldanix.Core.Batch.BatchScan.GetTotalNonCommittedBatchCount(Session, scanqueue.ID));
            }
            else
            {
                maximumBatches = (Meldanix.Core.SystemProperties.GetSystemProperties(Session.DataSourceName).UncommittedBatchLimit - (Meldanix.Core.Batch.BatchScan.GetTotalNonCommittedBatchCount(Session, 0)));
            }
            // A count already above the limit gives a negative difference, for example a limit of
            // 50 with 53 uncommitted batches gives -3, and this is reported as 0.
            SoaResponse.AddParameter("numBatchesCanBeCreated", maximumBatches < 0 ? 0 : maximumBatches);
        }

        /// <summary>
        /// Moves one document out of its batch. The target is either the existing batch sepBatchID
        /// or a new batch built from the original. The target's progress flags are set from the
        /// original's status, the target is forced to that same status, and the original is purged
        /// if it is now empty. Nothing is written to the response unless the document belongs to a
        /// batch that loads.
        /// </summary>
        [ServiceMethod("AddDocumentToSeparateIndexingBatch")]
        [ServiceParameter("sepBatchID", true, ServiceParameterDirection.Input)]
        [ServiceParameter("DocID", true, ServiceParameterDirection.Input)]
        [ServiceParameter("newBatchID", false, ServiceParameterDirection.Output)]
        void AddDocumentToSeparateIndexingBatch()
        {
            long DocID = GetRequestProperty("DocID", -1L);
            long sepBatchID = GetRequestProperty("sepBatchID", -1L);
            Core.Batch.BatchScan origionalBatch = null;
            Core.Batch.BatchScan newBatch = null;
            if (DocID > 0)
            {
                Core.Document doc = Core.Document.FromID(Session, DocID);
                // A document with no positive BatchID has no batch to leave, so the request ends
                // without output.
                if (doc.BatchID > 0)
                {
                    origionalBatch = Meldanix.Core.Batch.BatchScan.FromID(Session, doc.BatchID);
                    if (origionalBatch != null)
                    {
                        if (sepBatchID>0)
                            newBatch = Meldanix.Core.Batch.BatchScan.FromID(Session, sepBatchID);
                        else
                        {
                            // The new batch inherits the original's queue, name and start date,
                            // and PreviousBatchID links it back to the batch it was split from.
                            CreateBatchFromExistingProperties createBatchFromExistingProperties = new CreateBatchFromExistingProperties
                            {
                                TargetQueue = origionalBatch.ScanQueue,
                                Name = origionalBatch.Name,
                                StartDate = origionalBatch.StartDate,
                                PreviousBatchID = origionalBatch.ID,

                            };
                            newBatch = Meldanix.Core.Batch.BatchScan.CreateBatchFromExisting(Session, createBatchFromExistingProperties, new List<Core.Document> { doc });
                            Meldanix.Core.Batch.BatchLockStatus batchLockStatus = null;
                            // Only a newly created batch is given the UserInProcess lock. An
                            // existing batch given by sepBatchID is used in whatever lock state it
                            // has.
                            newBatch.TryLock(LockType.UserInProcess, out batchLockStatus);
                        }
                        if (newBatch != null)
                        {
                            // The document keeps its current status in the target batch.
                            newBatch.AddDocument(doc, doc.Status);
                            // Carries over how far the original had progressed. CheckedIn or
                            // InProcessOffline sets ReceivedQaReview, ReIndexing or ReIndexed sets
                            // ReIndexCompleted, and Validating clears MarkedForManagerResolution.
                            // Any other status leaves these flags as they are.
                            if (origionalBatch.Status == BatchStatus.CheckedIn || origionalBatch.Status == BatchStatus.InProcessOffline)
                            {

                                newBatch.ReceivedQaReview = true;
                            }
                            else if (origionalBatch.Status == BatchStatus.ReIndexing || origionalBatch.Status == BatchStatus.ReIndexed)
                            {
                                newBatch.ReIndexCompleted = true;
                            }
                            else if (origionalBatch.Status == BatchStatus.Validating)
                            {
                                newBatch.MarkedForManagerResolution = false;
                            }

                            // The in-memory total is raised by one before Save, so the saved count
                            // includes the moved document.
                            newBatch.TotalDocuments++;


                            newBatch.Save();

                            // Runs after Save, so the target batch ends up at the same workflow
                            // stage as the batch the document came from.
                            ScanProcessManager.ForceBatchToStatus(Session, newBatch, origionalBatch.Status);


                            // The index-process log entry is written only for a freshly created
                            // batch and only when the document's status is None.
                            if (sepBatchID <= 0)
                            {
                                if (doc.Status == DocumentStatus.None)
                                {
                                    BatchScanDataAccess batchScanDataAccess = new BatchScanDataAccess(Session);
                                    batchScanDataAccess.LogIndexProcessInBatchProcessLog(newBatch);
                                }
                            }
                        }
                        // The original is saved only when PurgeIfEmpty returns false, so a batch
                        // that still holds documents keeps its changes.
                        if (!origionalBatch.PurgeIfEmpty(false))
                        {
                            origionalBatch.Save();
                        }
                        SoaResponse.AddParameter("NewBatchID", newBatch.ID);
                    }
                }
            }
        }

        /// <summary>
        /// Closes a batch. Before indexing it names the batch, then replaces the %# token with the
        /// batch ID. Unless indexing, it releases the UserInProcess lock. A reindexed batch may be
        /// moved to CheckedIn first. It then closes the batch, records a full index when requested,
        /// and purges the batch if it is empty.
        /// </summary>
        [ServiceMethod("CloseBatch")]
        [ServiceParameter("ID", true, ServiceParameterDirection.Input)]
        [ServiceParameter("Name", false, ServiceParameterDirection.Input)]
        [ServiceParameter("Indexing", false, ServiceParameterDirection.Input)]
        [ServiceParameter("FullIndex", false, ServiceParameterDirection.Input)]
        [ServiceParameter("Transition", false, ServiceParameterDirection.Input)]
        void CloseBatch()
        {
            long id = GetRequestProperty("ID", 0L);
            Core.Batch.BatchScan doc = Core.Batch.BatchScan.FromID(Session, id);

            if (doc != null)
            {
                string name = GetRequestProperty("Name", string.Empty);
                bool indexing = GetRequestProperty("Indexing", false);
                // Indexing forces transition to false whatever Transition says. Transition
                // defaults to true, so a plain close with neither flag transitions. The
                // non-short-circuit & reads Transition in every case.
                bool transition = !indexing & GetRequestProperty("Transition", true);

                // Naming is applied only while the status is before indexing. A supplied name
                // replaces the current one; otherwise AutoName runs only when the batch has no
                // name yet.
                if (ScanProcessManager.IsStatusPriorToIndexing(Session, (long)doc.Status))
                {
                    if (StringUtils.IsNotNullOrEmpty(name))
                    {
                        doc.Name = name;
                    }
                    else if (StringUtils.IsNullOrEmpty(doc.Name))
                    {
                        doc.AutoName();
                    }
                }

                // Runs at every stage. For example, "Scan %#" on batch 42 becomes "Scan 42".
                if (doc.Name.Contains("%#"))
                {
                    doc.Name = doc.Name.Replace("%#", doc.ID.ToString());
                }

                LockableItem curLock = null;
                // During indexing the UserInProcess lock is left in place.
                if (!indexing && doc.IsLocked(Meldanix.Common.Core.LockType.UserInProcess, out curLock))
                {
                    doc.TryUnlock(Meldanix.Common.Core.LockType.UserInProcess);
                }

                if (doc.Status == Meldanix.Common.Core.BatchStatus.ReIndexing || doc.Status == BatchStatus.ReIndexed)
                {
                    // When the queue re-verifies reindexed documents and QA reindexing is done,
                    // the batch is moved to CheckedIn directly. transition is then set to the
                    // opposite of that attempt's success: a successful move stops Close from
                    // transitioning again, and a failed one lets Close transition. This assignment
                    // replaces the value computed from Indexing and Transition.
                    if (doc.ScanQueue != null && doc.ScanQueue.ReverifyReindexedDocuments && doc.IsQAReIndexingDone())
                    {
                        transition = !ScanProcessManager.TryTransitionBatchToStatus(Session, doc, Meldanix.Common.Core.BatchStatus.CheckedIn);
                    }
                }

                // The second argument is true only when the call is not an indexing close.
                doc.Close(transition, !indexing);

                // Runs after Close, so the flag is saved on the closed batch.
                if (GetRequestProperty("FullIndex", false))
                {
                    doc.WasFullIndex = true;
                    doc.Save();
                }

                // The result is not needed here; an empty batch is simply removed.
                doc.PurgeIfEmpty(false);
            }
        }

        /// <summary>
        /// Deletes one page from a document and reports whether that also deleted the document or
        /// purged the batch. All three IDs must be non-negative, and the document must belong to
        /// the given batch. If any check fails, the default PageDeletionResult values are returned.
        /// </summary>
        [ServiceMethod("DeleteDocumentPage")]
        [ServiceParameter("BatchID", true, ServiceParameterDirection.Input)]
        [ServiceParameter("DocID", true, ServiceParameterDirection.Input)]
        [ServiceParameter("PageID", true, ServiceParameterDirection.Input)]
        [ServiceParameter("DocDeleted", false, ServiceParameterDirection.Output)]
        [ServiceParameter("BatchPurged", false, ServiceParameterDirection.Output)]
        [RequiredClientPrivilege(ClientPrivilege.ScanDeletePage, ClientPrivilege.ScanBlankPage)]
        void DeleteDocumentPage()
        {
            long batchid = GetRequestProperty("BatchID", -1L);
            long docid = GetRequestProperty("DocID", -1L);
            long pageid = GetRequestProperty("PageID", -1L);

            Core.Batch.BatchScan.PageDeletionResult results = new Core.Batch.BatchScan.PageDeletionResult();

            // The test is > -1, so an ID of 0 passes here; only the -1 default for a missing
            // property is rejected.
            if (batchid > -1 && docid > -1 && pageid > -1)
            {
                Core.Batch.BatchScan batch = Core.Batch.BatchScan.FromID(Session, batchid);

                if (batch != null)
                {
                    List<DocumentPrivilege> overridenPrivileges = new List<DocumentPrivilege>
                    {
                        DocumentPrivilege.Delete,
                        DocumentPrivilege.ModifyPages,
                        DocumentPrivilege.ViewPages
                    };
                    // Delete, ModifyPages and ViewPages document-type checks are overridden for
                    // the scope of this using block, which covers loading the document and
                    // deleting the page.
                    using (Session.Security.OverrideDocumentTypePrivilegeChecks(overridenPrivileges))
                    {
                        Core.Document doc = Core.Document.FromID(Session, docid);
                        // Confirms that the document belongs to the named batch before any page is
                        // removed from it.
                        if (doc != null && doc.BatchID == batch.ID)
                        {
                            // Convert.ToInt32 throws an OverflowException for a page ID above
                            // int.MaxValue.
                            results = Meldanix.Core.Batch.BatchScan.DeleteDocumentPage(Session, docid, System.Convert.ToInt32(pageid));
                        }
                    }
                }
            }

            SoaResponse.AddParameter("BatchPurged", results.BatchPurged);
            SoaResponse.AddParameter("DocDeleted", results.DocumentDeleted);
        }

        /// <summary>
        /// Rotates a page only when both IDs are non-negative and the rotation is nonzero. No batch
        /// membership check is made here.
        /// </summary>
        [ServiceMethod("RotateDocumentPage")]
        [ServiceParameter("DocID", true, ServiceParameterDirection.Input)]
        [ServiceParameter("PageID", true, ServiceParameterDirection.Input)]
        [ServiceParameter("Rotation", true, ServiceParameterDirection.Input)]
        void RotateDocumentPage()
        {
            long docid = GetRequestProperty("DocID", -1L);
            long pageid = GetRequestProperty("PageID", -1L);
            long rotation = GetRequestProperty("Rotation", 0L);

            if (docid > -1 && pageid > -1 && rotation != 0)
            {
                Core.Batch.BatchScan.UpdatePageRotation(Session, docid, pageid, rotation);
            }
        }

        /// <summary>
        /// Removes a selected document from the batch.
        /// </summary>
        [ServiceMethod("RemoveBatchDocument")]
        [ServiceParameter("BatchID", true, ServiceParameterDirection.Input)]
        [ServiceParameter("DocID", true, ServiceParameterDirection.Input)]
        [ServiceParameter("KeepBatch", false, ServiceParameterDirection.Input)]
        private void RemoveBatchDocument()
        {
            long batchid = GetRequestProperty("BatchID", 0L);
            long docid = GetRequestProperty("DocID", 0L);

            // Both IDs default to 0 and must be positive, so a request missing either one does
            // nothing.
            if (batchid > 0 && docid > 0)
            {
                Core.Batch.BatchScan batch = Core.Batch.BatchScan.FromID(Session, batchid);
                // Any exception inside, including one caused by a batch ID that loads no batch, is
                // replaced by an InvalidOperationException carrying a localized message, and the
                // original exception is not attached.
                try
                {
                    // The two nested overrides bypass both the ScanDocDelete and
                    // ScanRemoveDocumentFromBatch checks for the deletion and the purge.
                    using (Session.Security.OverrideClientPrivilegeChecks(ClientPrivilege.ScanDocDelete))
                    {
                        using (Session.Security.OverrideClientPrivilegeChecks(ClientPrivilege.ScanRemoveDocumentFromBatch))
                        {
                            batch.DeleteBatchDocument(docid, true);

                            // KeepBatch true leaves an emptied batch in place.
                            if (!GetRequestProperty("KeepBatch", false))
                            {
                                batch.PurgeIfEmpty(false);
                            }
                        }
                    }
                }
                catch
                {
                    throw new InvalidOperationException(Strings.GetString("STR_RC_BATCHINDEXING_FAILEDTODELETEDOCUMENT"));
                }
            }
        }

        /// <summary>
        /// Count is returned only when the batch loads under the caller's normal batch query
        /// security. Otherwise the response has no Count. GetBatchPageCount, by contrast, overrides
        /// that security.
        /// </summary>
        [ServiceMethod("GetBatchDocumentCount")]
        [ServiceParameter("BatchID", true, ServiceParameterDirection.Input)]
        [ServiceParameter("Count", false, ServiceParameterDirection.Output)]
        private void GetBatchDocumentCount()
        {
            long batchid = GetRequestProperty("BatchID", 0L);

            if (batchid > 0 && Core.Batch.BatchScan.FromID(Session, batchid) != null)
            {
                BatchScanDataAccess batchScanDataAccess = new BatchScanDataAccess(Session);
                SoaResponse.AddParameter("Count", batchScanDataAccess.GetTotalDocumentCountForBatch(batchid));
            }
        }

        [ServiceMethod("GetBatchPageCount")]
        [ServiceParameter("BatchID", true, ServiceParameterDirection.Input)]
        [ServiceParameter("Count", false, ServiceParameterDirection.Output)]
        private void GetBatchPageCount()
        {
            long batchid = GetRequestProperty("BatchID", 0L);

            if (batchid > 0)
            {
                // The batch query security override makes the batch loadable even when the
                // caller's own query checks would hide it.
                using (Session.Security.OverrideBatchQuerySecurityChecks())
                {
                    Core.Batch.BatchScan batch = Core.Batch.BatchScan.FromID(Session, batchid);
                    if (batch != null)
                    {
                        SoaResponse.AddParameter("Count", batch.GetPageCount());
                    }
                }
            }
        }

        /// <summary>
        /// Takes the first purge step for a comma-separated list of batch IDs and sorts them into
        /// four comma-separated outputs. Each item in those lists is followed by its separator. IDs
        /// that do not parse, are not positive, do not load, or belong to a queue outside the
        /// session's queue list appear in no output.
        /// </summary>
        [ServiceMethod("LockBatchesAndBeginPurge")]
        [ServiceParameter("batchIds", true, ServiceParameterDirection.Input)]
        [ServiceParameter("LockedBatches", false, ServiceParameterDirection.Output)]
        [ServiceParameter("NoPurgeRightBatches", false, ServiceParameterDirection.Output)]
        [ServiceParameter("AutoFolderBatches", false, ServiceParameterDirection.Output)]
        [ServiceParameter("DocCheckedOutBatches", false, ServiceParameterDirection.Output)]
        void LockBatchesAndBeginPurge()
        {
            ScanQueueList hashtable = ScanQueue.GetScanQueues(Session);
            string batchids = GetRequestProperty("batchIDs", string.Empty);
            // Empty input gives an empty array, so all four outputs are empty strings.
            string[] stringbatchids = batchids != string.Empty ? batchids.Split(',') : new string[0];

            // Each builder's capacity assumes about five characters per ID; they still grow past
            // that when needed.
            StringBuilder successfulidStrings = new StringBuilder(stringbatchids.Count() * 5);
            StringBuilder failedPrivilegeIdStrings = new StringBuilder(stringbatchids.Count() * 5);
            StringBuilder autoFoldermarkedBatchIdStrings = new StringBuilder(stringbatchids.Count() * 5);
            StringBuilder docCheckedOutBatchIdStrings = new StringBuilder(stringbatchids.Count() * 5);

            foreach (string batchidstring in stringbatchids)
            {
                long batchid = -1;
                if(long.TryParse(batchidstring,out batchid))
                {
                    if (batchid > 0)
                    {
                        IBatch bi = null;
                        // We need to look for both batches and committed Batches

                        using (Session.Security.OverrideBatchQuerySecurityChecks())
                        {
                            // Uncommitted batches are looked up first under the query override. A
                            // committed batch is tried only when this returns nothing, and that
                            // lookup runs outside the override.
                            bi = Meldanix.Core.Batch.BatchScan.FromID(Session, batchid) as IBatch;
                        }

                        if (bi == null)
                        {
                            bi = Meldanix.Core.Batch.CommittedBatchScan.FromID(Session, batchid) as IBatch;
                            // Only batches whose queue is in the GetScanQueues list are handled.
                            if (bi == null || !hashtable.ContainsID((bi as CommittedBatchScan).ScanQueue.ID))
                            {
                                continue;
                            }
                        }
                        else
                        {
                            if (!hashtable.ContainsID((bi as BatchScan).ScanQueue.ID))
                            {
                                continue;
                            }
                        }

                        // Committed batches need ScanBatchDeleteInProcess or
                        // ScanBatchDeleteComplete. All other batches need ScanBatchDeleteInProcess
                        // or ScanBatchDelete.
                        bool userHasPrivileges = bi.Status == BatchStatus.Committed ? User.AccessPermissions(Session, ClientPrivilege.ScanBatchDeleteInProcess) || User.AccessPermissions(Session, ClientPrivilege.ScanBatchDeleteComplete) :
                            User.AccessPermissions(Session, ClientPrivilege.ScanBatchDeleteInProcess) || User.AccessPermissions(Session, ClientPrivilege.ScanBatchDelete);

                        if (!userHasPrivileges)
                        {
                            failedPrivilegeIdStrings.AppendFormat("{0},", bi.ID);
                            continue;
                        }

                        // Batches with checked-out documents are reported and skipped. This list
                        // uses ", " as its separator, while the others use ",".
                        if(Meldanix.Core.Batch.BatchScan.BatchContainsCheckedOutDocuments(Session, batchid))
                        {
                            docCheckedOutBatchIdStrings.AppendFormat("{0}, ", bi.ID);
                            continue;
                        }

                        LockableItem curLock = null;

                        // True when the batch has no UserInProcess lock, or when the lock it has
                        // is in Queued status.
                        bool lockedWithPurgeLock = !Convert.ToBoolean(bi.IsLocked(LockType.UserInProcess, out curLock)) || curLock.LockStatus == LockStatus.Queued;

                        // The UserValidating lock is taken only when the batch passes the test
                        // above and does not already hold one. Any other case puts the ID in
                        // LockedBatches, so that list names batches that could not be locked here.
                        if (bi != null && lockedWithPurgeLock && !Convert.ToBoolean(bi.IsLocked(LockType.UserValidating, out curLock)))
                        {
                            // BeginPurgingScannedBatches requires this UserValidating lock before
                            // it accepts an uncommitted batch.
                            bi.Lock(LockType.UserValidating, false);

                            // A batch locked here is reported only when its queue has AutoFolder
                            // set; otherwise it appears in no output.
                            if((bi as BatchScan)?.ScanQueue?.AutoFolder == true || (bi as CommittedBatchScan)?.ScanQueue?.AutoFolder == true)
                            {
                                autoFoldermarkedBatchIdStrings.AppendFormat("{0},", bi.ID);
                            }
                        }
                        else
                        {
                            successfulidStrings.AppendFormat("{0},", bi.ID);
                        }
                    }
                }
            }

            SoaResponse.AddParameter("LockedBatches", successfulidStrings.ToString());
            SoaResponse.AddParameter("NoPurgeRightBatches", failedPrivilegeIdStrings.ToString());
            SoaResponse.AddParameter("AutoFolderBatches", autoFoldermarkedBatchIdStrings.ToString());
            SoaResponse.AddParameter("DocCheckedOutBatches", docCheckedOutBatchIdStrings.ToString());
        }
        
        /// <summary>
        /// Starts the purge for the elements in batchList; each element must carry batchId and
        /// deleteAutoFolders. The purge result is cached in the session under a new operation ID,
        /// and that ID is returned. The ID and the batch/document ID lists are returned to the
        /// caller.
        /// </summary>
        [ServiceMethod("BeginPurgingScannedBatches")]
        [ServiceParameter("batchList", true, ServiceParameterDirection.Input)]
        [ServiceParameter("operationID", true, ServiceParameterDirection.Output)]
        [ServiceParameter("purgeDataList", false, ServiceParameterDirection.Output)]
        void BeginPurgingScannedBatches()
        {
            Dictionary<Core.Batch.BatchScan, bool> dictBatchesAndDeleteAutofolder = new Dictionary<Core.Batch.BatchScan, bool>();
            Dictionary<Core.Batch.CommittedBatchScan, bool> dictCommittedBatchesAndDeleteAutofolder = new Dictionary<Core.Batch.CommittedBatchScan, bool>();

            var batchList = GetRequestElementList("batchList");
            ElementList purgeDataList = new ElementList("DocBatchPurgeData");

            foreach (Element element in batchList)
            {
                long batchId = Convert.ToInt64(element.Properties["batchId"]);
                Core.Batch.BatchScan batch = null;
                Core.Batch.CommittedBatchScan committedBatch = null;

                using (Session.Security.OverrideBatchQuerySecurityChecks())
                {
                    batch = Core.Batch.BatchScan.FromID(Session, batchId);
                    if (batch == null)
                    {
                        committedBatch = Core.Batch.CommittedBatchScan.FromID(Session, batchId);
                    }
                }

                LockableItem curLock = null;

                // && binds tighter than ||, so the test is either an uncommitted batch holding the
                // UserValidating lock or a committed batch that is not processing.
                if ((batch != null &&
                        Convert.ToBoolean(batch.IsLocked(LockType.UserValidating, out curLock)) ||
                     (committedBatch != null &&
                        !committedBatch.IsProcessing())))
                {
                    if (batch != null)
                    {
                        // The privilege check decides only whether the batch is queued for
                        // purging. An accepted batch still appears in purgeDataList without the
                        // privilege.
                        if (User.AccessPermissions(Session, ClientPrivilege.ScanBatchDeleteInProcess) ||
                           User.AccessPermissions(Session, ClientPrivilege.ScanBatchDelete))
                        {
                            dictBatchesAndDeleteAutofolder.Add(batch, Convert.ToBoolean(element.Properties["deleteAutoFolders"]));
                        }
                    }

                    if (committedBatch != null)
                    {
                        if (User.AccessPermissions(Session, ClientPrivilege.ScanBatchDeleteInProcess) ||
                           User.AccessPermissions(Session, ClientPrivilege.ScanBatchDeleteComplete))
                        {
                            dictCommittedBatchesAndDeleteAutofolder.Add(committedBatch, Convert.ToBoolean(element.Properties["deleteAutoFolders"]));
                        }
                    }

                    Element batchIdAndDocuments = new Element();
                    batchIdAndDocuments["batchId"] = batchId;

                    ElementList docIds = new ElementList();

                    // Exactly one of the two is non-null inside this branch, so docs comes from
                    // whichever batch was loaded.
                    var docs = batch?.Documents ?? committedBatch?.Documents;
                    foreach (Meldanix.Core.Document doc in docs)
                    {
                        Element docDetails = new Element();
                        docDetails["docId"] = doc.ID;
                        docIds.Add(docDetails);
                    }

                    batchIdAndDocuments["docIds"] = docIds;
                    purgeDataList.Add(batchIdAndDocuments);
                }
            }

            // Both dictionaries map each batch to its deleteAutoFolders flag. The result is what
            // EndPurgingScannedBatches later reads back as an IAsyncResult.
            var operationResult = Meldanix.Core.Batch.BatchScan.PurgeScannedBatches(dictBatchesAndDeleteAutofolder, dictCommittedBatchesAndDeleteAutofolder, null);

            // The GUID makes each call's ID unique, for example PurgeBatches_ followed by a new
            // GUID.
            string operationId = $"PurgeBatches_{Guid.NewGuid()}";

            CacheMap cacheMap = null;
            // One CacheMap per session holds all outstanding purge operations. It is created and
            // added to the cache on first use.
            if (Session.Cache.TryGetItem(Meldanix.Core.CacheKey.BeginEndPurgeFictionalMapping, out cacheMap))
            {
                cacheMap.TryAdd(operationId, operationResult);
            }
            else
            {

                cacheMap = new CacheMap();
                cacheMap.TryAdd(operationId, operationResult);
                Session.Cache.AddItem(CacheKey.BeginEndPurgeFictionalMapping, cacheMap);
            }

            SoaResponse["operationID"] = operationId;
            SoaResponse["purgeDataList"] = purgeDataList;
        }

        /// <summary>
        /// Polls a purge started by BeginPurgingScannedBatches, using the operation ID it returned.
        /// An unknown ID throws. Once the operation is complete, EndPurgingBatches is called. The
        /// current batch ID, the purge progress and the completion flag are reported on every call,
        /// so a client polls until isCompleted is true.
        /// </summary>
        [ServiceMethod("EndPurgingScannedBatches")]
        [ServiceParameter("operationID", true, ServiceParameterDirection.Input)]
        [ServiceParameter("batchId", true, ServiceParameterDirection.Output)]
        [ServiceParameter("numBatchesPurged", true, ServiceParameterDirection.Output)]
        [ServiceParameter("isCompleted", true, ServiceParameterDirection.Output)]
        internal void EndPurgingScannedBatches()
        {
            string operationId = GetRequestProperty("operationID", string.Empty);

            IAsyncResult asyncResult = null;

            CacheMap cacheMap = null;

            if (Session.Cache.TryGetItem(Meldanix.Core.CacheKey.BeginEndPurgeFictionalMapping, out cacheMap))
            {
                cacheMap.TryGetValue(operationId, out asyncResult);
            }

            // This covers both a session with no purge map and an ID that is not in the map.
            if (asyncResult == null)
            {
                throw new Exception($"Invalid operation ID: {operationId}");
            }
            
            if (asyncResult.IsCompleted)
            {
                Meldanix.Core.Batch.BatchScan.EndPurgingBatches(asyncResult);
            }
            
            SoaResponse.AddParameter("batchId", Meldanix.Core.Batch.BatchScan.GetIdOfBatchBeingPurged(asyncResult));
            SoaResponse.AddParameter("numBatchesPurged", Meldanix.Core.Batch.BatchScan.GetPurgeProgress(asyncResult));
            SoaResponse.AddParameter("isCompleted", asyncResult.IsCompleted);
        }

        /// <summary>
        /// Refreshes the unindexed and total document counts on a batch whose purge was stopped,
        /// then releases the UserValidating lock taken by LockBatchesAndBeginPurge. Nothing happens
        /// unless the batch loads.
        /// </summary>
        [ServiceMethod("ForceStopPurgingBatches")]
        [ServiceParameter("batchId", true, ServiceParameterDirection.Input)]
        void ForceStopPurgingBatches()
        {
            var batch = BatchScan.FromID(Session, GetRequestProperty("batchId", 0L));

            if (batch != null)
            {
                batch.UpdateUnindexedCount();
                batch.UpdateTotalDocumentCount();
                batch.TryUnlock(LockType.UserValidating);
            }
        }

        /// <summary>
        /// Builds an indexing form instance from a form template for a document. It first builds a
        /// map of keyword type IDs to IDC exclusion flags, then loads the document and the previous
        /// document. A data adapter combines both documents' keyword records with the keep and
        /// replace flags. The instance is registered in the repository, and its ID and localized
        /// title are returned. revisionNum is always returned, and is 0 when the template does not
        /// load.
        /// </summary>
        [ServiceMethod("CreateUnityFormKeywordPanel")]
        [ServiceParameter("templateid", true, ServiceParameterDirection.Input)]
        [ServiceParameter("docid", true, ServiceParameterDirection.Input)]
        [ServiceParameter("previousDocid", false, ServiceParameterDirection.Input)]
        [ServiceParameter("keepKeywords", false, ServiceParameterDirection.Input)]
        [ServiceParameter("replaceKeywords", false, ServiceParameterDirection.Input)]
        [ServiceParameter("supressSubmit", false, ServiceParameterDirection.Input)]
        [ServiceParameter("scanQueueSupportsIDC", false, ServiceParameterDirection.Input)]
        [ServiceParameter("keysIDCExclude", false, ServiceParameterDirection.Input)]
        [ServiceParameter("tabCycleSuspectKeys", false, ServiceParameterDirection.Input)]
        [ServiceParameter("instanceID", false, ServiceParameterDirection.Output)]
        [ServiceParameter("title", false, ServiceParameterDirection.Output)]

        [ServiceParameter("revisionNum", true, ServiceParameterDirection.Output)]
        [ServiceParameter("keywords", false, ServiceParameterDirection.Output)]

        [ServiceParameter("Repeaters", false, ServiceParameterDirection.Output)]
        public void CreateUnityFormKeywordPanel()
        {
            long templateid = Convert.ToInt64(GetRequestProperty("templateid", 0L));
            long revisionNum = Convert.ToInt64(GetRequestProperty("revisionNum", 0L));
            bool keepKeywords = Convert.ToBoolean(GetRequestProperty("keepKeywords", false));
            bool replaceKeywords = Convert.ToBoolean(GetRequestProperty("replaceKeywords", false));
            bool tabCycleSuspectKeys = Convert.ToBoolean(GetRequestProperty("tabCycleSuspectKeys", false));
            bool scanQueueSupportsIDC = Convert.ToBoolean(GetRequestProperty("scanQueueSupportsIDC", false));

            Dictionary<long, bool> keysInclOrExcl = new Dictionary<long, bool>();
            ElementList KeyWordIDListForIDC = GetRequestProperty("keysIDCExclude", new ElementList());
            foreach (Element item in KeyWordIDListForIDC)
            {
                //parse keywordTypeId
                long keyWordTypeId = 0;
                // An id that is missing or not numeric parses to 0, so such entries are keyed
                // under keyword type 0.
                long.TryParse(item.Properties["id"] as String, out keyWordTypeId);
                //parse bool ExcIDC
                bool isIDCExcluded = true;
                // bool.TryParse sets its result to false on failure, so a missing or invalid
                // ExcIDC means not excluded despite the true initial value. For example, an id of
                // "17" with ExcIDC "True" adds 17 → true.
                bool.TryParse(item.Properties["ExcIDC"] as String, out isIDCExcluded);
                
                // For a repeated keyword type ID, only the first entry is kept.
                if (!keysInclOrExcl.ContainsKey(keyWordTypeId))
                {
                    keysInclOrExcl.Add(keyWordTypeId, isIDCExcluded);
                }
            }

            Core.Document doc = Core.Document.FromID(Session, Convert.ToInt64(GetRequestProperty("docid", 0L)));

            // previousDocid is optional. When no document loads, the null-conditional reads below
            // pass null keyword records to the adapter.
            Core.Document previousDoc = Core.Document.FromID(Session, Convert.ToInt64(GetRequestProperty("previousDocid", 0L)));

            IUnityFormRepository pFormRepository = new FormTemplateRepository(Session);
            UnityForm pUForm = pFormRepository.GetFormTemplateByID(templateid);

            if (pUForm != null)
            {
                UnityFormDataAdapter datadapter = new BatchScanningIndexing.UnityFormKeywordPanelDataAdapter(Session, pUForm, doc?.KeywordRecords, previousDoc?.KeywordRecords, keepKeywords, replaceKeywords);
                IndexingFormInstance instance = IndexingFormInstance.LoadIndexingInstance(pUForm, datadapter, doc?.ID ?? 0, tabCycleSuspectKeys, scanQueueSupportsIDC, keysInclOrExcl);
                // The instance is stored under its own ID so that later requests can reach it
                // through the instanceID returned here.
                pFormRepository.AddFormInstance(instance.ID, instance);

                SoaResponse.AddParameter("instanceID", instance.ID);
                SoaResponse.AddParameter("title", pUForm.TitleLocalized);
            }

            // When the template does not load, only revisionNum is returned, with the value 0.
            SoaResponse.AddParameter("revisionNum", pUForm?.RevisionNum ?? 0);
        }
    }
}
