/*
 * Answers batch requests. One method lists scan batches, filtered by comma-separated status and
 * scan queue ids, one reports document counts for a single batch, and a static helper turns a
 * BatchScanList into an element list. GetDocumentCounts reads its batch id through a
 * BatchServiceModel built over the current request and response. The query method builds elements
 * with BatchServiceModel directly.
 */
using System;
using Meldanix.Common.Core;
using Meldanix.Core.Batch;
using Meldanix.Core.Unity.ServiceModelLayer;
using Meldanix.Services;
using Meldanix.Types;

namespace Meldanix.Core.Unity.Services
{
    [ServiceClass(typeof(UnityProvider), "ProcessorBatch")]
    public class ProcessorBatchService : ServiceClassBase
    {
        #region Private Methods

        /// <summary>
        /// A new model is built on each call and bound to this call's SoaRequest and SoaResponse.
        /// It must not be reused across requests.
        /// </summary>
        private BatchServiceModel getServiceModelInstance()
        {
            return new BatchServiceModel(this, SoaRequest, SoaResponse);
        }

        [ServiceMethod("ExecuteProcessorBatchQuery")]
        [ServiceParameter("ScanQueueIDs", false,
            Direction = ServiceParameterDirection.Request)]
        [ServiceParameter("BatchStatusIDs", false,
            Direction = ServiceParameterDirection.Request)]
        [ServiceParameter("BatchTypeID", true,
            Direction = ServiceParameterDirection.Request)]
        [ServiceParameter("results", true,
            Direction = ServiceParameterDirection.Response)]
        private void executeScanBatchQuery()
        {
            ServiceUtility.RequireSession(Session);

            BatchQuery batchQuery = new BatchQuery(this.Session);
            // The query is always restricted to scan batches.
            batchQuery.Type = BatchType.Scan;

            string batchStatusIDs = GetRequestProperty("BatchStatusIDs", String.Empty);
            // Splitting on commas with RemoveEmptyEntries turns "1,,3" into statuses 1 and 3. Each
            // piece is cast to BatchStatus, and a non-numeric piece makes Convert throw a
            // FormatException.
            if (!String.IsNullOrWhiteSpace(batchStatusIDs))
            {
                string[] batchStatuses = batchStatusIDs.Split(new char[] { ',' },
                    StringSplitOptions.RemoveEmptyEntries);
                foreach (string currentBatchStatusId in batchStatuses)
                {
                    batchQuery.AddStatus((BatchStatus)Convert.ToInt64(currentBatchStatusId));
                }
            }

            string scanQueueIDs = GetRequestProperty("ScanQueueIDs", String.Empty);
            if (!String.IsNullOrWhiteSpace(scanQueueIDs))
            {
                // Scan queue ids are added as type modifiers on the query, parsed the same way as
                // the status list.
                string[] modifiers = scanQueueIDs.Split(new char[] { ',' }, 
                    StringSplitOptions.RemoveEmptyEntries);
                foreach (string currentModifier in modifiers)
                {
                    batchQuery.AddTypeModifier(Convert.ToInt64(currentModifier));
                }
            }

            var results = new ElementList();

            IBatchResults batchResults = batchQuery.Execute();
            while (batchResults.MoveNext())
            {
                // Results that are not BatchScan instances are skipped silently. If none qualify,
                // "results" is sent as an empty list.
                BatchScan batchScan = batchResults.CurrentBatch as BatchScan;

                if (batchScan != null)
                {
                    Element batchElement = BatchServiceModel.CreateBatchElement(batchScan);
                    results.Add(batchElement);
                }
            }

            SoaResponse.AddParameter("results", results);
        }
        #endregion Private Methods

        [ServiceMethod("GetDocumentCounts")]
        [ServiceParameter("BatchID", true, Direction = ServiceParameterDirection.Request)]
        [ServiceParameter("totalDocCount", true, Direction = ServiceParameterDirection.Response)]
        [ServiceParameter("unindexedDocCount", true, Direction = ServiceParameterDirection.Response)]
        private void GetDocumentCounts()
        {
            ServiceUtility.RequireSession(Session);

            var serviceModel = getServiceModelInstance();

            // Both counts start at 0 and are sent as 0 when FromID finds no batch, which looks the
            // same as an empty batch to the caller.
            long totalDocCount = 0;
            long unindexedDocCount = 0;

            BatchProcess batchProcess = BatchProcess.FromID(Session, serviceModel.BatchID);

            if (batchProcess != null)
            {
                batchProcess.GetDocumentCounts(out totalDocCount, out unindexedDocCount);
            }

            SoaResponse.AddParameter("totalDocCount", totalDocCount);
            SoaResponse.AddParameter("unindexedDocCount", unindexedDocCount);
        }

        #region Static Methods
        /// <summary>
        /// Unlike the query method, this helper builds each element with
        /// CreateProcessorBatchElement and names the list "ScanBatchList".
        /// </summary>
        internal static ElementList CreateElementList(BatchScanList batchScans)
        {
            ElementList returnList = new ElementList("ScanBatchList");

            foreach (BatchScan batchScan in batchScans)
            {
                Element batchElement = BatchServiceModel.CreateProcessorBatchElement(batchScan);
                returnList.Add(batchElement);
            }

            return returnList;
        }
        #endregion
    }
}
