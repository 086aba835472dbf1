/*
 * Reads report capture batches, their requests and their document counts through three static,
 * prebuilt queries run on a DatabaseContext opened for the session's data source. GetRequests
 * walks every batch row, newest modified first, and for each one runs the request query with that
 * batch's number. For each request it adds the request's expected document count and the count of
 * documents matching the request number and a fixed status value. Each Execute or ExecuteCount
 * call passes one argument per .Value placeholder, in the order the placeholders appear in the
 * query.
 */
using Meldanix.Common;
using Meldanix.Data;
using Meldanix.Data.StaticQuery;
using FenteLor;
using System.Collections.Generic;
using Guard = Meldanix.Common.Guard;

namespace Meldanix.Core.ReportCapture.UI.Data {
    internal class RCUIBatchRequestDataAccess {
        /// <summary>
        /// Created once in the constructor for the session's data source; every query in this class
        /// runs through this same context.
        /// </summary>
        private readonly DatabaseContext _dbContext;

        #region Queries

        /// <summary>
        /// Has no filter, so every batch row is returned, ordered by DATEMODIFIED descending so the
        /// most recently modified batch comes first.
        /// </summary>
        private static readonly IQuery _getbatchQuery = Select.From<repcapbatch>()
                                                            .OrderDescendingBy.Column(repcapbatch.Columns.DATEMODIFIED)
                                                            .EndQuery;

        /// <summary>
        /// The single placeholder takes a batch number, supplied from batchRecord.rcbatchnum in
        /// GetRequests.
        /// </summary>
        private static readonly IQuery _getRequests = Select.From<repcaprequest>()
                                                            .Where.Column(repcaprequest.Columns.RCBATCHNUM).Equals.Value
                                                            .EndQuery;

        /// <summary>
        /// Two placeholders: the request number first, then the status value, matching the argument
        /// order of the ExecuteCount call below.
        /// </summary>
        private static readonly IQuery _getDocumentsByRequestNum = Select.From<repcapdocument>()
                                                                    .Where.Column(repcapdocument.Columns.RCREQUESTNUM).Equals.Value
                                                                    .And.Column(repcapdocument.Columns.STATUS).Equals.Value
                                                                    .EndQuery;
        #endregion

        public RCUIBatchRequestDataAccess(Session session) {
            // A null session throws here, before DataSourceName is read.
            Guard.VerifyArgumentNotNull(session, nameof(session));

            _dbContext = new DatabaseContext(session.DataSourceName);
        }

        internal RCUIBatchRequestList GetRequests() {
            var retList = new List<RCUIBatchRequest>();

            var batchAggregates = _dbContext.Execute(_getbatchQuery);
            foreach (var aggregatedBatch in batchAggregates) {
                repcapbatch batchRecord = aggregatedBatch.GetDataObject<repcapbatch>();

                // Aggregates that hold no repcapbatch object are skipped entirely, so no requests
                // are queried for them.
                if (batchRecord != null) {
                    // data object found
                    long totalReceived = 0;
                    // Both totals start at zero inside the batch loop, so counts never carry over
                    // from one batch to the next.
                    long totalExpected = 0;

                    // Get the requests to find out out how many doc should be expected, and to get the request id.
                    var requestAggregates = _dbContext.Execute(_getRequests, batchRecord.rcbatchnum);
                    foreach (var aggregatedRequest in requestAggregates) {
                        // Each request has a requestId and an expected amount of docs.
                        repcaprequest requestRecord = aggregatedRequest.GetDataObject<repcaprequest>();
                        // Summed across all requests of the batch; for example, two requests
                        // expecting 3 and 5 documents give totalExpected 8.
                        totalExpected += requestRecord.extdoccount;

                        // Get the docs (count) associated to the request and check the status. A loaded state mean they were imported into OnBase.
                        totalReceived += _dbContext.ExecuteCount(_getDocumentsByRequestNum, requestRecord.rcrequestnum, 20L);
                    }
                }
            }

            return new RCUIBatchRequestList(retList);
        }
    }
}
