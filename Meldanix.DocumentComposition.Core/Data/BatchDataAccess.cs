/*
 * Reads, claims, updates, resets and deletes document composition batch rows (dcbatch) by running
 * prebuilt static queries on a DatabaseContext. GetRequests lists eligible rows and claims those
 * up to a batch-number cutoff for one workstation by setting OWNERID. It then re-reads everything
 * that workstation owns. For retries, rows can be found by error count, and rows can be reset to
 * unowned only after every requested ID is confirmed to exist. The work size is read once from app
 * settings in the static constructor.
 */
using Meldanix.Data;
using Meldanix.Data.StaticQuery;
using Meldanix.DocumentComposition.Shared.Data;
using Meldanix.Logging;
using FenteLor;
using System;
using System.Configuration;
using System.Linq;
using System.Text;
using System.Collections.Generic;
using Meldanix.DocumentComposition.Data;

namespace Meldanix.DocumentComposition.Core.Data
{
    public class BatchDataAccess : IBatchDataAccess
    {
        /// <summary>
        /// Raw WorkBatchSize setting; WorkBatchSize replaces zero or negative values with 1000.
        /// </summary>
        private static readonly int _workSize;
        private readonly DatabaseContext _context;

        /// <summary>
        /// Sorted by ascending batch number, so a position in the results maps to a batch-number
        /// upper bound for the claim update; the one Value parameter is the workstation ID.
        /// </summary>
        private static readonly IQuery _eligibleRequestsQuery = Select.From<dcbatch>()
            .Where.Column(dcbatch.Columns.OWNERID).Equals.ConstantValue(0)
            .And.Column(dcbatch.Columns.DCERRCOUNT).LessThanEquals.ConstantValue(5)
            .Or.Column(dcbatch.Columns.OWNERID).Equals.Value
            .OrderAscendingBy.Column(dcbatch.Columns.DCBATCHNUM)
            .EndQuery;

        /// <summary>
        /// Parameters are the workstation ID and then the highest batch number to claim. Only rows
        /// whose OWNERID is still 0 are taken, so rows another owner already holds keep their
        /// owner, and, as in the query above, only those with at most five errors.
        /// </summary>
        private static readonly IModifierQuery _claimRequestsQuery = Update<dcbatch>.Set
            .Column(dcbatch.Columns.OWNERID).Equals.Value
            .Column(dcbatch.Columns.STATUS).Equals.ConstantValue(0)
            .Where.Column(dcbatch.Columns.OWNERID).Equals.ConstantValue(0)
            .And.Column(dcbatch.Columns.DCERRCOUNT).LessThanEquals.ConstantValue(5)
            .And.Column(dcbatch.Columns.DCBATCHNUM).LessThanEquals.Value
            .EndQuery;

        private static readonly IQuery _batchByOwnerQuery = Select.From<dcbatch>()
            .Where.Column(dcbatch.Columns.OWNERID).Equals.Value
            .EndQuery;

        /// <summary>
        /// STATUS 0 is the value the claim update writes, so this returns claimed rows whose error
        /// count is at least the given minimum.
        /// </summary>
        private static readonly IQuery _getFailedBatchesWithErrorCountQuery = Select.From<dcbatch>()
            .Where.Column(dcbatch.Columns.DCERRCOUNT).GreaterThanEquals.Value
            .And.Column(dcbatch.Columns.STATUS).Equals.ConstantValue(0)
            .EndQuery;

        private static readonly IQuery _getFailedBatchesQuery = Select.From<dcbatch>()
            .Where.Column(dcbatch.Columns.DCBATCHNUM).In.Values
            .EndQuery;

        /// <summary>
        /// Clears the owner and sets STATUS to 1, which makes the rows unowned again so the
        /// eligible and claim queries can pick them up.
        /// </summary>
        private static readonly IModifierQuery _resetFailedBatchesQuery = Update<dcbatch>.Set
            .Column(dcbatch.Columns.OWNERID).Equals.ConstantValue(0)
            .Column(dcbatch.Columns.STATUS).Equals.ConstantValue(1)
            .Where.Column(dcbatch.Columns.DCBATCHNUM).In.Values
            .EndQuery;

        private static readonly IModifierQuery _deleteBatchesQuery = Delete<dcbatch>.Where
            .Column(dcbatch.Columns.DCBATCHNUM).In.Values
            .EndQuery;

        static BatchDataAccess()
        {
            // Any exception from reading or converting the setting is caught, and the work size
            // falls back to 1000.
            try
            {
                _workSize = Meldanix.Common.OnBaseUtility.ConvertToInt32(ConfigurationManager.AppSettings["WorkBatchSize"]);
                Logger.ILogger.LogWithProfile(
                    Microsoft.Extensions.Logging.LogLevel.Trace,
                    "Document Composition",
                    $"Setting the Work Size to {_workSize}.");
            }
            catch
            {
                _workSize = 1000;
                Logger.ILogger.LogWithProfile(
                    Microsoft.Extensions.Logging.LogLevel.Warning,
                    "Document Composition",
                    "Failed to read WorkBatchSize from App.Config. Defaulting to 1000.");
            }
        }

        /// <summary>
        /// How many queued requests one batch run claims: the WorkBatchSize setting, or 1000 when
        /// it is missing or not above zero.
        /// </summary>
        public static int WorkBatchSize
        {
            get { return _workSize > 0 ? _workSize : 1000; }
        }

        /// <summary>
        /// Runs every query on the given context.
        /// </summary>
        internal BatchDataAccess(DatabaseContext context)
        {
            _context = context;
        }

        /// <summary>
        /// Opens a context on the session's data source name.
        /// </summary>
        public BatchDataAccess(ISession session) : this(new DatabaseContext(session.DataSourceName))
        { }

        public DocumentRequestList GetRequests(long workstationID, int batchSize)
        {
            DocumentRequestList returnBatches = new DocumentRequestList();
            IEnumerable<AggregateDataObject> batchesToClaim = _context.Execute(_eligibleRequestsQuery, workstationID);
            foreach (AggregateDataObject batchData in batchesToClaim)
            {
                returnBatches.Add(new DocumentRequestData(batchData.GetDataObject<dcbatch>()));
            }

            // With no eligible rows, the method returns an empty list and runs no claim update.
            if (batchesToClaim == null || batchesToClaim.Count() == 0) return new DocumentRequestList();

            long maxBatchIdToClaim;
            // The cutoff is the ID of the last row when fewer than batchSize rows came back,
            // otherwise the ID of row batchSize. For example, 7 rows with batchSize 10 use the
            // seventh ID, and 20 rows with batchSize 10 use the tenth.
            if (returnBatches.Count() < batchSize)
            {
                maxBatchIdToClaim = returnBatches[returnBatches.Count - 1].ID;
            }
            else
            {
                maxBatchIdToClaim = returnBatches[batchSize - 1].ID;
            }
            // The update only touches rows whose OWNERID is still 0. Rows taken by another owner
            // between the read and this update are therefore left alone, and the claimed rows get
            // STATUS 0.
            _context.Execute(_claimRequestsQuery, workstationID, maxBatchIdToClaim);

            DocumentRequestList claimedBatches = new DocumentRequestList();
            // The result comes from this owner query and not from the list above, so it holds what
            // the workstation actually owns after the update, including rows it held before this
            // call.
            IEnumerable<AggregateDataObject> ownedBatches = _context.Execute(_batchByOwnerQuery, workstationID);
            foreach (AggregateDataObject ado in ownedBatches)
            {
                claimedBatches.Add(new DocumentRequestData(ado.GetDataObject<dcbatch>()));
            }
            return claimedBatches;
        }

        public void InsertRequest(DocumentRequestData request)
        {
            _context.Insert(request._dcbatch, false);
        }

        public void UpdateRequest(DocumentRequestData request)
        {
            // Marking the row as not new and every column as dirty has the context write the whole
            // row as an update.
            request._dcbatch.IsNew = false;
            request._dcbatch.SetAllColumnsAsDirty();
            _context.Update(request._dcbatch);
        }

        public void DeleteRequest(DocumentRequestData request)
        {
            _context.Delete(request._dcbatch);
        }


        public DocumentRequestList GetFailBatchesWithErrorCount(int minErrorCount)
        {
            DocumentRequestList returnBatches = new DocumentRequestList();
            foreach (AggregateDataObject ado in _context.Execute(_getFailedBatchesWithErrorCountQuery, minErrorCount))
            {
                returnBatches.Add(new DocumentRequestData(ado.GetDataObject<dcbatch>()));
            }
            return returnBatches;
        }

        public void ResetOrphanedBatches(IEnumerable<long> failedBatches)
        {
            // Loads the rows that exist for the given IDs so they can be compared with the request
            // before anything is changed.
            IEnumerable<dcbatch> existingBatches = _context.Execute(_getFailedBatchesQuery, new InClauseList(failedBatches)).Select(ado => ado.GetDataObject<dcbatch>());
            if (existingBatches.Count() != failedBatches.Count())
            {
                StringBuilder missIds = new StringBuilder(failedBatches.Count() * 4);
                foreach (long batchID in failedBatches)
                {
                    // Finds each requested ID with no matching loaded row and adds it to the error
                    // message.
                    bool found = existingBatches.FirstOrDefault(b => b.dcbatchnum == batchID) != null;
                    if (!found)
                        missIds.AppendFormat("{0}, ", batchID);
                }
                // The length minus 2 drops the trailing ", " separator, so missing IDs 12 and 15
                // read as "12, 15".
                throw new ArgumentException($"The following composition batch request IDs were not found. Retry failed. {missIds.ToString(0, missIds.Length - 2)}");
            }
            // Runs only when the counts match, resetting every listed batch in one update.
            _context.Execute(_resetFailedBatchesQuery, new InClauseList(failedBatches));
        }

        public void DeleteBatches(IEnumerable<long>batches)
        {
            // Deletes all rows whose batch number is in the list; IDs with no row match nothing.
            _context.Execute(_deleteBatchesQuery, new InClauseList(batches));
        }
    }
}
