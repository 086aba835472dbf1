/*
 * Reads and updates roirequestxbatch rows through queries that are built once as static fields and
 * shared by every instance, each run on a fresh data operation from the session-aware base. Value
 * placeholders are filled in order from the arguments passed to Execute, while ConstantValue
 * filters such as the Active state are fixed inside the query. Insert, StopBatch and
 * MarkBatchesInActiveForRequest call ROIRequest.VerifyNotLocked for the owning request before
 * writing. The multi-request read splits the ID list into IN-clause groups and concatenates the
 * results of each group.
 */
using System;
using System.Linq;
using Meldanix;
using Meldanix.Core.Healthcare;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Logging;
using Meldanix.Logging.Audit;
using System.Collections.Generic;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Core.MedicalRecords;
using Meldanix.Common.MedicalRecords.ROI;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Data.StaticQuery;
using FenteLor;

namespace Meldanix.Core.MedicalRecords.ROI.Data
{
    internal class ROIRequestXBatchDataAccess : DataAccessBaseSessionAware
    {
        #region Statics

        /// <summary>
        /// Active batches whose request number is in one IN-clause group, ordered by request
        /// number; the ordering holds within a group only, because GetBatchesForRequests runs this
        /// once per group and appends the results.
        /// </summary>
        private static IQuery _getBatchesForRequests =
            Select.From<roirequestxbatch>()
                .Where.Column(roirequestxbatch.Columns.ROIREQUESTNUM).In.Values.And
                .Column(roirequestxbatch.Columns.BATCHSTATE).Equals.ConstantValue((long) ROIBatchState.Active)
                .OrderAscendingBy.Column(roirequestxbatch.Columns.ROIREQUESTNUM).EndQuery;

        /// <summary>
        /// Placeholders in order: request number, then batch status; only Active batches are
        /// returned.
        /// </summary>
        private static IQuery _getRequestBatchStatusBatches =
            Select.From<roirequestxbatch>().Where.Column(roirequestxbatch.Columns.ROIREQUESTNUM).Equals.Value.And
                .Column(roirequestxbatch.Columns.BATCHSTATUS).Equals.Value.And
                .Column(roirequestxbatch.Columns.BATCHSTATE).Equals.ConstantValue((long) ROIBatchState.Active)
                .OrderAscendingBy.Column(roirequestxbatch.Columns.ROIREQUESTNUM).EndQuery;

        /// <summary>
        /// There is no state or status filter, so inactive batches are returned too, unlike the
        /// other per-request reads.
        /// </summary>
        private static IQuery _getAllBatchesForRequest =
            Select.From<roirequestxbatch>().Where.Column(roirequestxbatch.Columns.ROIREQUESTNUM)
                .Equals.Value.EndQuery;

        /// <summary>
        /// The scope brackets the two status tests so the OR joins only COMPLETED and
        /// FORCED_TO_BE_COMPLETED, and the request number test applies to both; batch state is not
        /// filtered here.
        /// </summary>
        private static IQuery _getAllCompletedBatchesForRequest =
            Select.From<roirequestxbatch>().Where
                .Column(roirequestxbatch.Columns.ROIREQUESTNUM).Equals.Value.And.BeginScope
                .Column(roirequestxbatch.Columns.BATCHSTATUS).Equals.ConstantValue(
                    (long) ROIBatchStatus.COMPLETED)
                .Or.Column(roirequestxbatch.Columns.BATCHSTATUS).Equals.ConstantValue(
                    (long) ROIBatchStatus.FORCED_TO_BE_COMPLETED).EndScope
                .OrderAscendingBy.Column(roirequestxbatch.Columns.ROIREQUESTNUM).EndQuery;

        /// <summary>
        /// Active batches of one request whose status is none of STOPPED, COMPLETED or ERROR; any
        /// other status, FORCED_TO_BE_COMPLETED among them, passes this filter.
        /// </summary>
        private static IQuery _getRequestBatchesForStop =
            Select.From<roirequestxbatch>().Where.Column(roirequestxbatch.Columns.ROIREQUESTNUM)
                .Equals.Value.And.Column(roirequestxbatch.Columns.BATCHSTATUS).NotEquals
                .ConstantValue((long) ROIBatchStatus.STOPPED).And.Column(
                    roirequestxbatch.Columns.BATCHSTATUS).NotEquals.ConstantValue(
                    (long) ROIBatchStatus.COMPLETED).And.Column(roirequestxbatch.Columns.BATCHSTATUS).NotEquals
                .ConstantValue((long) ROIBatchStatus.ERROR).And.Column(
                    roirequestxbatch.Columns.BATCHSTATE)
                .Equals.ConstantValue((long) ROIBatchState.Active).OrderAscendingBy.Column(
                    roirequestxbatch.Columns.ROIREQUESTNUM).EndQuery;

        /// <summary>
        /// Placeholders in order: new status, batch number, request number. Only a batch that is
        /// still INIT and Active is changed, so for a batch already past INIT the update matches
        /// zero rows.
        /// </summary>
        private static IModifierQuery _stopBatches =
            Meldanix.Data.Update<roirequestxbatch>.Set.Column(roirequestxbatch.Columns.BATCHSTATUS).Equals
                .Value.Where.Column(roirequestxbatch.Columns.BATCHNUM).Equals.Value.And.Column(
                    roirequestxbatch.Columns.ROIREQUESTNUM).Equals.Value.And
                .Column(roirequestxbatch.Columns.BATCHSTATUS).Equals.ConstantValue((long) ROIBatchStatus.INIT)
                .And.Column(roirequestxbatch.Columns.BATCHSTATE).Equals.ConstantValue(
                    (long) ROIBatchState.Active).EndQuery;

        /// <summary>
        /// Sets Inactive on each Active batch of the request whose batch number is at most the
        /// bound; with Active batches 5, 7 and 9 and a bound of 7, batches 5 and 7 become Inactive
        /// and 9 stays Active.
        /// </summary>
        private static IModifierQuery _markBatchesInActiveForRequest =
            Meldanix.Data.Update<roirequestxbatch>.Set.Column(roirequestxbatch.Columns.BATCHSTATE).Equals
                .ConstantValue((long) ROIBatchState.Inactive).Where.Column(
                    roirequestxbatch.Columns.ROIREQUESTNUM).Equals.Value.And.Column(
                    roirequestxbatch.Columns.BATCHNUM).LessThanEquals.Value.And.Column(
                    roirequestxbatch.Columns.BATCHSTATE).Equals.ConstantValue(
                    (long) ROIBatchState.Active).EndQuery;

        /// <summary>
        /// Matches by batch number alone, with no request, status or state condition.
        /// </summary>
        private static IModifierQuery _updateBatchStatus = Meldanix.Data.Update<roirequestxbatch>.Set.Column(
                roirequestxbatch.Columns.BATCHSTATUS).Equals.Value.Where.Column(roirequestxbatch.Columns.BATCHNUM)
            .Equals.Value.EndQuery;

        private static IQuery _getBatch =
            Select.From<roirequestxbatch>().Where.Column(roirequestxbatch.Columns.BATCHNUM).Equals.Value.EndQuery;
        #endregion

        internal ROIRequestXBatchDataAccess(Session session)
            : base(session) { }

        internal void Insert(ROIRequestXBatch batch)
        {
            // The check uses the request ID carried by the batch itself and runs before the insert
            // is issued.
            ROIRequest.VerifyNotLocked(Session, batch.RequestID);
            NewDataOperation().Insert(batch);
        }

        internal void StopBatch(long batchID, long requestID)
        {
            ROIRequest.VerifyNotLocked(Session, requestID);
            // STOPPED is the value written; the affected row count is discarded, so stopping a
            // batch that is not INIT and Active quietly changes nothing.
            _stopBatches.Execute(NewDataOperation(), (long) ROIBatchStatus.STOPPED, batchID, requestID);
        }

        /// <summary>
        /// Get all batches for the requests
        /// </summary>
        /// <param name="requestIDs">The requests</param>
        /// <returns>batches</returns>
        internal ROIRequestXBatchList GetBatchesForRequests(IEnumerable<long> requestIDs)
        {
            var batches = new ROIRequestXBatchList();
            // An empty ID list skips the query and returns an empty list; otherwise each IN-clause
            // group runs as its own query and its rows are appended in group order.
            if (requestIDs.HasItems())
                foreach (InClauseList inClause in requestIDs.Slice().AsInClauseList())
                    batches.AddRange(_getBatchesForRequests.ExecuteListAs<ROIRequestXBatchList>(NewDataOperation(), inClause));

            return batches;
        }

        /// <summary>
        /// Get batches given a status
        /// </summary>
        /// <param name="requestID">The request</param>
        /// <param name="batchStatus">Batch status</param>
        /// <returns>Batches</returns>
        internal ROIRequestXBatchList GetRequestBatches(long requestID, ROIBatchStatus batchStatus)
        {
            // The status enum is cast to long to fill the BATCHSTATUS placeholder, which comes
            // after the request number.
            return _getRequestBatchStatusBatches.ExecuteListAs<ROIRequestXBatchList>(NewDataOperation(), requestID,
                (long)batchStatus);
        }

        internal ROIRequestXBatchList GetAllBatchesForRequest(long requestID)
        {
            return _getAllBatchesForRequest.ExecuteListAs<ROIRequestXBatchList>(NewDataOperation(), requestID);
        }

        internal ROIRequestXBatchList GetAllCompletedBatchesForRequest(long requestID)
        {
            return _getAllCompletedBatchesForRequest.ExecuteListAs<ROIRequestXBatchList>(NewDataOperation(), requestID);
        }

        internal ROIRequestXBatchList GetRequestBatchesForStop(long requestID)
        {
            return _getRequestBatchesForStop.ExecuteListAs<ROIRequestXBatchList>(NewDataOperation(), requestID);
        }

        internal bool MarkBatchesInActiveForRequest(long requestID, long maxBatchID)
        {
            ROIRequest.VerifyNotLocked(Session, requestID);
            // Returns true when at least one row was made Inactive and false when none matched,
            // for example when the bound is below every Active batch number of the request.
            return _markBatchesInActiveForRequest.Execute(NewDataOperation(), requestID, maxBatchID) > 0;
        }

        internal void UpdateBatchStatus(long batchID, ROIBatchStatus newStatus)
        {
            // The new status is written regardless of the batch's current status or state.
            _updateBatchStatus.Execute(NewDataOperation(), (long) newStatus, batchID);
        }

        internal ROIRequestXBatch GetBatch(long batchId)
        {
            // Looks up a single batch by its batch number through _getBatch.
            return _getBatch.ExecuteAs<ROIRequestXBatch>(NewDataOperation(), batchId);
        }
    }
}
