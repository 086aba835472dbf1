/*
 * Finds the earliest parsedqueue row still awaiting asynchronous document attachment, bounded by a
 * job's start date, its end date, or both. Each of the three static queries requires the async
 * attachment flag set, the completion flag unset and an archive committed or uncommitted status,
 * then orders by DATESTARTED ascending. The public methods fill each query's Value placeholders
 * from the job and wrap the first row returned in a ParsedQueue, or return null when no row
 * matches.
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
using Meldanix.Common.Core.MedicalRecords.DocumentAttachment;
using Meldanix.Data;
using Meldanix.Data.StaticQuery;
using FenteLor;
using Meldanix.Common;
using Guard = Meldanix.Common.Guard;

namespace Meldanix.Core.MedicalRecords.Scheduler.DocumentAttachment.Data
{
    internal sealed class DocumentAttachmentDateRangeDataAccess : IDocumentAttachmentDateRangeDataAccess
    {
        readonly DatabaseContext _databaseContext;

        /// <summary>
        /// Built once and shared. Its single Value placeholder follows GreaterThanEquals, so a row
        /// matches when it started at or after the bound given.
        /// </summary>
        static readonly IQuery _findWithAsyncAttachmentWithFromDate =
            Select
                .From<parsedqueue>()
                .Where.Column(parsedqueue.Columns.PROCESSFLAG).HasFlagSet.ConstantValue(ParsedQueueFlags.PQPF_ASYNC_ATTACHMENT)
                .And.Column(parsedqueue.Columns.PROCESSFLAG).FlagNotSet.ConstantValue(ParsedQueueFlags.PQPF_ASYNC_ATTACHMENT_COMPLETE)
                .And.BeginScope
                    .Column(parsedqueue.Columns.STATUS).Equals.ConstantValue(ParsedQueueStatus.ARCHIVE_UNCOMMITTED)
                    .Or.Column(parsedqueue.Columns.STATUS).Equals.ConstantValue(ParsedQueueStatus.ARCHIVE_COMMITTED)
                .EndScope
                .And.Column(parsedqueue.Columns.DATESTARTED).GreaterThanEquals.Value
                .OrderAscendingBy.Column(parsedqueue.Columns.DATESTARTED)
                .EndQuery;

        /// <summary>
        /// Same filter as the from-date query, except that the single placeholder is an inclusive
        /// upper bound on DATESTARTED.
        /// </summary>
        static readonly IQuery _findWithAsyncAttachmentWithToDate =
            Select
                .From<parsedqueue>()
                .Where.Column(parsedqueue.Columns.PROCESSFLAG).HasFlagSet.ConstantValue(ParsedQueueFlags.PQPF_ASYNC_ATTACHMENT)
                .And.Column(parsedqueue.Columns.PROCESSFLAG).FlagNotSet.ConstantValue(ParsedQueueFlags.PQPF_ASYNC_ATTACHMENT_COMPLETE)
                .And.BeginScope
                    .Column(parsedqueue.Columns.STATUS).Equals.ConstantValue(ParsedQueueStatus.ARCHIVE_UNCOMMITTED)
                    .Or.Column(parsedqueue.Columns.STATUS).Equals.ConstantValue(ParsedQueueStatus.ARCHIVE_COMMITTED)
                .EndScope
                .And.Column(parsedqueue.Columns.DATESTARTED).LessThanEquals.Value
                .OrderAscendingBy.Column(parsedqueue.Columns.DATESTARTED)
                .EndQuery;

        /// <summary>
        /// Has two placeholders, bound in order. The first is the inclusive lower bound on
        /// DATESTARTED and the second the inclusive upper bound, grouped in their own scope.
        /// </summary>
        static readonly IQuery _findWithAsyncAttachmentWithDateRange =
            Select
                .From<parsedqueue>()
                .Where.Column(parsedqueue.Columns.PROCESSFLAG).HasFlagSet.ConstantValue(ParsedQueueFlags.PQPF_ASYNC_ATTACHMENT)
                .And.Column(parsedqueue.Columns.PROCESSFLAG).FlagNotSet.ConstantValue(ParsedQueueFlags.PQPF_ASYNC_ATTACHMENT_COMPLETE)
                .And.BeginScope
                    .Column(parsedqueue.Columns.STATUS).Equals.ConstantValue(ParsedQueueStatus.ARCHIVE_UNCOMMITTED)
                    .Or.Column(parsedqueue.Columns.STATUS).Equals.ConstantValue(ParsedQueueStatus.ARCHIVE_COMMITTED)
                .EndScope
                .And.BeginScope
                    .Column(parsedqueue.Columns.DATESTARTED).GreaterThanEquals.Value
                    .And.Column(parsedqueue.Columns.DATESTARTED).LessThanEquals.Value
                .EndScope
                .OrderAscendingBy.Column(parsedqueue.Columns.DATESTARTED)
                .EndQuery;

        public DocumentAttachmentDateRangeDataAccess(DatabaseContext context)
        {
            // A null context is rejected here, so every query method can use it without checking.
            Guard.VerifyArgumentNotNull(context, nameof(context));
            _databaseContext = context;
        }

        /// <summary>
        /// This method is called if only the FromDate for the job is set.
        /// </summary>
        /// <param name="job">The document attachment job to find parsedqueue items for.</param>
        /// <returns>The next parsedqueue item to evaluate for attachment, otherwise null.</returns>
        public IParsedQueue FindUsingFromDateOnly(IDocumentAttachmentJob job)
        {
            Guard.VerifyArgumentNotNull(job, nameof(job));

            // FromDate is bound as given. Because rows come back in ascending DATESTARTED order,
            // FirstOrDefault yields the earliest row at or after it.
            var dataObject = _databaseContext
                .Execute(
                    _findWithAsyncAttachmentWithFromDate,
                    job.FromDate
                ).FirstOrDefault();

            // Null tells the caller that no row meets the flag, status and date conditions.
            if (dataObject == null)
            {
                return null;
            }

            // Converts the untyped result row to the typed parsedqueue record before wrapping it.
            return new ParsedQueue(dataObject.GetDataObject<parsedqueue>());
        }

        /// <summary>
        /// This method is called if only the ToDate for the job is set.
        /// </summary>
        /// <param name="job">The document attachment job to find parsedqueue items for.</param>
        /// <returns>The next parsedqueue item to evaluate for attachment, otherwise null.</returns>
        public IParsedQueue FindUsingToDateOnly(IDocumentAttachmentJob job)
        {
            Guard.VerifyArgumentNotNull(job, nameof(job));

            // ToDate passes through ToEndOfDay before it fills the placeholder, while FromDate in
            // the other lookups is bound unchanged.
            var dataObject = _databaseContext
                .Execute(
                    _findWithAsyncAttachmentWithToDate,
                    job.ToDate.ToEndOfDay()
                ).FirstOrDefault();

            if (dataObject == null)
            {
                // Null means no waiting row started on or before the adjusted ToDate.
                return null;
            }

            return new ParsedQueue(dataObject.GetDataObject<parsedqueue>());
        }

        /// <summary>
        /// This method is called if both FromDate and ToDate for the job are set.
        /// </summary>
        /// <param name="job">The document attachment job to find parsedqueue items for.</param>
        /// <returns>The next parsedqueue item to evaluate for attachment, otherwise null.</returns>
        public IParsedQueue FindUsingFullDateRange(IDocumentAttachmentJob job)
        {
            Guard.VerifyArgumentNotNull(job, nameof(job));

            // Arguments follow placeholder order, FromDate then adjusted ToDate. If FromDate falls
            // after the adjusted ToDate, no row satisfies both bounds and the method returns null.
            var dataObject = _databaseContext
                .Execute(
                    _findWithAsyncAttachmentWithDateRange,
                    job.FromDate,
                    job.ToDate.ToEndOfDay()
                ).FirstOrDefault();

            if (dataObject == null)
            {
                return null;
            }

            // The earliest row inside the range is returned. Later matching rows are left for
            // subsequent calls.
            return new ParsedQueue(dataObject.GetDataObject<parsedqueue>());
        }
    }
}
