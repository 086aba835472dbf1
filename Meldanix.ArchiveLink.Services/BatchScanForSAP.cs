/*
 * Exposes scan-batch operations to the SAP ArchiveLink service provider under the BatchScan
 * product ID: querying scan batches by status, locking and unlocking them, reading pending
 * document IDs and advancing a batch. Each handler reads its input from the request, works against
 * the current Session and writes one output parameter to SoaResponse. Batch data is serialized by
 * CreateBatchElement, which the query and transition handlers share, and lock outcomes by
 * CreateBatchLockInfoElement. None of these handlers catches exceptions itself, so a bad numeric
 * input or a failing call propagates to the caller of the handler.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using Meldanix.Common.Core;
using Meldanix.Core;
using Meldanix.Core.Batch;
using Meldanix.Core.Batch.Routing;
using Meldanix.SAPIntegration.Common.Data;
using Meldanix.ServiceHandler.ArchiveLink;
using Meldanix.Logging;
using Meldanix.Public;
using Meldanix.Services;
using Meldanix.Types;

namespace Meldanix.ArchiveLink.Services
{
    [ServiceClass(typeof(SAPArchiveLinkServiceProvider), ProductID)]
    public class BatchScanForSAP : ServiceClassBase
    {
        /// <summary>
        /// These codes are kept as numeric text and turned into longs with Convert.ToInt64 at use;
        /// for example "41" becomes 41 and is then cast to BatchStatus.
        /// </summary>
        private const string AWAITING_TRANSFER_TO_HOST_BATCH_STATUS = "41";
        private const string SCAN_BATCH_TYPE = "2";

        private const string ProductID = "BatchScan";

        private const string DEFAULT_MAX_COUNT = "1000";

        public BatchScanForSAP()
        {
        }

        /// <summary>
        /// Callers reach this handler by the ServiceMethod name, not by the C# method name.
        /// </summary>
        [ServiceMethod("GetScanBatchWithAwaitingForHostStatus")]
        [ServiceParameter("ScanQueueIDs", false, ServiceParameterDirection.In)]
        [ServiceParameter("results", true, ServiceParameterDirection.Out)]
        void executeScanBatchQuery()
        {
            BatchQuery batchQuery = new BatchQuery(Session);
            batchQuery.Type = (BatchType)Convert.ToInt64(SCAN_BATCH_TYPE);
            batchQuery.AddStatus((BatchStatus)Convert.ToInt64(AWAITING_TRANSFER_TO_HOST_BATCH_STATUS));
            var scanQueueIDs = GetRequestProperty("ScanQueueIDs", string.Empty);

            // When ScanQueueIDs is absent or blank, no type modifiers are added, so the query
            // filters by batch type and status only.
            if (!string.IsNullOrWhiteSpace(scanQueueIDs))
            {
                // RemoveEmptyEntries drops empty pieces, so "3,,5," yields only "3" and "5".
                var queueIDs = scanQueueIDs.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                foreach (var queueID in queueIDs)
                {
                    // Convert.ToInt64 tolerates surrounding spaces such as " 5", but a non-numeric
                    // entry throws FormatException.
                    batchQuery.AddTypeModifier(Convert.ToInt64(queueID));
                }
            }

            ElementList results = new ElementList();

            IBatchResults batches = batchQuery.Execute();
            while (batches.MoveNext())
            {
                // Results that are not BatchScan instances are skipped silently rather than
                // reported.
                BatchScan currentBatch = batches.CurrentBatch as BatchScan;
                if (currentBatch != null)
                {
                    Element batch = CreateBatchElement(currentBatch);
                    results.Add(batch);
                }
            }

            SoaResponse.AddParameter("results", results);
        }

        [ServiceMethod("LockBatch")]
        [ServiceParameter("BatchID", true, ServiceParameterDirection.In)]
        [ServiceParameter("BatchLockInfo", true, ServiceParameterDirection.Out)]
        void LockBatch()
        {
            var session = Session;
            // The -1 values and the empty names are what the response carries when no batch is
            // found for the ID.
            long batchLockStatus = -1;
            string lockStatus = string.Empty;
            long oldStatus = -1;
            string statusName = string.Empty;
            long user = -1;
            var bId = GetRequestProperty("BatchID", string.Empty);
            var returnInfo = false;

            BatchScan batch = BatchScan.FromID(session, Convert.ToInt64(bId));
            if (batch != null)
            {
                BatchLockStatus lockInfo;
                // The boolean from TryLock becomes isBatchLocked, while lockInfo supplies the lock
                // status and the user ID of the locked item.
                returnInfo = batch.TryLock(LockType.LOCKTYPE_BATCH, out lockInfo);
                oldStatus = Convert.ToInt64(lockInfo.Status);
                statusName = lockInfo.Status.ToString();
                user = lockInfo.LockableItem.UserID;

                // The batch status is read after the lock attempt, so it reflects the state once
                // TryLock has run.
                batchLockStatus = Convert.ToInt64(batch.Status);
                lockStatus = batch.Status.ToString();
            }

            SoaResponse.AddParameter("BatchLockInfo", CreateBatchLockInfoElement(oldStatus, statusName, batchLockStatus, lockStatus, user, returnInfo));
        }

        [ServiceMethod("UnlockBatch")]
        [ServiceParameter("BatchID", true, ServiceParameterDirection.In)]
        [ServiceParameter("BatchLockInfo", true, ServiceParameterDirection.Out)]
        void UnlockBatch()
        {
            var session = Session;
            var bId = GetRequestProperty("BatchID", string.Empty);
            long batchLockStatus = -1;
            string lockStatus = string.Empty;
            bool returnInfo = false;

            BatchScan batch = BatchScan.FromID(session, Convert.ToInt64(bId));
            if (batch != null)
            {
                // The unlock result is inverted on output: a successful unlock reports
                // isBatchLocked false, and a failed unlock, or a missing batch where returnInfo
                // stays false, reports true.
                returnInfo = batch.TryUnlock(LockType.LOCKTYPE_BATCH);

                batchLockStatus = Convert.ToInt64(batch.Status);
                lockStatus = batch.Status.ToString();
            }

            // The lock status and user are fixed at -1 because TryUnlock returns no lock details.
            SoaResponse.AddParameter("BatchLockInfo", CreateBatchLockInfoElement(-1, string.Empty, batchLockStatus, lockStatus, -1, !returnInfo));
        }

        [ServiceMethod("GetDocumentsPendingTransfer")]
        [ServiceParameter("BatchID", true, ServiceParameterDirection.In)]
        [ServiceParameter("list", true, ServiceParameterDirection.Out)]
        void GetDocumentsPendingTransfer()
        {
            var session = Session;
            ElementList _ItemList = new ElementList();
            var bId = GetRequestProperty("BatchID", string.Empty);

            // The security override lasts only for this using block and covers building the whole
            // ID list.
            using (session.Security.OverrideDocumentQuerySecurityChecks())
            {
                // The IDs come from a DataAccess built with the dmsDataSource application setting,
                // not from the Session.
                List<long> ids = new DataAccess(System.Configuration.ConfigurationManager.AppSettings["dmsDataSource"]).GetDocsPendingTransfer(Convert.ToInt64(bId));
                foreach (var id in ids)
                {
                    Element nextResult = new Element("DocumentID");
                    // Each ID becomes its own DocumentID element with a single ID property.
                    nextResult.Properties.Add("ID", id);
                    _ItemList.Add(nextResult);
                }
            }

            SoaResponse.AddParameter("list", _ItemList);
        }

        [ServiceMethod("TryToTransitionBatch")]
        [ServiceParameter("BatchId", true, ServiceParameterDirection.In)]
        [ServiceParameter("Batch", false, ServiceParameterDirection.Out)]
        void TransitionBatch()
        {
            var session = Session;
            long batchId = GetRequestProperty("BatchId", (long)0);

            // The batch lookup, the transition and the serialization all run inside the
            // batch-query security override.
            using (session.Security.OverrideBatchQuerySecurityChecks())
            {
                var batch = BatchScan.FromID(session, batchId);
 
                ScanProcessManager.TryTransitionBatchToNext(session, batch); //performs the transition automatically

                // The element is built after the transition attempt, so its status shows the
                // result; if no batch came back, CreateBatchElement yields a bare Batch element.
                SoaResponse.AddParameter("Batch", CreateBatchElement(batch));
            }                     
        }

        /// <summary>
        /// Builds the lock response through the Element indexer, with -1 and empty names as the
        /// values for anything unknown.
        /// </summary>
        internal static Element CreateBatchLockInfoElement(long lockStatus, string lockStatusName, long batchStatus, string batchStatusName, long user, bool isBatchLocked)
        {
            Element element = new Element("BatchLockInfo")
            {
                ["LockStatus"] = lockStatus,
                ["LockStatusName"] = lockStatusName,
                ["BatchStatus"] = batchStatus,
                ["BatchStatusName"] = batchStatusName,
                ["User"] = user,
                ["isBatchLocked"] = isBatchLocked
            };

            return element;
        }

        internal static Element CreateBatchElement(IBatch batch)
        {
            // Callers outside this class get batch elements named "Batch"; the private overload
            // lets the element name vary.
            return createBatchElement("Batch", batch);
        }

        static Element createBatchElement(string elementName, IBatch batch)
        {
            Element retVal = new Element(elementName);

            // A null batch produces an element that has only its name and no properties.
            if (batch != null)
            {
                retVal["Name"] = batch.Name;
                retVal["Status"] = (long)batch.Status;
                retVal["StatusName"] = batch.Status.ToString();
                retVal["ID"] = batch.ID;
                // Start and end dates are sent as epoch values through Utility.DateTimeToEpoch
                // instead of DateTime.
                retVal["StartDate"] = Utility.DateTimeToEpoch(batch.StartDate);
                retVal["EndDate"] = Utility.DateTimeToEpoch(batch.EndDate);
                retVal["TotalDocuments"] = batch.TotalDocuments;
                retVal["UserID"] = batch.UserID;

                BatchScan scanBatch = batch as BatchScan;
                if (scanBatch != null)
                {
                    // UnindexedDocuments is a field on the batch object, which is loaded during select.
                    // Without the update here, 0 is always written to the property.
                    scanBatch.UpdateUnindexedCount();
                    retVal["UnindexedDocuments"] = scanBatch.UnindexedDocuments;
                    // The queue fields come from the batch's ScanQueue, so they are written only
                    // for scan batches.
                    retVal["ScanQueueID"] = scanBatch.ScanQueue.ID;
                    retVal["ScanQueueName"] = scanBatch.ScanQueue.Name;
                    retVal["ScanQueueAutoName"] = scanBatch.ScanQueue.AutoNameString;
                    retVal["ScanQueueDocumentTypeID"] = scanBatch.ScanQueue.DefaultDocumentTypeID;
                }
            }

            return retVal;
        }
    }
}
