/*
 * Works through a task's queue of document attachment jobs one leased job at a time until
 * cancellation is requested or no job comes back. Each job goes to a batch loader, an ID loader or
 * an ID processor, depending on its type and attachment mode. ProcessJobs owns the loop, and
 * GetActionFromJobType reports whether a job was handled so that unhandled jobs can be logged as
 * warnings. An exception from one job is logged and the loop moves on to the next. Progress text
 * goes to an optional IProgress sink, and the current document type is reported by its resolved
 * name.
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
using Meldanix.Common.Core.MedicalRecords.DocumentAttachment;
using Meldanix.Common.Core.Scheduler;
using Meldanix.Common.MedicalRecords;
using Meldanix.Core.MedicalRecords.Scheduler.DocumentAttachment.Data;
using Meldanix.Core.MedicalRecords.Scheduler.DocumentAttachment.Interfaces;
using Meldanix.Core.MedicalRecords.Scheduler.DocumentAttachment.Job;
using BRARENEX.Interop.LeaseLocks.LeaseLock;
using Meldanix.Logging;
using Meldanix.Types;
using System;
using System.Threading.Tasks;
using Guard = Meldanix.Data.Guard;

namespace Meldanix.Core.MedicalRecords.Scheduler.DocumentAttachment
{
    /// <summary>
    /// Also acts as the IUpdateProgress callback, so job actions can push status text back through
    /// this instance.
    /// </summary>
    internal sealed class BulkDocumentAttachment : IUpdateProgress
    {
        /// <summary>
        /// May be null, and then status updates are silently dropped.
        /// </summary>
        private readonly IProgress<ExecuteTaskProgressInfo>? _progressInfo;
        /// <summary>
        /// May be null; it is handed unchanged to GetNextJob for each fetch.
        /// </summary>
        private readonly ILeaseLockProvider? _leaseLockProvider;

        /// <summary>
        /// Builds an instance with no progress reporting and no lease lock provider.
        /// </summary>
        public BulkDocumentAttachment(long taskID, IAttachmentDataAccessRoot dataAccessRoot) : this(taskID, dataAccessRoot, null, null) { }

        public BulkDocumentAttachment(long taskID, IAttachmentDataAccessRoot dataAccessRoot, IProgress<ExecuteTaskProgressInfo>? progress, ILeaseLockProvider? leaseLockProvider)
        {
            // Only the data access root is checked here; the task ID is accepted as given.
            Guard.VerifyArgumentNotNull(dataAccessRoot, nameof(dataAccessRoot));
            DataAccessRoot = dataAccessRoot;
            TaskID = taskID;
            _progressInfo = progress;
            _leaseLockProvider = leaseLockProvider;
        }

        private long TaskID { get; }

        private IAttachmentDataAccessRoot DataAccessRoot { get; }

        public void ProcessJobs(JobCreationProperties creationProperties, ISchedulableState state)
        {
            Guard.VerifyArgumentNotNull(creationProperties, nameof(creationProperties));
            Guard.VerifyArgumentNotNull(state, nameof(state));
            // This outer catch handles failures outside the per-job block, such as a throwing
            // GetNextJob, and ends the loop after logging.
            try
            {
                // Cancellation is checked only between jobs, so a job that is already running is
                // not interrupted from here.
                while (!state.TaskStatus.WasCancelled)
                {
                    // The lease lock is disposed at the end of every iteration, before the next
                    // job is fetched.
                    using var loadJobLeaseLock = DataAccessRoot.AttachmentJobDataAccess.GetNextJob(TaskID, DataAccessRoot.Session, _leaseLockProvider);
                    // No lease or no job means the queue has nothing left for this task, so the
                    // loop ends normally.
                    if (loadJobLeaseLock is null || loadJobLeaseLock.CurrentJob is null)
                    {
                        break;
                    }
                    // The inner catch keeps one faulty job from stopping the jobs that follow it.
                    try
                    {
                        bool processedJob = GetActionFromJobType(loadJobLeaseLock, creationProperties, state);
                        if (!processedJob)
                        {
                            var logMessage = string.Format("Unable to process job with ID [{0}] and type [{1}]",
                                                            loadJobLeaseLock.CurrentJob.ID,
                                                            loadJobLeaseLock.CurrentJob.JobType);
                            WarningLogWriter.Write(logMessage);
                        }
                    }
                    catch (Exception e)
                    {
                        ErrorViewerWriter.Write(e);
                    }
                }
            }
            catch (Exception e)
            {
                ErrorViewerWriter.Write(e);
            }
        }

        /// <summary>
        /// Checks run in order: a PerformBatch job is handled only when its mode is ExistingInDb. A
        /// PerformBatch job with any other mode falls through both later checks and returns false,
        /// which causes the warning in ProcessJobs.
        /// </summary>
        public bool GetActionFromJobType(ILoadJobLeaseLock lockedJob, JobCreationProperties creationProperties, ISchedulableState state)
        {
            IDocumentAttachmentJob job = lockedJob.CurrentJob;
            var leaseLock = lockedJob.LeaseLock;
            if (job.AttachmentMode == DocumentAttachmentJobAttachmentMode.ExistingInDb
                && job.JobType == DocumentAttachmentJobType.PerformBatch)
            {
                var loadBatchJob = new LoadBatchItemsJobTypeAction(job, creationProperties.JobStatusProvider, creationProperties.BatchJobExecutor);
                // Only this branch receives the lease lock itself; the other actions get just the
                // job.
                loadBatchJob.LoadBatchItems(state.StopWatch, leaseLock);
                return true;
            }
            else if (job.JobType == DocumentAttachmentJobType.FetchIDs)
            {
                // Returns false when the load components cannot be built for this job.
                return CreateLoadJobAction(job, creationProperties, state);
            }
            else if (job.JobType == DocumentAttachmentJobType.ProcessIDs)
            {
                CreateProcessJobAction(job, creationProperties, state);
                return true;
            }
            return false;
        }

        private bool CreateLoadJobAction(IDocumentAttachmentJob job, JobCreationProperties creationProperties, ISchedulableState state)
        {
            ILoadItemsProperties loadProperties = creationProperties.LoadProperties;
            // A null result means this job cannot be loaded; false is returned without creating an
            // action.
            ILoadJobComponents? loadJobComponents = loadProperties.CreateRequiredComponents(job);
            if (loadJobComponents is null)
            {
                return false;
            }
            var loadItemsAction = new LoadItemsJobAction(creationProperties.StateProperties.Progress,
                                                            creationProperties.StateProperties.TaskStatus,
                                                            loadProperties.LoadJobCore,
                                                            loadJobComponents);
            loadItemsAction.LoadDocuments(state.StopWatch);
            return true;
        }

        private void CreateProcessJobAction(IDocumentAttachmentJob job, JobCreationProperties creationProperties, ISchedulableState state)
        {
            var processItemsProperties = creationProperties.ProcessItemProperties;
            IJobStatusContainer processingJob = processItemsProperties.CreateProcessingStatus(job);
            // None means "keep the job's own mode"; any other value replaces it before processing.
            if (processItemsProperties.JobAttachmentModeOverride != DocumentAttachmentJobAttachmentMode.None)
            {
                processingJob.OverrideAttachmentMode(processItemsProperties.JobAttachmentModeOverride);
            }
            var processAction = new ProcessItemsJobAction(processingJob, processItemsProperties.ProcessJobCore, creationProperties.StateProperties.TaskStatus);
            processAction.ProcessDocuments(state.StopWatch);
        }

        public void UpdateProgressInformation(string status)
        {
            // Without a progress sink, status messages are discarded.
            if (!(_progressInfo is null))
            {
                _progressInfo.Report(new SchedulerProgressInfo(status));
            }
        }

        /// <summary>
        /// Explicit interface implementation, so it can only be called through IUpdateProgress. A
        /// new name provider is built for each call. For example, ID 42 named "Labs" reports
        /// "Syncronizing documents for Document Type 'Labs'(42)", and the invariant formatting
        /// keeps the number free of culture-specific separators.
        /// </summary>
        void IUpdateProgress.UpdateCurrentDocumentType(long docTypeID)
        {
            var provider = new DocTypeNameProvider(DataAccessRoot.Session);
            var docTypeName = ((IDocTypeName)provider).GetDocumentTypeName(docTypeID);
            var progress = FormattableString.Invariant($"Syncronizing documents for Document Type '{docTypeName}'({docTypeID})");
            UpdateProgressInformation(progress);
        }
    }
}
