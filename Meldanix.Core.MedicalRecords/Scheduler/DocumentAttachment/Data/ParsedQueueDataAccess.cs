/*
 * Supplies the parsedqueue reads and writes used by document attachment jobs: finding the next
 * batch awaiting async attachment, loading a batch by number, and marking a batch's evaluation
 * done. FindWithAsyncAttachmentSet picks one of four lookups from the job's two Respect flags.
 * Date-bounded lookups go to the injected date range access, and the unbounded case runs this
 * class's own query. Setting the completion flag removes a batch from the unbounded lookup and
 * from the date-bounded ones, since each requires that flag unset.
 */
using System;
using System.Collections.Generic;
using Meldanix;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Core.Healthcare;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Data.Legacy;
using Meldanix.Logging;
using Meldanix.Logging.Audit;
using System.Linq;
using Meldanix.Common;
using Meldanix.Common.Core.MedicalRecords.DocumentAttachment;
using Meldanix.Data;
using Meldanix.Data.StaticQuery;
using FenteLor;
using Guard = Meldanix.Common.Guard;

namespace Meldanix.Core.MedicalRecords.Scheduler.DocumentAttachment.Data
{
    internal sealed class ParsedQueueDataAccess : IParsedQueueDataAccess
    {
        private readonly IDocumentAttachmentDateRangeDataAccess _dateRangeDataAccess;
        private readonly DatabaseContext _databaseContext;

        /// <summary>
        /// Same flag and status filter as the date range queries, but with no date condition and no
        /// ordering. Which matching row comes first is therefore left to the database.
        /// </summary>
        private static readonly IQuery _findWithAsyncAttachment =
            Select
                .From<parsedqueue>()
                .Where.Column(parsedqueue.Columns.PROCESSFLAG).HasFlagSet.ConstantValue(ParsedQueueFlags.PQPF_ASYNC_ATTACHMENT)
                .And.Column(parsedqueue.Columns.PROCESSFLAG).FlagNotSet.ConstantValue(ParsedQueueFlags.PQPF_ASYNC_ATTACHMENT_COMPLETE)
                .And.BeginScope
                    .Column(parsedqueue.Columns.STATUS).Equals.ConstantValue(ParsedQueueStatus.ARCHIVE_UNCOMMITTED)
                    .Or.Column(parsedqueue.Columns.STATUS).Equals.ConstantValue(ParsedQueueStatus.ARCHIVE_COMMITTED)
                .EndScope
                .EndQuery;

        /// <summary>
        /// Sets the completion flag on every row carrying the given batch number. After that, those
        /// rows fail the FlagNotSet condition of the find queries.
        /// </summary>
        private static readonly IModifierQuery _setEvaluationComplete =
            Update<parsedqueue>
                .Set.Column(parsedqueue.Columns.PROCESSFLAG).SetFlag.ConstantValue(ParsedQueueFlags.PQPF_ASYNC_ATTACHMENT_COMPLETE)
                .Where.Column(parsedqueue.Columns.BATCHNUM).Equals.Value
                .EndQuery;

        /// <summary>
        /// Matches rows by batch number. Its caller keeps only the first row returned.
        /// </summary>
        private static readonly IQuery _fromBatchID =
            Select
                .From<parsedqueue>()
                .Where.Column(parsedqueue.Columns.BATCHNUM).Equals.Value
                .OrderAscendingBy.Column(parsedqueue.Columns.BATCHNUM)
                .EndQuery;

        /// <summary>
        /// Both dependencies are rejected when null, so the lookup methods use them without checks.
        /// </summary>
        public ParsedQueueDataAccess(DatabaseContext context, IDocumentAttachmentDateRangeDataAccess access)
        {
            Guard.VerifyArgumentNotNull(context, nameof(context));
            Guard.VerifyArgumentNotNull(access, nameof(access));
            _databaseContext = context;
            _dateRangeDataAccess = access;
        }

        /// <summary>
        /// Returns null when no row has the given batch number.
        /// </summary>
        public IParsedQueue FromBatchID(long batchID)
        {
            var dataObject = _databaseContext
                .Execute(
                    _fromBatchID,
                    batchID)
                .FirstOrDefault();

            if (dataObject == null)
            {
                return null;
            }

            return new ParsedQueue(dataObject.GetDataObject<parsedqueue>());
        }

        /// <summary>
        /// Finds the next parsedqueue item that is waiting for document attachment evaluation.
        /// </summary>
        /// <param name="job">The job to find parsedqueue items for.</param>
        /// <returns>The next parsedqueue item waiting for document attachment, otherwise null.</returns>
        public IParsedQueue FindWithAsyncAttachmentSet(IDocumentAttachmentJob job)
        {
            Guard.VerifyArgumentNotNull(job, nameof(job));
            // The four branches cover every flag combination. Example: From enabled and To
            // disabled takes this branch; disabled and enabled takes the next; both enabled take
            // the third; both disabled fall through.
            if (job.RespectFromDateEnabled && !job.RespectToDateEnabled)
            {
                //only FromDate is set.
                return this.FindUsingFromDateOnly(job);
            }
            if (!job.RespectFromDateEnabled && job.RespectToDateEnabled)
            {
                //only ToDate is set.
                return this.FindUsingToDateOnly(job);
            }
            if (job.RespectFromDateEnabled && job.RespectToDateEnabled)
            {
                //both FromDate and ToDate are set.
                return this.FindUsingFullDateRange(job);
            }

            //neither FromDate nor ToDate are set.
            var dataObject = _databaseContext
                .Execute(
                    _findWithAsyncAttachment)
                .FirstOrDefault();

            if (dataObject == null)
            {
                // Null means nothing is waiting for async attachment evaluation.
                return null;
            }

            return new ParsedQueue(dataObject.GetDataObject<parsedqueue>());
        }

        /// <summary>
        /// Sets the PQPF_ASYNC_ATTACHMENT_COMPLETE flag on the batch indicating that evaluation attachment was completed on that batch.
        /// </summary>
        /// <param name="parsedQueue">The parsedqueue item to set as evaluated.</param>
        public void SetEvaluatedAttachmentBatchCompleted(IParsedQueue parsedQueue)
        {
            Guard.VerifyArgumentNotNull(parsedQueue, nameof(parsedQueue));
            // Marks the whole batch by its BatchID rather than a single row, so every row of that
            // batch stops matching the find queries.
            _databaseContext.Execute(_setEvaluationComplete, parsedQueue.BatchID);
        }

        private IParsedQueue FindUsingFromDateOnly(IDocumentAttachmentJob job)
        {
            // Delegates so that date-bounded lookups can be supplied through the injected
            // interface.
            return _dateRangeDataAccess.FindUsingFromDateOnly(job);
        }

        private IParsedQueue FindUsingToDateOnly(IDocumentAttachmentJob job)
        {
            return _dateRangeDataAccess.FindUsingToDateOnly(job);
        }

        private IParsedQueue FindUsingFullDateRange(IDocumentAttachmentJob job)
        {
            return _dateRangeDataAccess.FindUsingFullDateRange(job);
        }
    }
}
