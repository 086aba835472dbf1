/*
 * Serves the orphaned-documents job queue and the check for documents that were attached before.
 * GetNextJobToProcess reads one queue row and wraps it in an OrphanedDocumentsJob together with
 * the data source name. Delete removes a job by its ID and job type.
 * GetPreviouslyAttachedDocumentIDs splits the given item numbers into chunks and runs a four-table
 * union for each chunk.
 */
using System;
using Meldanix;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Core.Healthcare;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Logging;
using Meldanix.Logging.Audit;
using FenteLor;
using System.Collections.Generic;
using System.Linq;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Data.StaticQuery;
using mr = FenteLor;

namespace Meldanix.Core.MedicalRecords.Data
{
    internal class OrphanedDocumentsJobQueueDataAccess : DataAccessBase
    {
        internal OrphanedDocumentsJobQueueDataAccess(string dataSourceName) : base(dataSourceName) { }

        #region Public

        internal OrphanedDocumentsJob GetNextJobToProcess()
        {
            // The query caps the result at one row and gives no ordering, so the database picks
            // which queued job is returned. Null means nothing was returned.
            var result = _getNextJobToProcess.Execute(NewDataOperation());
            if (result == null)
                return null;

            return new OrphanedDocumentsJob(DataSourceName, result.GetDataObject<mr.mrorphandocsjobqueue>());
        }

        internal bool Delete(OrphanedDocumentsJob job)
        {
            // JobType is cast to long to fill the CLINICALCONTAINERNUM placeholder. The job counts
            // as deleted when more than zero rows were affected.
            return _deleteOrphanedDocumentsJob.Execute(NewDataOperation(), job.IDNumber, (long)job.JobType) > 0L;
        }

        internal IEnumerable<long> GetPreviouslyAttachedDocumentIDs(IEnumerable<long> docIDs)
        {
            // Runs through a DatabaseContext for this data source rather than through
            // NewDataOperation.
            DatabaseContext dc = new DatabaseContext(DataSourceName);

            // The same chunk is passed four times because the union has four IN lists, one per
            // table, filled in order. ToList makes every chunk's query run here rather than when
            // the caller enumerates the result.
            IReadOnlyCollection<AggregateDataObject> qr = 
                docIDs
                    .Slice(512)
                    .SelectMany(
                        chunk => dc.Execute(
                                _getPreviouslyAttachedItemnums
                                , new InClauseList(chunk)
                                , new InClauseList(chunk)
                                , new InClauseList(chunk)
                                , new InClauseList(chunk)
                        )
                    ).ToList();

            if (qr == null)
                return Enumerable.Empty<long>();
            // Every returned row is read as mrorphandocs, whichever union branch it came from. The
            // projection runs lazily over the list that has already been loaded.
            return qr.Select(
                docObj => docObj.GetDataObject<mr.mrorphandocs>().itemnum
                );
        }

        #endregion // Public

        /// <summary>
        /// Queries the db for a single job in mrorphandocsjobqueue.
        /// </summary>
        private static IQuery _getNextJobToProcess =
            Select.From<mr.mrorphandocsjobqueue>().Where.MAXROWCOUNT(1)
            .EndQuery;

        /// <summary>
        /// Placeholders are the job ID and then the clinical container number, which Delete fills
        /// with the job type.
        /// </summary>
        private static IModifierQuery<mr.mrorphandocsjobqueue> _deleteOrphanedDocumentsJob =
            Meldanix.Data.Delete<mr.mrorphandocsjobqueue>.Where
                .Column(mr.mrorphandocsjobqueue.Columns.IDNUMBER).Equals.Value.And
                .Column(mr.mrorphandocsjobqueue.Columns.CLINICALCONTAINERNUM).Equals.Value
            .EndQuery;

        /// <summary>
        /// Item numbers of the given documents found in the orphaned, chartless, MPI or chart document tables.
        /// </summary>
        private static readonly IQuery _getPreviouslyAttachedItemnums =
            Select.Columns(mr.mrorphandocs.Columns.ITEMNUM).From<mr.mrorphandocs>()
            .Where.Column(mr.mrorphandocs.Columns.ITEMNUM).In.Values
            .Union(
                Select.Columns(mr.chartlessdocs.Columns.ITEMNUM).From<mr.chartlessdocs>()
                .Where.Column(mr.chartlessdocs.Columns.ITEMNUM).In.Values
                .EndQuery
            )
            .Union(
                Select.Columns(mr.mpixitemdata.Columns.ITEMNUM).From<mr.mpixitemdata>()
                .Where.Column(mr.mpixitemdata.Columns.ITEMNUM).In.Values
                .EndQuery
            )
            .Union(
                Select.Columns(mr.chartxitemdata.Columns.ITEMNUM).From<mr.chartxitemdata>()
                .Where.Column(mr.chartxitemdata.Columns.ITEMNUM).In.Values
                .EndQuery
            )
            .EndQuery;

    }
}
