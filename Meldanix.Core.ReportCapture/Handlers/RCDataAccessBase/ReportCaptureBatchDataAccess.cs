/*
 * Reads and writes report capture batch rows through a DatabaseContext opened on the session's
 * data source, using fixed query objects built once as static fields. Read methods run one of
 * these queries, pass arguments in the order of its Value and In.Values placeholders, and wrap
 * each repcapbatch row in a ReportCaptureBatch or RCUIBatchRequest that shares the same session.
 * Work-picking methods take the single lowest-numbered matching batch and use -1 when nothing
 * matches. Save stamps the batch with the session user and current time, inserts or updates it,
 * then reads the stored row back and copies it into a repcapbatchaudit row. Delete marks the batch
 * deleted and then calls the batch's own Save.
 */
using Meldanix.Common;
using Meldanix.Common.Core.ReportCapture;
using Meldanix.Core.ReportCapture.UI;
using Meldanix.Data;
using Meldanix.Data.StaticQuery;
using FenteLor;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Guard = Meldanix.Common.Guard;

namespace Meldanix.Core.ReportCapture.Handlers.RCDataAccessBase
{
    /// <summary>
    /// Class to get data from base data access class
    /// </summary>
    internal class ReportCaptureBatchDataAccess
    {
        /// <summary>
        /// Supplies the current user ID for stamping and is handed to every batch, request and
        /// patient object built here.
        /// </summary>
        private readonly Session _session;

        /// <summary>
        /// One context per instance, opened on the session's data source in the constructor; every
        /// query and write in this class goes through it.
        /// </summary>
        private readonly DatabaseContext _dbContext;

        #region The Queries

        /// <summary>
        /// Joins each batch report to its batch, its request and three named request parameters.
        /// rrp1 and rrp2 are inner joins, so a request lacking either named parameter yields no
        /// row, while rrp3 is a left outer join and may come back empty. The three name
        /// placeholders are bound first and the batch number list last, matching the argument order
        /// in GetAggregateBatchInformation.
        /// </summary>
        private static readonly IQuery _getBatchInfo =
            Select
                .Columns(
                    repcapbatchreport.Columns.ITEMTYPENUM,
                    DatabaseColumn.Create("rrp1",
                            repcaprequestparam.Columns.RCVALUE),
                        DatabaseColumn.Create("rrp2",
                            repcaprequestparam.Columns.RCVALUE),
                        DatabaseColumn.Create("rrp3",
                            repcaprequestparam.Columns.RCVALUE))
                .From<repcapbatchreport>()
                .InnerJoin<repcapbatch>().On.Column(repcapbatchreport.Columns.RCBATCHNUM).Equals.Column(
                    repcapbatch.Columns.RCBATCHNUM)
                .InnerJoin<repcaprequest>().On.Column(repcapbatch.Columns.RCBATCHNUM).Equals.Column(
                    repcaprequest.Columns.RCBATCHNUM)
                .InnerJoin<repcaprequestparam>("rrp1").On.Column(repcaprequest.Columns.RCREQUESTNUM).Equals
                        .Column("rrp1",
                            repcaprequestparam.Columns.RCREQUESTNUM).And
                        .Column("rrp1",
                            repcaprequestparam.Columns.RCNAME).Equals.Value
                .InnerJoin<repcaprequestparam>("rrp2").On.Column(repcaprequest.Columns.RCREQUESTNUM).Equals
                        .Column("rrp2",
                            repcaprequestparam.Columns.RCREQUESTNUM).And
                        .Column("rrp2",
                            repcaprequestparam.Columns.RCNAME).Equals.Value
                .LeftOuterJoin<repcaprequestparam>("rrp3").On.Column(repcaprequest.Columns.RCREQUESTNUM).Equals
                        .Column("rrp3",
                            repcaprequestparam.Columns.RCREQUESTNUM).And
                        .Column("rrp3",
                            repcaprequestparam.Columns.RCNAME).Equals.Value
                .Where.Column(repcapbatch.Columns.RCBATCHNUM).In.Values
            .EndQuery;

        /// <summary>
        /// Single batch row by batch number, with one placeholder.
        /// </summary>
        private static readonly IQuery _getBatch =
            Select
                .From<repcapbatch>()
                .Where.Column(repcapbatch.Columns.RCBATCHNUM).Equals.Value
             .EndQuery;

        /// <summary>
        /// Takes the lowest-numbered batch in the bound state whose status is New or Waiting, with
        /// availability below Processed and not marked deleted. The scope keeps the Or from
        /// escaping the surrounding And conditions.
        /// </summary>
        private static readonly IQuery _getNextBatchByState =
            Select
                .From<repcapbatch>()
                .Where.Column(repcapbatch.Columns.RCSTATE).Equals.Value
                    .And
                    .BeginScope
                        .Column(repcapbatch.Columns.STATUS).Equals.ConstantValue(ReportCaptureStatus.New)
                        .Or.Column(repcapbatch.Columns.STATUS).Equals.ConstantValue(ReportCaptureStatus.Waiting)
                    .EndScope
                .And.Column(repcapbatch.Columns.AVAILABILITYID).LessThan.ConstantValue(ReportCaptureAvailability.Processed)
                    .And.Column(repcapbatch.Columns.RCDELETED).Equals.ConstantValue(0)
                .And.MAXROWCOUNT(1)
                .OrderAscendingBy.Column(repcapbatch.Columns.RCBATCHNUM)
            .EndQuery;

        /// <summary>
        /// Takes the lowest-numbered undeleted batch whose availability equals the bound value;
        /// ascending order plus MAXROWCOUNT(1) yields the smallest batch number.
        /// </summary>
        private static readonly IQuery _getNextBatchByStatus =
            Select
                .From<repcapbatch>()
                .Where.Column(repcapbatch.Columns.AVAILABILITYID).Equals.Value
                    .And.Column(repcapbatch.Columns.RCDELETED).Equals.ConstantValue(0)
                .And.MAXROWCOUNT(1)
                .OrderAscendingBy.Column(repcapbatch.Columns.RCBATCHNUM)
            .EndQuery;

        /// <summary>
        /// Returns at most 2,000 undeleted batches, most recently modified first; this cap bounds
        /// the list returned by GetAllBatches.
        /// </summary>
        private static readonly IQuery _getAllBatches =
            Select
                .From<repcapbatch>()
                    .Where.Column(repcapbatch.Columns.RCDELETED).Equals.ConstantValue(0)
                .And.MAXROWCOUNT(2_000)
                .OrderDescendingBy.Column(repcapbatch.Columns.DATEMODIFIED)
            .EndQuery;

        /// <summary>
        /// Uses the same filter as _getAllBatches, with no row cap and no ordering.
        /// </summary>
        private static readonly IQuery _getAllBatchesUnlimited =
            Select
                .From<repcapbatch>()
                    .Where.Column(repcapbatch.Columns.RCDELETED).Equals.ConstantValue(0)
            .EndQuery;

        /// <summary>
        /// Any nonzero RCDELETED value counts as purged here.
        /// </summary>
        private static readonly IQuery _getAllPurgedBatches =
            Select
                .From<repcapbatch>()
                    .Where.Column(repcapbatch.Columns.RCDELETED).NotEquals.ConstantValue(0)
            .EndQuery;

        /// <summary>
        /// Selects undeleted batches not flagged to be kept, in state 40, last modified before the
        /// bound cutoff date, newest first.
        /// </summary>
        private static readonly IQuery _getDeletableBatches =
           Select
               .From<repcapbatch>()
               .Where.Column(repcapbatch.Columns.RCDELETED).Equals.ConstantValue(0)
                   .And.Column(repcapbatch.Columns.DONOTPURGERCBATCH).Equals.ConstantValue(0)
                   .And.Column(repcapbatch.Columns.RCSTATE).Equals.ConstantValue(40L)
                   .And.Column(repcapbatch.Columns.DATEMODIFIED).LessThan.Value
               .OrderDescendingBy.Column(repcapbatch.Columns.DATEMODIFIED)
           .EndQuery;

        /// <summary>
        /// Selects batches in Canceling availability modified strictly after the bound date; a
        /// batch modified exactly at that date is excluded.
        /// </summary>
        private static readonly IQuery _getCanceledBatchesAfterDate =
            Select
                .From<repcapbatch>()
                .Where.Column(repcapbatch.Columns.AVAILABILITYID).Equals.ConstantValue(ReportCaptureAvailability.Canceling)
                    .And.Column(repcapbatch.Columns.DATEMODIFIED).GreaterThan.Value
            .EndQuery;

        /// <summary>
        /// Takes the lowest-numbered undeleted batch that has a request for the bound external
        /// system with request availability 3. Because of the join, a batch with several matching
        /// requests can appear more than once, but only the first row is taken.
        /// </summary>
        private static readonly IQuery _getNextCancelingBatchID =
            Select
                .Columns(repcapbatch.Columns.All)
                .From<repcapbatch>()
                .InnerJoin<repcaprequest>().On.Column(repcapbatch.Columns.RCBATCHNUM).Equals.Column(
                    repcaprequest.Columns.RCBATCHNUM)
                    .Where.Column(repcaprequest.Columns.AVAILABILITYID).Equals.ConstantValue(3L)
                    .And.Column(repcaprequest.Columns.EXTSYSTEMNUM).Equals.Value
                    .And.Column(repcapbatch.Columns.RCDELETED).Equals.ConstantValue(0)
                .And.MAXROWCOUNT(1)
                .OrderAscendingBy.Column(repcapbatch.Columns.RCBATCHNUM)
            .EndQuery;

        /// <summary>
        /// Joins batch, request and document, all undeleted, with batch and request availability at
        /// most Processed and a document whose status equals the bound value. The lowest batch
        /// number wins.
        /// </summary>
        private static readonly IQuery _getNextBatchIDByStatus =
            Select
                .Columns(repcapbatch.Columns.All)
                .From<repcapbatch>()
                    .InnerJoin<repcaprequest>().On.Column(repcapbatch.Columns.RCBATCHNUM).Equals.Column(repcaprequest.Columns.RCBATCHNUM)
                    .InnerJoin<repcapdocument>().On.Column(repcaprequest.Columns.RCREQUESTNUM).Equals.Column(repcapdocument.Columns.RCREQUESTNUM)
                .Where.Column(repcapbatch.Columns.RCDELETED).Equals.ConstantValue(0)
                    .And.Column(repcaprequest.Columns.RCDELETED).Equals.ConstantValue(0)
                    .And.Column(repcapdocument.Columns.RCDELETED).Equals.ConstantValue(0)
                    .And.Column(repcapbatch.Columns.AVAILABILITYID).LessThanEquals.ConstantValue((long)ReportCaptureAvailability.Processed)
                    .And.Column(repcaprequest.Columns.AVAILABILITYID).LessThanEquals.ConstantValue((long)ReportCaptureAvailability.Processed)
                    .And.Column(repcapdocument.Columns.STATUS).Equals.Value
                .And.MAXROWCOUNT(1)
                .OrderAscendingBy.Column(repcapbatch.Columns.RCBATCHNUM)
            .EndQuery;

        /// <summary>
        /// Works like _getNextBatchIDByStatus, limited to requests from the listed external
        /// systems. A batch qualifies either by the status match under Processed availability, or
        /// when it is in the Processing state and its request has no document with status below
        /// Available. The NotInQuery subquery is tied to the outer request through alias r, and the
        /// In list is bound before the status value.
        /// </summary>
        private static readonly IQuery _getNextBatchIDInIDs =
            Select
                .Columns(repcapbatch.Columns.All)
                .From<repcapbatch>()
                    .InnerJoin<repcaprequest>("r").On.Column(repcapbatch.Columns.RCBATCHNUM).Equals.Column("r", repcaprequest.Columns.RCBATCHNUM)
                    .InnerJoin<repcapdocument>("d").On.Column("r", repcaprequest.Columns.RCREQUESTNUM).Equals.Column("d", repcapdocument.Columns.RCREQUESTNUM)
                .Where.Column("r", repcaprequest.Columns.EXTSYSTEMNUM).In.Values
                    .And.Column(repcapbatch.Columns.RCDELETED).Equals.ConstantValue(0)
                    .And.Column("r", repcaprequest.Columns.RCDELETED).Equals.ConstantValue(0)
                    .And.Column("d", repcapdocument.Columns.RCDELETED).Equals.ConstantValue(0)
                    .And.BeginScope
                        .BeginScope
                            .Column(repcapbatch.Columns.AVAILABILITYID).LessThanEquals.ConstantValue((long)ReportCaptureAvailability.Processed)
                            .And.Column("r", repcaprequest.Columns.AVAILABILITYID).LessThanEquals.ConstantValue(
                                (long)ReportCaptureAvailability.Processed)
                            .And.Column("d", repcapdocument.Columns.STATUS).Equals.Value
                        .EndScope
                        .Or
                        .BeginScope
                            .Column(repcapbatch.Columns.RCSTATE).Equals.ConstantValue(RCBatchState.Processing)
                            .And
                            .Column("d", repcapdocument.Columns.RCREQUESTNUM).NotInQuery(
                                Select
                                    .Columns(DatabaseColumn.Create("d2", repcapdocument.Columns.RCREQUESTNUM))
                                    .From<repcapdocument>("d2")
                                        .Where.Column("d2", repcapdocument.Columns.STATUS).LessThan.ConstantValue(
                                            (long)ReportCaptureDocumentStatus.Available)
                                            .And.Column("d2", repcapdocument.Columns.RCREQUESTNUM).Equals.Column(
                                                "r", repcaprequest.Columns.RCREQUESTNUM)
                                            .EndQuery)
                        .EndScope
                    .EndScope
                    .And.MAXROWCOUNT(1)
                    .OrderAscendingBy.Column(repcapbatch.Columns.RCBATCHNUM)
                .EndQuery;

        /// <summary>
        /// Takes the lowest-numbered batch below Processed availability that has an undeleted
        /// request in the Processing state for the bound external system.
        /// </summary>
        private static readonly IQuery _getNextBatchIDFromSystem =
            Select
                .Columns(repcapbatch.Columns.All)
                .From<repcapbatch>()
                    .InnerJoin<repcaprequest>().On.Column(repcapbatch.Columns.RCBATCHNUM).Equals.Column(repcaprequest.Columns.RCBATCHNUM)
                    .Where.Column(repcapbatch.Columns.AVAILABILITYID).LessThan.ConstantValue((long)ReportCaptureAvailability.Processed)
                    .And.Column(repcaprequest.Columns.RCSTATE).Equals.ConstantValue(RCRequestState.Processing)
                    .And.Column(repcaprequest.Columns.EXTSYSTEMNUM).Equals.Value
                    .And.Column(repcaprequest.Columns.RCDELETED).Equals.ConstantValue(0)
                .And.MAXROWCOUNT(1)
                .OrderAscendingBy.Column(repcapbatch.Columns.RCBATCHNUM)
            .EndQuery;

        /// <summary>
        /// The inner query gives one row per request and document pair, or one row with a null
        /// document for a request that has none. Its CASE scores 1 for a document with ITEMNUM
        /// above zero and 0 otherwise, including the null case. The outer query takes the max
        /// expected count and sums those scores as docHits; GetBatchDocumentCount reads the columns
        /// by position, so their order here matters.
        /// </summary>
        private static readonly IQuery _getBatchDocumentCount =
            Select
                .Columns(DatabaseColumn.Create("innerData", repcaprequest.Columns.RCREQUESTNUM),
                         DatabaseColumn.Create("innerData", repcaprequest.Columns.RCBATCHNUM),
                         DatabaseColumn.Create("innerData", repcaprequest.Columns.EXTDOCCOUNT.SQLMaxOf(), "expectedCount"),
                         DatabaseColumn.Create("innerData", repcapdocument.Columns.ITEMNUM.SQLSumOf(), "docHits"))
                .From(Select
                        .Columns(repcaprequest.Columns.RCREQUESTNUM,
                                 repcaprequest.Columns.RCBATCHNUM,
                                 repcaprequest.Columns.EXTDOCCOUNT,
                                 DatabaseColumn.Create(repcapdocument.Columns.ITEMNUM,
                                    Case.When.Column(repcapdocument.Columns.RCDOCUMENTNUM).Is.Null.
                                        Then.ConstantValue(0).
                                        When.Column(repcapdocument.Columns.ITEMNUM).GreaterThan.ConstantValue(0).
                                        Then.ConstantValue(1).
                                        Else.ConstantValue(0).End))
                    .From<repcaprequest>()
                    .LeftOuterJoin<repcapdocument>().On.Column(repcaprequest.Columns.RCREQUESTNUM).Equals.Column(repcapdocument.Columns.RCREQUESTNUM)
                    .EndQuery, "innerData")
            .EndQuery;

        /// <summary>
        /// Same lookup as _getBatch, used to read the stored row back after a save.
        /// </summary>
        private static readonly IQuery _captureAuditRow =
            Select
                .From<repcapbatch>()
                .Where.Column(repcapbatch.Columns.RCBATCHNUM).Equals.Value
            .EndQuery;

        /// <summary>
        /// Selects charts for the listed admit types that were admitted at or before the bound time
        /// and whose discharge date still holds the empty-time value.
        /// </summary>
        private static readonly IQuery _getCurrentInpatientChartsByAdmitTypeIDList =
            Select
                .From<chart>()
                    .Where.Column(chart.Columns.ADMITTYPENUM).In.Values
                        .And.Column(chart.Columns.ADMITDATE).LessThanEquals.Value
                        .And.Column(chart.Columns.DISCHARGEDATE).Equals.ConstantValue(BelviZaEmptyTime.Value)
                        .EndQuery;

        /// <summary>
        /// Adds a facility filter to the query above; placeholders bind in the order admit types,
        /// time, facility.
        /// </summary>
        private static readonly IQuery _getCurrentInpatientChartsByAdmitTypeIDListAndFacilityID =
            Select
                .From<chart>()
                    .Where.Column(chart.Columns.ADMITTYPENUM).In.Values
                        .And.Column(chart.Columns.ADMITDATE).LessThanEquals.Value
                        .And.Column(chart.Columns.FACILITYNUM).Equals.Value
                        .And.Column(chart.Columns.DISCHARGEDATE).Equals.ConstantValue(BelviZaEmptyTime.Value)
                        .EndQuery;
        #endregion

        public ReportCaptureBatchDataAccess(Session session)
        {
            // A null session is rejected before any field is set, since the context needs the
            // session's data source name.
            Guard.VerifyArgumentNotNull(session, nameof(session));
            _session = session;
            _dbContext = new DatabaseContext(session.DataSourceName);
        }

        /// <summary>
        /// Get batch by ID
        /// </summary>
        /// <param name="batchID">batch ID to get.</param>
        /// <returns>ReportCaptureBatch of the batch ID, or null.</returns>
        internal ReportCaptureBatch GetBatch(long batchID)
        {
            // FirstOrDefault yields null when there is no row, and the null-conditional carries
            // that through to obj, so an unknown batch number returns null rather than throwing.
            repcapbatch obj = _dbContext.Execute(_getBatch, batchID).FirstOrDefault()?.GetDataObject<repcapbatch>();

            return obj == null ? null : new ReportCaptureBatch(_session, obj);
        }

        /// <summary>
        /// Maps each patient, built from the MRN, ACCT and optional FacilityID request parameters,
        /// to the distinct item type numbers of its batch reports across the given batches.
        /// </summary>
        internal Dictionary<ReportCapturePatient, List<long>> GetAggregateBatchInformation(List<long> batchIDs)
        {
            // Arguments follow placeholder order: the three parameter names for rrp1, rrp2 and
            // rrp3, then the batch number list.
            IEnumerable<AggregateDataObject> aggregates = _dbContext.Execute(
                _getBatchInfo, "MRN", "ACCT", "FacilityID", new InClauseList(batchIDs));
            Dictionary<ReportCapturePatient, List<long>> returnVal = new Dictionary<ReportCapturePatient, List<long>>();

            foreach (AggregateDataObject aggregate in aggregates)
            {
                repcapbatchreport record = aggregate.GetDataObject<repcapbatchreport>();
                repcaprequestparam paramMRN = aggregate.GetDataObject<repcaprequestparam>("rrp1");
                repcaprequestparam paramAcct = aggregate.GetDataObject<repcaprequestparam>("rrp2");
                repcaprequestparam paramFacilityID = aggregate.GetDataObject<repcaprequestparam>("rrp3");
                // rrp1 and rrp2 come from inner joins, so every returned row had matching MRN and
                // ACCT parameters.
                string mrn = paramMRN.rcvalue;
                string acct = paramAcct.rcvalue;
                // FacilityID is optional: with no rrp3 row it stays 0, and text that does not
                // parse as a long also leaves 0, because TryParse writes 0 on failure.
                long facilityID = 0;
                if (paramFacilityID != null)
                    long.TryParse(paramFacilityID.rcvalue, out facilityID);
                long itemTypeNum = record.itemtypenum;


                ReportCapturePatient patient =
                    new ReportCapturePatient(_session,
                                  mrn, acct, facilityID);

                // Grouping relies on the dictionary's key comparison for ReportCapturePatient. For
                // example, rows (A, 1, item 5), (A, 1, item 5) and (A, 1, item 9) for patients
                // that compare equal produce one key with [5, 9], and the duplicate 5 is skipped.
                if (returnVal.ContainsKey(patient))
                {
                    if (!returnVal[patient].Contains(itemTypeNum)) returnVal[patient].Add(itemTypeNum);
                }
                else
                {
                    returnVal.Add(patient, new List<long> { itemTypeNum });
                }

            }
            return returnVal;
        }


        /// <summary>
        /// Returns expected and received document counts keyed by batch number, adding together
        /// every result row that shares a batch.
        /// </summary>
        internal Dictionary<long, BatchDocumentCount> GetBatchDocumentCount()
        {
            DataTable dt = _dbContext.ExecuteDataTable(_getBatchDocumentCount);

            Dictionary<long, BatchDocumentCount> returnVal = new Dictionary<long, BatchDocumentCount>();
            // An empty result gives an empty dictionary.
            foreach (DataRow row in dt.Rows)
            {
                // Columns are read by position: 0 is the request number, which is not used here; 1
                // is the batch number, 2 is expectedCount and 3 is docHits. A null in any of these
                // makes Convert.ToInt64 throw.
                long batchID = Convert.ToInt64(row[1]);
                long expectedCount = Convert.ToInt64(row[2]);
                long fetchedCount = Convert.ToInt64(row[3]);

                // Example: two rows for batch 7 with expected 3 and 2 and hits 2 and 1 give
                // ExpectedDocumentCount 5 and ReceivedDocumentCount 3.
                if (returnVal.TryGetValue(batchID, out BatchDocumentCount obj))
                {
                    obj.ExpectedDocumentCount += expectedCount;
                    obj.ReceivedDocumentCount += fetchedCount;
                }
                else
                {
                    returnVal.Add(batchID, new BatchDocumentCount(expectedCount, fetchedCount));
                }
            }

            return returnVal;
        }

        /// <summary>
        /// Gets the batch requests in the system with a limited recordset
        /// </summary>
        /// <returns>Batch request list with a maximum of 2,000 records, ordered
        /// by date modified</returns>
        internal RCUIBatchRequestList GetAllBatches()
        {
            // Each row becomes an RCUIBatchRequest that shares this session; the list holds at
            // most 2,000 rows, newest modification first.
            return new RCUIBatchRequestList(_dbContext.Execute(_getAllBatches)
                .Select(r => new RCUIBatchRequest(_session, r.GetDataObject<repcapbatch>())));
        }

        /// <summary>
        /// Gets the batch requests in the system without a limited recordset
        /// </summary>
        /// <remarks>Used by the archive task to purge the data in the repository status table</remarks>
        /// <returns>Batch request list with unlimited records, cannot be order by date modified</returns>
        internal RCUIBatchRequestList GetAllBatchesUnlimited()
        {
            // With no cap, the result size grows with the number of undeleted batches.
            return new RCUIBatchRequestList(_dbContext.Execute(_getAllBatchesUnlimited)
                .Select(r => new RCUIBatchRequest(_session, r.GetDataObject<repcapbatch>())));
        }

        /// <summary>
        /// Gets the batch requests in the system that have been purged but still in repository
        /// </summary>
        internal ReportCaptureBatchList GetAllPurgedBatches()
        {
            // Each purged row is wrapped as a full ReportCaptureBatch rather than a UI request.
            return new ReportCaptureBatchList(_dbContext.Execute(_getAllPurgedBatches)
                .Select(r => new ReportCaptureBatch(_session, r.GetDataObject<repcapbatch>())));
        }

        /// <summary>
        /// Gets the batch requests in the system that can be deleted if there are documents in
        /// repository that is deletable
        /// </summary>
        /// <param name="asOf">The date to check whether the batch exceed the retention period</param>
        /// <remarks>Used by the purge action within the task controller</remarks>
        /// <returns>Batch request list ordered by date modified descending</returns>
        internal ReportCaptureBatchList GetDeletableBatches(DateTime asOf)
        {
            // asOf fills the DATEMODIFIED cutoff, so only batches last modified before it are
            // returned.
            return new ReportCaptureBatchList(_dbContext.Execute(_getDeletableBatches, asOf)
                .Select(r => new ReportCaptureBatch(_session, r.GetDataObject<repcapbatch>())));
        }

        internal ReportCaptureBatchList GetCanceledBatchAfterDate(DateTime date)
        {
            // Only batches modified strictly after date are included.
            return new ReportCaptureBatchList(_dbContext.Execute(_getCanceledBatchesAfterDate, date)
                .Select(r => new ReportCaptureBatch(_session, r.GetDataObject<repcapbatch>())));
        }

        /// <summary>
        /// Gets the next batch that is assigned to the requesting external system, preferring
        /// cancel requests over requests that are being processed
        /// </summary>
        /// <param name="externalSystem">The external system to retrieve a batch for</param>
        /// <returns>The next ReportCaptureBatch, or null if none are found</returns>
        internal ReportCaptureBatch GetNextBatch(ExternalSystem externalSystem)
        {
            // Canceling work is looked up first; a missing row becomes -1 through the
            // null-conditional and null-coalescing chain.
            long batchID = _dbContext.Execute(_getNextCancelingBatchID, externalSystem.ID).FirstOrDefault()
                ?.GetDataObject<repcapbatch>().rcbatchnum ?? -1;

            // Only when nothing is canceling does it fall back to a batch with a Processing
            // request for this system.
            if (batchID == -1)
                batchID = _dbContext.Execute(_getNextBatchIDFromSystem, externalSystem.ID).FirstOrDefault()
                    ?.GetDataObject<repcapbatch>().rcbatchnum ?? -1;

            // Any ID of 0 or below counts as no batch. Otherwise the full batch is reloaded by
            // number through GetBatch, which can still return null if the row is gone.
            return (batchID <= 0) ? null : GetBatch(batchID);
        }

        /// <summary>
        /// Gets the next Batch ID for the service to work on.
        /// </summary>
        /// <param name="docStatus">The ReportCaptureDocumentStatus to match on</param>
        /// <param name="externalInstanceIDs">list of instance IDs from external systems that the service
        /// is interested in.</param>
        /// <returns>The next available batch ID, or -1 if one could not be found</returns>
        internal long GetNextBatchID(ReportCaptureDocumentStatus docStatus, IEnumerable<long> externalInstanceIDs)
        {
            // A null or empty list means no external system filter, so the status-only query runs
            // with docStatus as its only argument; Count() enumerates the sequence to decide this.
            if (externalInstanceIDs == null || externalInstanceIDs.Count() < 1)
            {
                return _dbContext.Execute(
                    _getNextBatchIDByStatus,
                    docStatus).FirstOrDefault()
                    ?.GetDataObject<repcapbatch>().rcbatchnum ?? -1;
            }
            else
            {
                // The In list goes first and docStatus second, matching the placeholder order in
                // _getNextBatchIDInIDs; when no row matches, the result is -1.
                return _dbContext.Execute(
                    _getNextBatchIDInIDs,
                    new InClauseList(externalInstanceIDs),
                    docStatus).FirstOrDefault()
                    ?.GetDataObject<repcapbatch>().rcbatchnum ?? -1;
            }
        }

        /// <summary>
        /// Get the inpatient charts that are associated with the list of admit type numbers that 
        /// are currently admitted patients
        /// </summary>
        /// <param name="admitTypeNumList">List of admit type numbers </param>
        /// <returns></returns>
        internal List<chart> GetCurrentInpatientCharts(List<long> admitTypeNumList,
            long facilityNum = 0)
        {
            IEnumerable<chart> charts;

            // A facility number below 1, including the default 0, drops the facility filter.
            if (facilityNum < 1)
            {
                // DateTime.Now bounds the admit date, so admissions dated in the future are left
                // out.
                charts = _dbContext.Execute(_getCurrentInpatientChartsByAdmitTypeIDList, new InClauseList(admitTypeNumList), DateTime.Now)
                .Select(r => r.GetDataObject<chart>());
            }
            else
            {
                charts = _dbContext.Execute(_getCurrentInpatientChartsByAdmitTypeIDListAndFacilityID,
                    new InClauseList(admitTypeNumList), DateTime.Now, facilityNum)
                    .Select(r => r.GetDataObject<chart>());
            }

            // When no charts match, the result is null rather than an empty list, so callers must
            // check for null.
            if (charts == null || charts.Count() == 0)
                return null;
            return charts.ToList();
        }

        #region ReportCaptureDataStore

        /// <summary>
        /// Writes only a new or dirty batch. Returns false when nothing needed saving or when the
        /// write reports that nothing was saved.
        /// </summary>
        public bool Save(ReportCaptureBatch batch)
        {
            bool didSave = false;
            if (batch.IsDirty || batch.IsNew)
            {
                // IsNew is captured before stamping and writing, so the insert-or-update choice
                // and the later dirty-column clearing use the state from before the write.
                bool isNew = batch.IsNew;

                // Stamping happens before the write so that the user, modified time and any reset
                // reason or action are part of the stored row.
                StampBatch(batch);

                if (isNew)
                {
                    didSave = _dbContext.Insert(batch.BackingItem, false);
                }
                else
                {
                    // An update counts as saved only if it touched at least one row.
                    didSave = _dbContext.Update(batch.BackingItem) > 0;
                }

                if (didSave)
                {
                    // The audit row is built from the row read back from the database, so it
                    // records the stored values rather than the in-memory batch.
                    CaptureAuditRow(batch.BatchID);

                    // Dirty columns are cleared here only after an insert.
                    if (isNew) batch.ClearDirtyColumns();
                }
            }
            return didSave;
        }

        /// <summary>
        /// Marks the batch deleted with a reason and saves it through the batch's own Save; it
        /// returns true without checking what that save returned.
        /// </summary>
        public bool Delete(ReportCaptureBatch batch, string reason)
        {
            batch.Deleted = true;
            batch.Reason = reason;
            // Stamps the batch with the session user and time before the batch saves itself.
            StampBatch(batch);
            batch.Save();
            return true;
        }

        /// <summary>
        /// Sets the audit fields on a new or dirty batch; both Save and Delete call it.
        /// </summary>
        private void StampBatch(ReportCaptureBatch batch)
        {
            if (batch.IsDirty || batch.IsNew)
            {
                // Dirty columns are read before the stamp fields are set, so the checks below see
                // only the caller's own changes.
                string[] dirty = batch.GetDirtyColumns();

                batch.LastModifiedBy = _session.User.ID;
                DateTime now = DateTime.Now;
                batch.LastModified = now;

                // A new batch whose Created is at or before the empty-time value gets the same
                // timestamp as LastModified.
                if (batch.IsNew && batch.Created <= Meldanix.BelviZaEmptyTime.Value)
                {
                    batch.Created = now;
                }
                else
                {
                    // For an existing batch, or a new one with Created already set, a reason or
                    // user action not changed in this round is reset to empty and None. A reason
                    // and action are therefore stored only with the save that sets them; for
                    // example, a batch whose only change is its status is saved with an empty
                    // reason and Action None.
                    if (!dirty.Contains(repcapbatch.Columns.CHANGEREASON))
                        batch.Reason = string.Empty;

                    if (!dirty.Contains(repcapbatch.Columns.USERACTIONID))
                        batch.Action = ReportCaptureAction.None;
                }
            }
        }

        /// <summary>
        /// Copies the stored batch row field by field into a new repcapbatchaudit row. If the row
        /// cannot be read back, no audit row is written.
        /// </summary>
        private void CaptureAuditRow(long batchID)
        {
            repcapbatch obj = _dbContext.Execute(_captureAuditRow, batchID).FirstOrDefault()?.GetDataObject<repcapbatch>();

            if (obj != null)
            {
                repcapbatchaudit batch = new repcapbatchaudit();
                batch.availabilityid = obj.availabilityid;
                batch.changereason = obj.changereason;
                batch.datecreated = obj.datecreated;
                batch.datemodified = obj.datemodified;
                batch.donotpurgercbatch = obj.donotpurgercbatch;
                batch.extbatchid = obj.extbatchid;
                batch.lastmodifiedusernum = obj.lastmodifiedusernum;
                batch.rcbatchnum = obj.rcbatchnum;
                batch.rcdeleted = obj.rcdeleted;
                batch.rcextuser = obj.rcextuser;
                batch.rcsourcename = obj.rcsourcename;
                batch.rcstate = obj.rcstate;
                batch.status = obj.status;
                batch.useractionid = obj.useractionid;
                batch.usernum = obj.usernum;

                _dbContext.Insert(batch, false);
            }
        }
        #endregion
    }
}
