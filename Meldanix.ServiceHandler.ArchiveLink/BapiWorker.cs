/*
 * Drains the queued barcode requests: ProcessBapiRequests walks every request batch, takes a lock
 * for it and lets ProcessBatch create or recover the link for each request, then sends the
 * barcodes grouped by destination. Requests with a nonzero batch number are handled only once
 * GetBatchStatus finds that batch committed, while batch 0 is guarded by a lock row in the request
 * table. HandleBulkErrors deletes requests that were accepted and writes error details back for
 * the rest. A lock on the type keeps runs in one process from overlapping, and
 * ResolveBatchStatuses undoes each batch lock in a finally block.
 */
using System;
using System.Collections;

using Meldanix.Common;
using Meldanix.Common.Core;
using Meldanix.Core;
using Meldanix.Core.Batch;
using Meldanix.Logging;
using Meldanix.SAPIntegration;
using Meldanix.SAPIntegration.Common.Data;
using Meldanix.SAPIntegration.Common.SAPTypes;
using Meldanix.Services;
using DestinationInfo = Meldanix.SAPIntegration.Common.Data.SAPDestination;

namespace Meldanix.ServiceHandler.ArchiveLink
{
    public class BapiWorker
    {
        /// <summary>
        /// Outcome of GetBatchStatus; only batchStatusCommitted lets a numbered batch be processed.
        /// </summary>
        public enum BatchStatus
        {
            batchStatusPending = 1,
            batchStatusCommitted = 8,
            batchStatusPurged = 16
        }

        /// <summary>
        /// Asks the data layer for 100 keys of kind compid, one call per key.
        /// </summary>
        public static void CreateKeys(DataAccess da)
        {
            for (int i = 0; i < 100; i++)
            {
                da.GenerateKey("compid");
            }
        }

        public static void ProcessBapiRequests()
        {
            // Locking on the type object serializes all runs in this process; a second caller
            // waits instead of working on the same batches at the same time.
            lock (typeof(BapiWorker))
            {
                Logger.ILogger.LogTraceProfile("Executing barcode storage.");
                Session session = null;
                Pool<Session> sessionPool = ALServiceAgent.GetPool(DataAccess.ConfigInfo);
                // Reset to None for each batch below; for batch 0 it stays None, so
                // SkipDigitalSignature is never set for those requests.
                ArchiveFlags currentBatchStatus = ~ArchiveFlags.None;
                try
                {
                    session = sessionPool.Acquire();
                    DataAccess da = new DataAccess(session);
                    BapiRequestBatchList BapiRequestBatches = da.GetBAPIBatches();

                    foreach (BapiRequestBatch BapiBatch in BapiRequestBatches.GetBapiRequestBatchList())
                    {
                        // Loops over batches
                        bool bCurrentBatchLocked = false;
                        currentBatchStatus = ArchiveFlags.None;
                        CommittedBatchScan currentInternalBatch = null;
                        try
                        {
                            // Numbered batches are guarded by the batch object's own lock; batch 0
                            // uses the shared lock row instead.
                            if (BapiBatch.BatchNum != 0)
                            {
                                if (GetBatchStatus(BapiBatch.BatchNum, session, da) == BatchStatus.batchStatusCommitted)
                                {
                                    using (session.Security.OverrideBatchQuerySecurityChecks())
                                    {
                                        currentInternalBatch = CommittedBatchScan.FromID(session, BapiBatch.BatchNum);
                                    }
                                    // The index status read here is written back by
                                    // ResolveBatchStatuses when processing ends, and its
                                    // SkipDigitalSignature flag steers ProcessBatch.
                                    currentBatchStatus = currentInternalBatch.BatchIndexStatus;
                                    // If locking throws, bCurrentBatchLocked stays false, so the
                                    // finally block neither saves nor unlocks the batch.
                                    bCurrentBatchLocked = LockInternalBatch(session, currentInternalBatch);
                                }
                                else
                                {
                                    // Pending and purged batches are skipped; the finally block
                                    // still runs but finds nothing locked and does nothing.
                                    continue;
                                    // skips batch loop
                                }
                            }
                            else
                            {
                                // If the lock row cannot be taken, batch 0 is skipped on this run.
                                if (AcquireExternalBatchLock(da))
                                {
                                    bCurrentBatchLocked = true;
                                    currentInternalBatch = null;
                                }
                                else
                                {
                                    continue;
                                    // skips batch loop
                                }
                            }

                            ArchiveLinkBapiRequestInfoList Batch = da.GetBapiRequestsForBatch(BapiBatch.BatchNum);
                            ProcessBatch(Batch, currentBatchStatus, da);
                        }

                        catch (Exception ex)
                        {
                            // The exception is swallowed per batch so the remaining batches are
                            // still processed.
                            DataAccess.ClearCacheOnTerminalException(ex);
                        }
                        finally
                        {
                            // Runs on success, failure and continue alike, releasing whichever
                            // lock this batch took.
                            bCurrentBatchLocked = ResolveBatchStatuses(currentBatchStatus, BapiBatch.BatchNum, bCurrentBatchLocked, currentInternalBatch, da);
                        }
                    }
                }
                finally
                {
                    // The session goes back to the pool even when fetching the batch list throws;
                    // that exception is not caught here and reaches the caller.
                    if (session != null)
                        sessionPool.Release(session);
                }
                Logger.ILogger.LogTraceProfile("Finished executing barcode storage.");
            }
        }

        /// <summary>
        /// Undoes the per-batch locking: an internal batch gets the index status read at the start
        /// written back and saved, then is unlocked, while the external case releases the lock row.
        /// Returns false after unlocking an internal batch; otherwise the input flag comes back
        /// unchanged.
        /// </summary>
        private static bool ResolveBatchStatuses(ArchiveFlags currentStatus, long BatchNum, bool bCurrentBatchLocked, CommittedBatchScan currentInternalBatch, DataAccess da)
        {
            if (currentInternalBatch != null && bCurrentBatchLocked)
            {
                currentInternalBatch.BatchIndexStatus = currentStatus;
                currentInternalBatch.Save();
            }
            else if (currentInternalBatch == null && bCurrentBatchLocked)
            {
                ReleaseExternalBatchLock(da);
            }

            if (bCurrentBatchLocked & bCurrentBatchLocked && currentInternalBatch != null)
            {
                Logger.ILogger.LogTraceProfile("Unlocking Batch: " + BatchNum);
                currentInternalBatch.Unlock(LockType.OTBatchLock);
                bCurrentBatchLocked = false;
            }
            return bCurrentBatchLocked;
        }

        private static bool LockInternalBatch(Session session, CommittedBatchScan batch)
        {
            Logger.ILogger.LogTraceProfile("Locking Batch: " + batch.ID);

            // Besides taking the lock, the batch is flagged ArchiveLinkInProgress and saved; the
            // method returns true whenever these calls return without throwing.
            batch.Lock(LockType.OTBatchLock, false);
            batch.ArchiveLinkInProgress = true;
            batch.Save();

            return true;
        }

        /// <summary>
        /// The lock is a request row with item and batch number -1 and barcode "0";
        /// AcquireConstrainedLockBapi reports whether it could be taken, and
        /// ReleaseExternalBatchLock builds an identical row to release it.
        /// </summary>
        private static bool AcquireExternalBatchLock(DataAccess da)
        {
            ArchiveLinkBapiRequestInfo Lock = new ArchiveLinkBapiRequestInfo();
            Lock.ItemNum = -1;
            Lock.BarCode = "0";
            Lock.BatchNum = -1;
            Lock.Status = ArchiveLinkBapiRequestInfo.LinkStatusCode.llProcessing;
            Lock.ErrorStatus = ArchiveLinkBapiRequestInfo.StatusCode.bsNoError;
            Lock.ErrorDesc = string.Empty;

            return da.AcquireConstrainedLockBapi(Lock);
        }

        private static void ReleaseExternalBatchLock(DataAccess da)
        {
            ArchiveLinkBapiRequestInfo Lock = new ArchiveLinkBapiRequestInfo();
            Lock.ItemNum = -1;
            Lock.BarCode = "0";
            Lock.BatchNum = -1;
            Lock.Status = ArchiveLinkBapiRequestInfo.LinkStatusCode.llProcessing;
            Lock.ErrorStatus = ArchiveLinkBapiRequestInfo.StatusCode.bsNoError;
            Lock.ErrorDesc = string.Empty;

            da.ReleaseConstrainedLockBapi(Lock);
        }

        /// <summary>
        /// Classifies each request, creates or recovers its link, and groups the sendable ones by
        /// destination, then sends them all at the end.
        /// </summary>
        private static void ProcessBatch(ArchiveLinkBapiRequestInfoList Batch, ArchiveFlags currentBatchStatus, DataAccess da)
        {
            ArchiveLinkBapiRequestInfo.LinkStatusCode status = ArchiveLinkBapiRequestInfo.LinkStatusCode.llNew;

            if (Batch.Count > 0)
            {
                long BatchNum = Batch.GetArchiveLinkBapiRequestInfoList()[0].BatchNum;
                Logger.ILogger.LogTraceProfile("Processing Batch: " + BatchNum);
            }
            Hashtable RequestDestinations = new Hashtable();

            foreach (ArchiveLinkBapiRequestInfo BapiRequest in Batch.GetArchiveLinkBapiRequestInfoList())
            {
                // Reads from DB, Write to SAP
                status = BapiRequest.Status;
                long iId = BapiRequest.ItemNum;
                DateTime dtStoreDate = new DateTime();
                RepositoryInfo Repository = new RepositoryInfo();
                string strContentType = string.Empty;

                Logger.ILogger.LogTraceProfile("Processing Document: " + BapiRequest.ItemNum);

                try
                {
                    DocumentComponentInfo comp = da.GetDocumentComponent(BapiRequest.ItemNum);
                    // A component found for ItemNum, on a request not flagged as an error and
                    // outside a SkipDigitalSignature batch, counts as already linked, and its
                    // request is deleted.
                    if (comp != null && BapiRequest.ErrorStatus != ArchiveLinkBapiRequestInfo.StatusCode.bsError && !FlagUtility.IsFlagSet(currentBatchStatus, ArchiveFlags.SkipDigitalSignature))
                    {
                        // Document has already been linked
                        Logger.ILogger.LogTraceProfile("Document has already been linked");
                        da.DeleteBapiRequest(BapiRequest);
                        continue;
                    }

                    // A fresh link is created only for a new request with no component outside a
                    // SkipDigitalSignature batch; status then moves to llProcessing locally, which
                    // is what the catch saves if a later step fails.
                    if (status == ArchiveLinkBapiRequestInfo.LinkStatusCode.llNew && !FlagUtility.IsFlagSet(currentBatchStatus, ArchiveFlags.SkipDigitalSignature) && comp == null)
                    {
                        status = BapiRequest.Status;
                        if (status == ArchiveLinkBapiRequestInfo.LinkStatusCode.llNew)
                        {
                            Logger.ILogger.LogTraceProfile("Creating Link");
                            BapiRequest.SAPDocID = ArchiveLinkCreateInternalMethods.CreateLinkOnBaseToSAP(iId, ref dtStoreDate, ref Repository, ref strContentType);
                        }
                        BapiRequest.ContentType = strContentType;
                        BapiRequest.Repository = Repository.Name;
                        BapiRequest.StoreDate = dtStoreDate.ToString("yyyyMMdd");
                        status = ArchiveLinkBapiRequestInfo.LinkStatusCode.llProcessing;
                    }
                    else
                    {
                        // Every other case reuses the stored document: a request in error, one
                        // already past llNew, or any request in a SkipDigitalSignature batch. comp
                        // must exist here; otherwise the exception from reading it is recorded on
                        // the request by the catch.
                        Logger.ILogger.LogTraceProfile("Reattempting Failed Link. Gathering link information from previous attempt.");
                        BapiRequest.ContentType = comp.ContentType;

                        SAPDocumentInfo document = da.GetDocument(comp.DocId);
                        BapiRequest.SAPDocID = document.SAPDocID;
                        dtStoreDate = document.DateCreated;
                        BapiRequest.StoreDate = dtStoreDate.ToString("yyyyMMdd");
                        BapiRequest.Repository = document.Repository;
                        // Clearing the error flag lets HandleBulkErrors delete the request if the
                        // barcode is accepted.
                        BapiRequest.ErrorStatus = ArchiveLinkBapiRequestInfo.StatusCode.bsNoError;

                        Repository = da.GetRepositories().Find(document.RepositoryId);

                        Logger.ILogger.LogTraceProfile("Link contains the following information, barcode: " + BapiRequest.BarCode + ", repository: " + BapiRequest.Repository + ", SAP Document ID: " + BapiRequest.SAPDocID);
                    }

                    // Requests are bucketed by destination name, then keyed by barcode, repository
                    // and SAP document id joined with " - ", e.g. "B7 - R1 - D42".
                    // HandleBulkErrors rebuilds the same string from the results, so both formats
                    // must match; a second request with the same three values makes Add throw and
                    // lands in the catch.
                    string Key = Repository.Destination.Name;

                    if (!RequestDestinations.ContainsKey(Key))
                    {
                        RequestDestinations.Add(Key, new Hashtable());
                    }

                    ((Hashtable)RequestDestinations[Key]).Add(BapiRequest.BarCode + " - " + BapiRequest.Repository + " - " + BapiRequest.SAPDocID, BapiRequest);
                }
                catch (Exception ex)
                {
                    // The request is saved with the error message and the status reached so far,
                    // e.g. llNew if link creation threw or llProcessing if it succeeded and a
                    // later step failed, and it is not sent.
                    BapiRequest.ErrorStatus = ArchiveLinkBapiRequestInfo.StatusCode.bsError;
                    BapiRequest.ErrorDesc = ex.GetBaseException().Message;
                    BapiRequest.Status = status;
                    ErrorViewerWriter.Write(ex);
                    da.Update(BapiRequest.DataObject);
                }
            }
            SendBarcodes(RequestDestinations, da);
        }

        private static void SendBarcodes(Hashtable RequestDestinations, DataAccess da)
        {
            // Each destination is tried separately, so a failure for one does not stop the others.
            foreach (string Key in RequestDestinations.Keys)
            {
                TrySendBarcodesToDestination(RequestDestinations, da, Key);
            }
        }

        private static void TrySendBarcodesToDestination(Hashtable RequestDestinations, DataAccess da, string Key)
        {
            try
            {
                Hashtable Destination = (Hashtable)RequestDestinations[Key];
                DestinationInfo destInfo = da.GetDestinations().Find(Key);

                // The writer is sized to the number of requests for this destination, one row per
                // request.
                IBarcodeWriter writer = Meldanix.SAPIntegration.DataServiceFactory.NewBarcodeWriter(destInfo, Destination.Count);

                foreach (string DestKey in Destination.Keys)
                {
                    ArchiveLinkBapiRequestInfo Request = Destination[DestKey] as ArchiveLinkBapiRequestInfo;
                    writer.AddRow(Request.BarCode, Request.Repository, Request.SAPDocID, Request.StoreDate, Request.ContentType);
                }

                BAPIBARC[] Results = new BAPIBARC[Destination.Count];
                // WriteBarcodes fills Results through its out parameter, and HandleBulkErrors
                // treats each returned entry as a failed row.
                var message = writer.WriteBarcodes(out Results);
                HandleBulkErrors(message, Results, Destination, da);
            }
            catch (Exception e)
            {
                // A failure of the whole send flags every request of this destination with a
                // connectivity message and resets it to llNew.
                Hashtable Destination = (Hashtable)RequestDestinations[Key];
                foreach (string DestKey in Destination.Keys)
                {
                    ArchiveLinkBapiRequestInfo Request = (ArchiveLinkBapiRequestInfo)Destination[DestKey];
                    Request.ErrorDesc = "Failed to send barcodes to SAP. Please verify network connectivity to the R/3 or XI Server and that your credentials are correct for destination: " + Key;
                    Request.Status = ArchiveLinkBapiRequestInfo.LinkStatusCode.llNew;
                    Request.ErrorStatus = ArchiveLinkBapiRequestInfo.StatusCode.bsError;
                    da.Update(Request.DataObject);
                }
                DataAccess.ClearCacheOnTerminalException(e);
            }
        }

        /// <summary>
        /// Adds one writer row per request, in the same field order that
        /// TrySendBarcodesToDestination uses.
        /// </summary>
        private static void AddRows(ref IBarcodeWriter writer, Hashtable requests)
        {
            foreach (string key in requests.Keys)
            {
                var request = requests[key] as ArchiveLinkBapiRequestInfo;
                writer.AddRow(
                    request.BarCode, request.Repository, request.SAPDocID, request.StoreDate,
                    request.ContentType);
            }
        }

        /// <summary>
        /// Each result is matched back to its request through the barcode, repository and document
        /// id key, marked as an error with status llProcessing and removed from the table; every
        /// remaining request not in error is then deleted as accepted. For example, three requests
        /// with one failure leave one stored error and two deletions.
        /// </summary>
        private static void HandleBulkErrors(string message, BAPIBARC[] results, Hashtable requests, DataAccess da)
        {
            ArchiveLinkBapiRequestInfo BarList = null;
            foreach (BAPIBARC result in results)
            {
                // Loops over requests that failed
                string localKey = result.Barcode + " - " + result.Contrep + " - " + result.Docid;
                Logger.ILogger.LogTraceProfile("Link failed. Writing error to barcode request table.");
                ArchiveLinkBapiRequestInfo RequestInfo = (ArchiveLinkBapiRequestInfo)requests[localKey];
                RequestInfo.ErrorDesc = message;
                RequestInfo.Status = ArchiveLinkBapiRequestInfo.LinkStatusCode.llProcessing;
                RequestInfo.ErrorStatus = ArchiveLinkBapiRequestInfo.StatusCode.bsError;
                da.Update(RequestInfo.DataObject);
                // Removing it keeps the failed request out of the deletion pass below.
                requests.Remove(localKey);
            }

            foreach (string key in requests.Keys)
            {
                BarList = (ArchiveLinkBapiRequestInfo)requests[key];
                if (BarList.ErrorStatus != ArchiveLinkBapiRequestInfo.StatusCode.bsError)
                {
                    //success, barcode sent and already comitted by SAP Function module
                    Logger.ILogger.LogTraceProfile("Link successfully established. Deleting request.");
                    da.DeleteBapiRequest(BarList);
                }
            }
        }

        /// <summary>
        /// A batch that loads counts as committed, a null result as pending, and any exception
        /// while loading as purged, in which case all its queued requests are marked missing and
        /// the error is logged.
        /// </summary>
        private static BatchStatus GetBatchStatus(long BatchNum, Session Session, DataAccess da)
        {
            BatchStatus status = BatchStatus.batchStatusPending;
            try
            {
                IBatch OTBatch = null;
                using (Session.Security.OverrideBatchQuerySecurityChecks())
                {
                    OTBatch = CommittedBatchScan.FromID(Session, BatchNum);
                }
                if (OTBatch != null)
                {
                    status = BatchStatus.batchStatusCommitted;
                }
                else
                {
                    status = BatchStatus.batchStatusPending;
                }
            }
            catch (Exception ex)
            {
                status = BatchStatus.batchStatusPurged;
                ArchiveLinkBapiRequestInfoList Batch = da.GetBapiRequestsForBatch(BatchNum);
                da.MarkBatchAsMissing(Batch);
                ErrorViewerWriter.Write(ex);
            }
            return status;
        }

        /// <summary>
        /// Deletes the BAPI batch iBatch while holding the batch lock, then unlocks and returns the
        /// session in finally. The unlock happens only if the lock was taken, so a failure while
        /// loading or locking leaves nothing to unlock.
        /// </summary>
        public static void RemoveBatch(long iBatch)
        {
            Session session = null;
            Pool<Session> sessionPool = ALServiceAgent.GetPool(DataAccess.ConfigInfo);
            IBatch batch = null;
            bool bCurrentBatchLocked = false;
            try
            {
                session = sessionPool.Acquire();

                using (session.Security.OverrideBatchQuerySecurityChecks())
                {
                    batch = CommittedBatchScan.FromID(session, iBatch);
                }
                batch.Lock(LockType.OTBatchLock, false);
                bCurrentBatchLocked = true;

                DataAccess da = new DataAccess(session);
                da.DeleteBAPIBatch(iBatch);
            }
            finally
            {
                if (bCurrentBatchLocked)
                {
                    batch.Unlock(LockType.OTBatchLock);
                    bCurrentBatchLocked = false;
                }

                if (session != null)
                    sessionPool.Release(session);
            }
        }
    }
}
