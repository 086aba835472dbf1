/*
 * Wraps the server's "ScanBatch\..." methods for scan batches. Each method builds a request
 * through the shared ServiceClient, adds its parameters, executes it once and turns the response
 * into objects, either with a deserializer or with Convert calls. None of these methods reads or
 * writes the application's list caches. Lock is the one method that hands back something the
 * caller must own: a BatchLock, or null when no lock details come back.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace Meldanix.Unity.Services.MeldanixServices
{
    #region Using directives

    #endregion

    internal class ScanBatchServiceAccess : ServiceAccessBase, IScanBatchServiceAccess
    {
        /// <summary>
        /// Fallback status written to Lock's out parameter when the response has no "BatchStatus"
        /// value. Unlock does not use it.
        /// </summary>
        private const long StatusDefault = -1;

        public ScanBatchServiceAccess(Application application, UnityServiceClient serviceClient)
            : base(application, serviceClient)
        {
        }

        #region IScanBatchServiceAccess Members

        /// <summary>
        /// Sends the IDs of the given documents in one "DL" list, with one "Doc" element per
        /// non-null document. Null entries are skipped. If no non-null document is left, the method
        /// throws before any request is executed.
        /// </summary>
        void IScanBatchServiceAccess.AddDocuments(long batchID, IEnumerable<Document> documents)
        {
            Types.ElementList documentIDList = null;
            foreach (Document document in documents)
            {
                // The list is created lazily on the first item, so an empty enumerable leaves it
                // null and ends up on the throw path below.
                if (documentIDList == null)
                {
                    documentIDList = new Types.ElementList("DL");
                }
                Types.Element element = new Types.Element("Doc");
                if (document != null)
                {
                    element.SetProperty("ID", document.ID);
                    documentIDList.Add(element);
                }
            }

            Types.Request request = this.ServiceClient.CreateRequest("ScanBatch\\AddDocuments");
            request.AddParameter("BatchID", batchID);
            // Both an empty input and an all-null input fail here. For {null, doc 7} the list is
            // created but holds only ID 7, so the call goes ahead. For {null} the list exists but
            // its Count is 0, so the method throws.
            if (documentIDList != null && documentIDList.Count > 0)
            {
                request.AddParameter("DocumentList", documentIDList);
            }
            else
            {
                throw ArgumentExceptions.Custom("DocumentList", "No documents were found in the Document collection");
            }

            this.ServiceClient.Execute(request);
        }

        /// <summary>
        /// Each filter is sent as a comma-joined ID string with a trailing comma. Queues 3 and 5
        /// give "3,5,". A filter whose enumerable is empty is left out of the request entirely.
        /// </summary>
        ScanBatchList IScanBatchServiceAccess.ExecuteScanBatchQuery(IEnumerable<ScanQueue> scanQueues, IEnumerable<BatchStatus> batchStatuses)
        {
            Types.Request request = this.ServiceClient.CreateRequest("ScanBatch\\ExecuteScanBatchQuery");

            // Batches Scanning aren't of the same type as the Batches seen in BatchQueue. Therefore we will not allow the user to Specify the Batch Type, but instead will always use 2 (BatchType.Scanned) by default
            request.AddParameter("BatchTypeID", 2L);

            // Build the ScanQueueIDs Parameter.
            StringBuilder scanQueueBuilder = new StringBuilder();
            foreach (ScanQueue scanQueue in scanQueues)
            {
                scanQueueBuilder.Append(scanQueue.ID);
                scanQueueBuilder.Append(",");
            }
            // With no scan queues the "ScanQueueIDs" parameter is omitted, not sent as an empty
            // string.
            if (scanQueueBuilder.Length > 0)
            {
                request.AddParameter("ScanQueueIDs", scanQueueBuilder.ToString());
            }

            // Build the BatchStatusIDs Parameter.
            StringBuilder batchStatusBuilder = new StringBuilder();
            foreach (BatchStatus batchStatus in batchStatuses)
            {
                // Statuses are sent as their numeric enum values.
                batchStatusBuilder.Append((long)batchStatus);
                batchStatusBuilder.Append(",");
            }

            // There will be no results if the BatchStatusIDs Parameter is not passed.
            if (batchStatusBuilder.Length > 0)
            {
                request.AddParameter("BatchStatusIDs", batchStatusBuilder.ToString());
            }



            Types.Response response = this.ServiceClient.Execute(request);
            // The results of this query come back under "results", not "list" as in most other
            // list calls.
            Types.ElementList batchList = response.Parameters.AccessList("results") as Types.ElementList;

            var deserializer = new MeldanixServices.Formatters.Deserializers.ScanBatchDeserializer(this.Application);
            return deserializer.DeserializeList(batchList);
        }

        /// <summary>
        /// Convert.ToInt64 turns a null value into 0, so a missing count key reads as zero rather
        /// than throwing.
        /// </summary>
        ScanBatchDocumentCounts IScanBatchServiceAccess.GetDocumentCounts(long batchID)
        {
            Types.Request request = this.ServiceClient.CreateRequest("ScanBatch\\GetDocumentCounts");
            request.AddParameter("BatchID", batchID);
            Types.Response response = this.ServiceClient.Execute(request);
            return new ScanBatchDocumentCounts()
            {
                UnindexedDocumentCount = Convert.ToInt64(response["unindexedDocCount"]),
                TotalDocumentCount = Convert.ToInt64(response["totalDocCount"])
            };
        }

        /// <summary>
        /// Locks the batch on the server and reports the batch's new status through newBatchStatus,
        /// which is -1 when the response has no "BatchStatus". A BatchLock is returned only when
        /// the "batchLockStatus" element carries properties. Otherwise the result is null even
        /// though the call succeeded.
        /// </summary>
        BatchLock IScanBatchServiceAccess.Lock(long batchID, out long newBatchStatus)
        {
            Types.Request request = this.ServiceClient.CreateRequest("ScanBatch\\LockBatch");
            request.AddParameter("BatchID", batchID);
            Types.Response response = this.ServiceClient.Execute(request);
            newBatchStatus = Convert.ToInt64(response.Parameters.Values["BatchStatus"] ?? StatusDefault);

            var lockElement = response.Parameters.AccessElement("batchLockStatus") as Types.Element;

            // First condition handles a situation where the batch is locked but not currently being utilized by any process. In this case, the
            // BatchLock object simply isn't needed.
            // Second condition handles what should be the most common situation, where the batch is locked due to scanning.
            if (lockElement.Properties.Count > 0)
            {
                // The internal lock status arrives as a number and is cast straight to the enum. A
                // missing "User" property becomes 0 through the 0D fallback.
                BatchLockStatusInternal lockStatus = (BatchLockStatusInternal)Convert.ToInt64(lockElement.GetProperty("InternalLockStatus"));
                long lockingUser = Convert.ToInt64(lockElement.GetProperty("User") ?? 0D);

                var safeBatchLock = new BatchLock(Application, lockStatus);
                // If setting the holder ID throws, the new BatchLock is disposed before the
                // exception is rethrown, so a half-built lock never reaches the caller. On success
                // the caller takes ownership and is responsible for disposing it.
                try
                {
                    safeBatchLock.UserHoldingLockID = lockingUser;
                    return safeBatchLock;
                }
                catch
                {
                    safeBatchLock.Dispose();
                    throw;
                }
            }
            return null;
        }

        /// <summary>
        /// Returns the status the server reports after unlocking, cast to BatchStatus. A missing
        /// value converts to 0.
        /// </summary>
        BatchStatus IScanBatchServiceAccess.Unlock(long batchID)
        {
            Types.Request request = this.ServiceClient.CreateRequest("ScanBatch\\UnlockBatch");
            request.AddParameter("BatchID", batchID);

            Types.Response response = this.ServiceClient.Execute(request);
            long status = Convert.ToInt64(response.Parameters.Values["BatchStatus"]);
            return (BatchStatus)status;
        }

        /// <summary>
        /// Sends only the fields that differ from the batch's current values. If none differ, no
        /// request is executed and the method returns null. Otherwise it returns the ScanBatch
        /// deserialized from the "batchInfo" element.
        /// </summary>
        ScanBatch IScanBatchServiceAccess.UpdateBatchProperties(EditableScanBatchProperties props)
        {
            bool valueUpdated = false;
            Types.Request request = this.ServiceClient.CreateRequest("ScanBatch\\UpdateBatchProperties");
            request.AddParameter("BatchID", props.Batch.ID);

            // The name check ignores case in the current culture, so renaming "Batch A" to "batch
            // a" is not sent.
            if (!props.BatchName.Equals(props.Batch.Name, StringComparison.CurrentCultureIgnoreCase))
            {
                request.AddParameter("BatchName", props.BatchName);
                valueUpdated = true;
            }
            // The scan queue change is detected by comparing IDs, not object references.
            if (props.ScanQueue.ID != props.Batch.ScanQueue.ID)
            {
                request.AddParameter("ScanQueueID", props.ScanQueue.ID);
                valueUpdated = true;
            }

            if (valueUpdated)
            {
                Types.Response response = this.ServiceClient.Execute(request);
                var updatedProperties = response.Parameters.AccessElement("batchInfo") as Types.Element;
                return new MeldanixServices.Formatters.Deserializers.ScanBatchDeserializer(this.Application).Deserialize(updatedProperties);
            }
            return null;
        }

        #endregion
    }
}
