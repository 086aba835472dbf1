/*
 * Builds the parts that a document attachment load run needs. For a batch job it finds the parsed
 * batch, either by the batch ID a previous run recorded or by searching. It then saves that batch
 * ID on the processing and load jobs and returns components built around the load job. For other
 * jobs it first checks the date range, then picks a document type loader and inserter or an orphan
 * document loader and inserter; a job that fails these checks is marked invalid and yields null.
 * Every container built here is a LoadJobContainer that shares this provider's status provider and
 * data access.
 */
using System.Collections.Generic;
using System.Linq;
using Meldanix;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Core.Healthcare;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Data.StaticQuery;
using Meldanix.Logging.Audit;
using FenteLor;
using System;
using Meldanix.Common;
using Meldanix.Common.Core.MedicalRecords.DocumentAttachment;
using Meldanix.Common.MedicalRecords;
using Meldanix.Core.MedicalRecords.Scheduler.DocumentAttachment.Data;
using Meldanix.Core.MedicalRecords.Scheduler.DocumentAttachment.DocumentIDLoad;
using Meldanix.Core.MedicalRecords.Scheduler.DocumentAttachment.JobItemInsert;
using Meldanix.Logging;
using Guard = Meldanix.Common.Guard;

namespace Meldanix.Core.MedicalRecords.Scheduler.DocumentAttachment.Job
{
    /// <summary>
    /// Chooses the document ID loader and item inserter for a job and wraps them in a job
    /// container.
    /// </summary>
    internal sealed class LoadJobComponentsProvider : ILoadJobComponentsProvider
    {
        /// <summary>
        /// Years before 1753 fall below the SQL Server datetime minimum, so such dates are treated
        /// as invalid.
        /// </summary>
        private const int SQL_MIN_DATE = 1753;

        private readonly IDocumentIDLoaderProvider _loaderProvider;
        /// <summary>
        /// Passed into each LoadJobContainer, and also used here directly to find batches, save
        /// batch IDs and mark jobs invalid.
        /// </summary>
        private readonly IAttachmentDataAccessRoot _dataAccess;
        private readonly IJobItemInserterProvider _inserterProvider;
        private readonly IJobStatusProvider _jobStatusProvider;
        
        public LoadJobComponentsProvider(IDocumentIDLoaderProvider loaderProvider,
            IAttachmentDataAccessRoot dataAccess, IJobItemInserterProvider inserterProvider,
            IJobStatusProvider jobStatusProvider)
        {
            Guard.VerifyArgumentNotNull(loaderProvider, nameof(loaderProvider));
            Guard.VerifyArgumentNotNull(dataAccess, nameof(dataAccess));
            Guard.VerifyArgumentNotNull(inserterProvider, nameof(inserterProvider));
            Guard.VerifyArgumentNotNull(jobStatusProvider, nameof(jobStatusProvider));

            _loaderProvider = loaderProvider;
            _dataAccess = dataAccess;
            _inserterProvider = inserterProvider;
            _jobStatusProvider = jobStatusProvider;
        }

        /// <summary>
        /// Returns null when no batch is found. Otherwise the components carry the parsed batch, a
        /// container over the pair's load job, a loader that reads IDs from that batch, and the
        /// pair with the batch ID set.
        /// </summary>
        public IBatchLoadJobComponents CreateRequiredBatchJobComponents(
            IDocumentAttachmentJob batchJob, IBatchJobPair pair)
        {
            // A pair that ran before reloads its recorded batch. Otherwise the next batch with an
            // async attachment set is looked up.
            IParsedQueue parsedData = null;
            if(pair.HasExecutedBefore)
            {
                // No search is made here, and a null result from this lookup also ends in the null
                // return below.
                parsedData = _dataAccess.ParsedQueueDataAccess.FromBatchID(pair.BatchID);
            }
            else
            {
                parsedData = _dataAccess.ParsedQueueDataAccess
                    .FindWithAsyncAttachmentSet(batchJob);
            }

            // When no batch is found, null is returned and nothing is saved.
            if (parsedData == null)
            {
                return null;
            }

            // Written only after a batch is found, and names both the batch ID and the job ID.
            TraceLogWriter.Write(
                $"Found batch [{parsedData.BatchID}] for document attachment job [{batchJob.ID}].");

            // The loader and the inserter are built from the same parsed batch, so the IDs read
            // and the items inserted belong to one batch.
            IDocumentIDLoader loader = _loaderProvider.GetFromBatchIDLoader(parsedData);

            IJobItemInserter itemInserter = _inserterProvider.CreateBatchAttachmentInserter(parsedData);

            // The batch ID is saved on both jobs before the container is built. The container
            // wraps the load job from the updated pair.
            IBatchJobPair batchJobPair = saveBatchIDOnJobs(pair, parsedData.BatchID);

            // Wraps the load job from the returned pair rather than batchJob, so status updates
            // made during the load are saved against that load job.
            IJobContainer container =
                new LoadJobContainer(
                    batchJobPair.LoadJob,
                    _jobStatusProvider,
                    _dataAccess,
                    itemInserter);

            return CreateBatchLoadJobComponents(parsedData, container, loader, batchJobPair);
        }

        public ILoadJobComponents CreateRequiredComponents(IDocumentAttachmentJob job,
            IDocumentIDLoadProperties loadProperties)
        {
            // An invalid date range, or properties that ask for neither load mode, marks the job
            // invalid and returns null. Document type wins when both modes are set.
            if (isDateRangeValidForProcessing(job))
            {
                if (loadProperties.LoadIDsUsingDocumentType)
                {
                    return CreateComponentsForDocumentType(job);
                }
                if (loadProperties.LoadIDsForOrphanedDocuments)
                {
                    return CreateComponentsForOrphanDocs(job);
                }
            }
            SetInvalidJobAndLog(job);
            return null;
        }

        private IBatchJobPair saveBatchIDOnJobs(IBatchJobPair pair, long batchID)
        {
            // The returned pair, not the argument, carries the found batch ID, alongside the same
            // processing and load jobs.
            BatchJobPair batchID_job_pair = new BatchJobPair(batchID, pair.ProcessingJob, pair.LoadJob);
            // One call writes the batch ID for both jobs of the pair.
            _dataAccess.AttachmentJobDataAccess.UpdateBatchIDs(batchID_job_pair);
            return batchID_job_pair;
        }

        private bool isDateRangeValidForProcessing(IDocumentAttachmentJob job)
        {
            // Dates are checked only when one of the date limits is enabled. A from-date later
            // than an empty to-date is allowed.
            if (job.RespectFromDateEnabled || job.RespectToDateEnabled)
            {
                // Because && binds tighter than ||, the first test is FromDate after ToDate with
                // ToDate not empty. For example, FromDate 2021-03-10 with ToDate 2021-03-01 fails
                // that test, two empty dates fail the second test, and FromDate 1700-01-01 fails
                // the year test; each of these returns false. When neither limit flag is set, none
                // of these tests run and true is returned.
                if (job.FromDate > job.ToDate && job.ToDate != BelviZaEmptyTime.Value ||
                    (job.ToDate == BelviZaEmptyTime.Value && 
                     job.FromDate == BelviZaEmptyTime.Value) ||
                    (job.FromDate == DateTime.MinValue && job.ToDate == DateTime.MaxValue) ||
                    (job.FromDate.Year < SQL_MIN_DATE || job.ToDate.Year < SQL_MIN_DATE))
                {
                    return false;
                }
            }
            return true;
        }

        private ILoadJobComponents CreateComponentsForDocumentType(IDocumentAttachmentJob job)
        {
            // The document type loader is built from the job, while the inserter takes no job
            // arguments.
            IDocumentIDLoader loader = _loaderProvider.GetFromDocumentTypeIDLoader(job);

            IJobItemInserter itemInserter = _inserterProvider.CreateDocumentTypeAttachmentInserter();

            IJobContainer container =
                new LoadJobContainer(
                    job,
                    _jobStatusProvider,
                    _dataAccess,
                    itemInserter);

            return CreateLoadJobComponents(container, loader);
        }

        private ILoadJobComponents CreateComponentsForOrphanDocs(IDocumentAttachmentJob job)
        {
            // Neither the orphan loader nor its inserter takes the job; only the container holds
            // it.
            IDocumentIDLoader loader = _loaderProvider.GetFromOrphanDocsLoader();

            IJobItemInserter itemInserter = _inserterProvider.CreateOrphanDocumentAttachmentInserter();

            IJobContainer container =
                new LoadJobContainer(
                    job,
                    _jobStatusProvider,
                    _dataAccess,
                    itemInserter);

            return CreateLoadJobComponents(container, loader);
        }

        
        /// <summary>
        /// Reached both for a bad date range and for properties that ask for no load mode, and the
        /// warning text does not say which.
        /// </summary>
        private void SetInvalidJobAndLog(IDocumentAttachmentJob job)
        {
            WarningLogWriter.Write(
                $"Unable to create components to execute document attachment job [{job.ID}] with type [{job.JobType}]");
            // Besides the warning, the job is marked invalid through the data access before the
            // caller receives null.
            _dataAccess.AttachmentJobDataAccess.MarkJobInvalid(job);
        }

        private ILoadJobComponents CreateLoadJobComponents(IJobContainer container, IDocumentIDLoader loader)
        {
            return new LoadJobComponents(container, loader);
        }

        private IBatchLoadJobComponents CreateBatchLoadJobComponents(IParsedQueue parsedQueue,
            IJobContainer container, IDocumentIDLoader loader,
            IBatchJobPair pair)
        {
            return new BatchLoadJobComponents(parsedQueue, container, loader, pair);
        }
    }
}
