using System;
using System.Collections.Generic;
using System.Linq;
using Meldanix.Common.Core;
using Meldanix.Core.Batch;
using Meldanix.Core.Batch.Routing;
using Meldanix.Core.Unity.ServiceModelLayer;
using Meldanix.Services;
using Meldanix.Types;
using static Meldanix.Configuration.Repository.ExtensionMethods;

namespace Meldanix.Core.Unity.Services
{
    /// <summary>
    /// ScanBatchService
    /// </summary>
    [ServiceClass(typeof(UnityProvider), "ScanBatch")]
    public class ScanBatchService : ServiceClassBase
    {
        private BatchServiceModel getServiceModelInstance()
        {
            return new BatchServiceModel(this, SoaRequest, SoaResponse);
        }
        
        /// <summary>
        /// Executes the query for Scan Batches and adds the results to the Response. 
        /// </summary>
        /// 
        /// <ceremony>
        /// <request>
        /// <parameter name="ScanQueueIDs">
        /// A comma delimited list of IDs for Scan Queues.  Only batches for these Scan Queues will be retrieved.
        /// </parameter>
        /// <parameter name="BatchStatusIDs">
        /// A comma delimited list of IDs for the statuses that batches must have in order to be returned.
        /// For example: "100, 8, 2"
        /// If not specified all Scan Batches will be returned.
        /// </parameter>
        /// <parameter name="BatchTypeID">
        /// <see cref="BatchType"/> ID.  This parameter is required, but only BatchType.Scan is supported.
        /// </parameter>
        /// </request>
        /// <response>
        /// <parameter name="results">An element list containing a series of BatchScan elements</parameter>
        /// </response>
        /// </ceremony>
        [ServiceMethod("ExecuteScanBatchQuery")]
        [ServiceParameter("ScanQueueIDs", false)]
        [ServiceParameter("BatchStatusIDs", false)]
        [ServiceParameter("BatchTypeID")]
        [ServiceParameter("results", direction: ServiceParameterDirection.Response)]
        private void executeScanBatchQuery()
        {
            ServiceUtility.RequireSession(this.Session);

            BatchQuery query = new BatchQuery(this.Session);

            query.Type = BatchType.Scan;

            bool checked_for_comitted_batches = false;

            // Get list of status IDs that should be searched on
            string batchstatus_stringdata = GetRequestProperty("BatchStatusIDs", string.Empty);
            if (!string.IsNullOrWhiteSpace(batchstatus_stringdata))
            {
                foreach (string batchstatus in batchstatus_stringdata.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries))
                {
                    BatchStatus status = (BatchStatus)Convert.ToInt64(batchstatus);
                    checked_for_comitted_batches |= status == BatchStatus.Comitted;
                    query.AddStatus(status);
                }
            }
            
            // Get list of scanQueue IDs that the batches must belong to
            string scanqueue_stringdata = GetRequestProperty("ScanQueueIDs", string.Empty);
            if (!string.IsNullOrWhiteSpace(scanqueue_stringdata))
            {
                foreach (string scanqueue_id in scanqueue_stringdata.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries))
                {
                    query.AddTypeModifier(Convert.ToInt64(scanqueue_id));
                }
            }

            ElementList batches = new ElementList();
            ElementList committedBatches = new ElementList();

            // Get non-committed batches
            IBatchResults results = query.Execute();
            while (results.MoveNext())
            {
                if (results.CurrentBatch is BatchScan)
                {
                    // BatchQuery generally returns a BatchScan
                    Element batch = BatchServiceModel.CreateBatchElement((BatchScan)results.CurrentBatch);
                    batches.Add(batch);
                }
            }

            // Get committed batches
            if (checked_for_comitted_batches)
            {
                ICommittedBatchResults committedResults = query.ExecuteCommitted();
                while (committedResults.MoveNext())
                {
                    CommittedBatchScan committedScan = committedResults.CurrentBatch as CommittedBatchScan;
                    if (committedScan != null)
                    {
                        Element batch = BatchServiceModel.CreateBatchElement(committedScan);
                        committedBatches.Add(batch);
                    }
                }
            }

            IEnumerable<Element> allBatches = batches.Union(committedBatches);

            // Sort the Results
            if (checked_for_comitted_batches)
            {
                SoaResponse.AddParameter("results", allBatches.OrderByDescending(batch => batch["ID"]).ToElementList());
            }
            else
            {
                SoaResponse.AddParameter("results", allBatches.OrderBy(batch => batch["ID"]).ToElementList());
            }
        }

        /// <summary>
        /// Get the count of documents in a batch
        /// </summary>
        /// 
        /// <ceremony>
        /// <request>
        /// <parameter name="BatchID">
        /// The BatchID for the Batch in question
        /// </parameter>
        /// </request>
        /// <response>
        /// <parameter name="totalDocCount"> The total number of docs in the batch</parameter>
        /// <parameter name="unindexedDocCount"> The number of unindexed docs in the batch</parameter>
        /// </response>
        /// </ceremony>
        [ServiceMethod("GetDocumentCounts")]
        [ServiceParameter("BatchID")]
        [ServiceParameter("totalDocCount", direction: ServiceParameterDirection.Response)]
        [ServiceParameter("unindexedDocCount", direction: ServiceParameterDirection.Response)]
        private void GetDocumentCounts()
        {
            ServiceUtility.RequireSession(this.Session);
            var bsm = getServiceModelInstance();

            long totalDocCount = 0, unindexedDocCount = 0;
            IBatch batch = null;
            using (this.Session.Security.OverrideBatchQuerySecurityChecks())
            {
                batch = BatchScan.FromID(this.Session, bsm.BatchID) as IBatch ??
                    CommittedBatchScan.FromID(this.Session, bsm.BatchID) as IBatch;
            }
            if (batch != null)
            {
                batch.GetDocumentCounts(out totalDocCount, out unindexedDocCount);
            }

            this.SoaResponse.AddParameter("totalDocCount", totalDocCount);
            this.SoaResponse.AddParameter("unindexedDocCount", unindexedDocCount);
        }

        /// <summary>
        /// Attempts to lock a batch
        /// </summary>
        /// 
        /// <ceremony>
        /// <request>
        /// <parameter name="BatchID">
        /// The BatchID for the Batch in question
        /// </parameter>
        /// </request>
        /// <response>
        /// <parameter name="batchLockStatus">
        /// An element containing <see cref="BatchLockStatus"/>
        /// </parameter>
        /// <parameter name="BatchStatus">
        /// The current <see cref="BatchStatus"/>
        /// </parameter>
        /// </response>
        /// </ceremony>
        [ServiceMethod("LockBatch")]
        [ServiceParameter("BatchID")]
        [ServiceParameter("batchLockStatus", direction: ServiceParameterDirection.Response)]
        [ServiceParameter("BatchStatus", direction: ServiceParameterDirection.Response)]
        private void LockBatch()
        {
            ServiceUtility.RequireSession(this.Session);
            var bsm = getServiceModelInstance();

            long currentBatchStatus = (long)-1;
            Element result = new Element("BatchLockStatus");
            using (this.Session.Security.OverrideBatchQuerySecurityChecks())
            {
                IBatch batch = BatchScan.FromID(this.Session, bsm.BatchID) as IBatch ??
                    CommittedBatchScan.FromID(this.Session, bsm.BatchID) as IBatch;
                if (batch != null)
                {
                    BatchLockStatus status;
                    if (batch is BatchScan)
                    {
                        (batch as BatchScan).TryLock(LockType.ScanProcess, out status);
                    }
                    else
                    {
                        (batch as CommittedBatchScan).TryLock(LockType.ScanProcess, out status);
                    }
                    result.Properties.Add("InternalLockStatus", Convert.ToInt64(status.Status));
                    result.Properties.Add("User", status.LockableItem.UserID);
                    currentBatchStatus = (long)batch.Status;
                }
            }

            this.SoaResponse.AddParameter("batchLockStatus", result);
            this.SoaResponse.AddParameter("BatchStatus", currentBatchStatus);
        }

        /// <summary>
        /// Attempts to unlock a batch
        /// </summary>
        /// 
        /// <ceremony>
        /// <request>
        /// <parameter name="BatchID">
        /// The BatchID for the Batch in question
        /// </parameter>
        /// </request>
        /// <response>
        /// <parameter name="BatchStatus">
        /// The current/resulting <see cref="BatchStatus"/>
        /// </parameter>
        /// </response>
        /// </ceremony>
        [ServiceMethod("UnlockBatch")]
        [ServiceParameter("BatchID")]
        [ServiceParameter("BatchStatus", false, direction: ServiceParameterDirection.Response)]
        private void UnlockBatch()
        {
            ServiceUtility.RequireSession(this.Session);
            var bsm = getServiceModelInstance();

            using (this.Session.Security.OverrideBatchQuerySecurityChecks())
            {
                IBatch batch = BatchScan.FromID(this.Session, bsm.BatchID) as IBatch ??
                    CommittedBatchScan.FromID(this.Session, bsm.BatchID) as IBatch;
                if (batch != null)
                {
                    if (batch is BatchScan)
                    {
                        (batch as BatchScan).TryUnlock(LockType.ScanProcess);
                    }
                    else
                    {
                        (batch as CommittedBatchScan).TryUnlock(LockType.ScanProcess);
                    }

                    this.SoaResponse.AddParameter("BatchStatus", batch.Status);
                }
            }
        }

        /// <summary>
        /// Adds existing Documents to a Batch.
        /// </summary>
        /// 
        /// <ceremony>
        /// <request>
        /// <parameter name="DocumentList">
        /// ElementList of Document element
        /// </parameter>
        /// <parameter name="BatchID">
        /// BatchID to which new Document(s) to be added.
        /// </parameter>
        /// </request>
        /// </ceremony>
        [ServiceMethod("AddDocuments")]
        [ServiceParameter("DocumentList")]
        [ServiceParameter("BatchID")]
        private void AddDocuments()
        {
            ServiceUtility.RequireSession(this.Session);
            var bsm = getServiceModelInstance();

            ElementList docs = GetRequestElementList("DocumentList");
            IBatch batch = null;
            
            using (this.Session.Security.OverrideBatchQuerySecurityChecks())
            {
                batch = BatchScan.FromID(this.Session, bsm.BatchID) as IBatch ??
                    CommittedBatchScan.FromID(this.Session, bsm.BatchID) as IBatch;
            }

            LockableItem lockItem = null;
            if(batch != null)
            {
                bool custom = ((batch as BatchScan)?.ScanQueue?.CustomScanProcess ?? (batch as CommittedBatchScan)?.ScanQueue?.CustomScanProcess).GetValueOrDefault();
                if (custom && BatchDocumentSet.GetBatchDocSetsByBatchId(this.Session, bsm.BatchID, false).Count > 0)
                {
                    throw new NotImplementedException("The document(s) cannot be added to the batch with existing document sets.");
                }
                bool locked = batch.IsLocked(LockType.ScanProcess, out lockItem) || batch.IsLocked(LockType.ScanPreProcess, out lockItem);
                if (!locked || (lockItem.UserID == this.Session.User.ID && lockItem.SessionID == this.Session.SessionID))
                {
                    foreach (Element doc in docs)
                    {
                        Document document = ServiceUtility.GetDocument(this.Session, Convert.ToInt64(doc.Properties["ID"]));
                        batch.AddDocumentByID(document.ID, document.Status, false);
                    }
                }
                else
                {
                    throw new BatchLockedException(batch);
                }
            }
        }

        /// <summary>
        /// Updates a batch with additional credentials and setup/settings
        ///  Currently only supports updating the batch's display name and scan queue
        /// </summary>
        /// <ceremony>
        /// <request>
        /// <parameter name="BatchID">
        /// BatchID of the batch to update.
        /// </parameter>
        /// <parameter name="BatchName">
        /// (optional) batch name
        /// </parameter>
        /// <parameter name="ScanQueueID">
        /// (optional) Scan Queue ID
        /// </parameter>
        /// </request>
        /// <response>
        /// <parameter name="batchInfo"><see cref="BatchServiceModel.AddScanBatchInfoToResponse"/></parameter>
        /// </response>
        /// </ceremony>
        [ServiceMethod("UpdateBatchProperties")]
        [ServiceParameter("BatchID")]
        [ServiceParameter("BatchName", false)]
        [ServiceParameter("ScanQueueID", false)]
        [ServiceParameter("batchInfo", direction: ServiceParameterDirection.Response)]
        private void UpdateBatchProperties()
        {
            ServiceUtility.RequireSession(this.Session);
            var bsm = getServiceModelInstance();
            long batchId = bsm.BatchID;
            string batchName = GetRequestProperty("BatchName", (string)null);
            long scanQueueId = bsm.ScanQueueID;

            IBatch batch = null;
            ScanQueue scanQueue = null;
            // get The Batch
            using (this.Session.Security.OverrideBatchQuerySecurityChecks())
            {
                batch = BatchScan.FromID(this.Session, batchId) as IBatch ??
                    CommittedBatchScan.FromID(this.Session, batchId) as IBatch;
                scanQueue = (batch as BatchScan)?.ScanQueue ??
                    (batch as CommittedBatchScan)?.ScanQueue;
            }
            if(batch == null)
            {
                throw new InvalidOperationException($"Cannot find the specified batch# {batchId}");
            }
            // validate Scan Queue is valid
            if (scanQueue == null || ScanQueue.GetScanQueues(this.Session).Find(scanQueue.ID) == null)
            {
                throw new InvalidOperationException("The batch does not have a valid scan queue assigned");
            }
            // update the batch name
            if (batchName != null)
            {
                if (User.AccessPermissionsWithOverrides(this.Session, ClientPrivilege.BatchNameRw))
                {
                    if (batch is BatchScan)
                    {
                        (batch as BatchScan).Name = batchName;
                    }
                    else
                    {
                        (batch as CommittedBatchScan).Name = batchName;
                    }
                }
                else
                {
                    throw new SessionDoesNotHaveRightsException($"User '{this.Session.User.Name}' ({this.Session.User.ID.ToString()}) does not have permission to change the name of Scan Batches");
                }
            }
            // update the scan queue
            if (scanQueueId > 0)
            {
                if (User.AccessPermissionsWithOverrides(this.Session, ClientPrivilege.BatchScanQueueRw))
                {
                    ScanQueue sq = ScanQueue.GetScanQueues(this.Session).Find(scanQueueId);
                    if (sq == null)
                    {
                        throw new InvalidOperationException($"Cannot find the specified scan queue# {scanQueueId}");
                    }
                    if(batch is BatchScan)
                    {
                        (batch as BatchScan).ScanQueue = sq;
                    }
                    else
                    {
                        (batch as CommittedBatchScan).ScanQueue = sq;
                    }
                }
                else
                {
                    throw new SessionDoesNotHaveRightsException($"User '{this.Session.User.Name}' ({this.Session.User.ID.ToString()}) does not have permission to change the Scan Queue of Scan Batches");
                }
            }

            batch.Save();

            bsm.AddScanBatchInfoToResponse(batch);
        }
    }
}
