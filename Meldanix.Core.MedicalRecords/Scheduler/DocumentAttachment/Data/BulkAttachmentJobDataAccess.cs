using Meldanix;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Core.Healthcare;
using Meldanix.Core.MedicalRecords.Data;
using BRARENEX.Interop.LeaseLocks.LeaseLock;
using BRARENEX.Interop.OnBaseLeaseLocks.Extensions;
using BRARENEX.Interop.Utilities;
using Meldanix.Common;
using Meldanix.Common.Core.MedicalRecords.DocumentAttachment;
using Meldanix.Common.MedicalRecords;
using Meldanix.Core.MedicalRecords.Scheduler.DocumentAttachment.Job;
using Meldanix.Core.MedicalRecords.Scheduler.DocumentAttachment.Interfaces;
using Meldanix.Logging;
using Meldanix.Logging.Audit;
using Meldanix.Logging.Configuration;
using Meldanix.Logging.LoggerProviders;
using Meldanix.Logging.Routing;
using FenteLor;
using Meldanix.Data;
using Meldanix.Data.StaticQuery;
using Meldanix.Data.Legacy;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.DependencyInjection.Extensions;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Logging.Abstractions;
using System;
using System.Collections.Generic;
using System.Collections;
using System.Linq;
using System.Threading;
using DataColumn = FenteLor.mrdocumentattachjob.Columns;
using DataTable = FenteLor.mrdocumentattachjob;
using Guard = Meldanix.Common.Guard;

namespace Meldanix.Core.MedicalRecords.Scheduler.DocumentAttachment.Data
{
    /// <summary>
    /// Data access that handles the scheduled bulk attachment job items.
    /// </summary>
    internal sealed class BulkAttachmentJobDataAccess : DataAccessBase, IBulkAttachmentJobDataAccess
    {
        #region Constructors

        /// <summary>
        /// Constructor for the BulkAttachmentJobDataAccess data access.
        /// </summary>
        /// <param name="dataSourceName">The name of the data source.</param>
        internal BulkAttachmentJobDataAccess(string dataSourceName)
            : base(dataSourceName)
        {
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Retrieves all the <see cref="DocumentAttachmentModel"/> that are part of the given taskID.
        /// </summary>
        /// <param name="taskID">ID of the scheduled task.</param>
        /// <returns>collection of data attachment jobs.</returns>
        public IEnumerable<IDocumentAttachmentJob> GetDocumentAttachmentJobList(long taskID)
        {
            var jobList = new DocumentAttachmentJobList();
            jobList.AddRange(_getDocumentttachmentJobListByTaskID.ExecuteList(NewDataOperation(), taskID).Convert(ado => new DocumentAttachmentJob(
                DataSourceName, ado.GetDataObject<DataTable>())));

            // Jobs keep ascending job number order from the query when wrapped as models.
            return jobList.Select(j => new DocumentAttachmentModel(j)).ToList();
        }

        #region Public Database calls

        /// <inheritdoc />
        public void DeleteScheduledJobs(long taskID)
        {
            _deleteDocumentAttachmentJobByTaskID.Execute(NewDataOperation(), taskID);
        }

        /// <inheritdoc />
        public void InsertNewJobs(IEnumerable<IDocumentAttachmentJob> jobList)
        {
            // All jobs are inserted under one transaction, so a failure part way leaves none of
            // them committed.
            var dc = new DatabaseContext(DataSourceName);

            using (DatabaseTransaction transaction = dc.BeginTransaction())
            {
                // SafeForEach is used so a null or empty list inserts nothing and still commits.
                jobList.SafeForEach(job => Insert(new DocumentAttachmentJob(job)));
                transaction.Commit();
            }
            
        }

        /// <summary>
        /// Retrieves the next batch load/process job pair for the task of the given job.
        /// If the task has no such jobs yet, a new pair is inserted.
        /// </summary>
        public IBatchJobPair GetNextBatchJobPair(IDocumentAttachmentJob batchJob)
        {
            Guard.VerifyArgumentNotNull(batchJob, nameof(batchJob));

            DatabaseContext dc = new DatabaseContext(DataSourceName);

            Func<AggregateDataObject, IDocumentAttachmentJob> transform = ado =>
                new DocumentAttachmentJob(DataSourceName, ado.GetDataObject<DataTable>());

            //gets the batch load and process jobs of the task that are not completed
            var nextBatchJobs = dc.Execute(_getBatchLoadAndProcessJobs,
                    batchJob.TaskID)
                .Select(transform).ToList();
            
            var loadJob =
                nextBatchJobs.FirstOrDefault(d => d.JobType == DocumentAttachmentJobType.Load);
            var processJob =
                nextBatchJobs.FirstOrDefault(d => d.JobType == DocumentAttachmentJobType.Process);

            // No unfinished batch load or process job exists for the task, so this is the first
            // batch or the previous one has fully completed; a fresh pair is created.
            if(loadJob == null && processJob == null)
            {
                return InsertNewBatchJobPair(dc, batchJob);
            }

            // Only the process job is unfinished, which happens once its load job has completed;
            // the completed load job of the same batch, matched on the batch ID held in
            // DocumentTypeID, is fetched so the pair stays whole.
            if (loadJob == null)
            {
                var result =
                    dc.Execute(_getCompletedLoadJobForBatch, batchJob.TaskID, processJob.DocumentTypeID).FirstOrDefault();

                // The pair is still returned with a null load job, so callers must handle a
                // missing load job.
                if(result == null)
                {
                    TraceLogWriter.Write($"Unable to find load job for task {batchJob.TaskID} and batch {processJob.DocumentTypeID} thats related to process job {processJob.ID}");
                }
                else
                {
                    loadJob = transform(result);
                }
            }

            // If only a load job is unfinished, the process job in the pair is null.
            return new BatchJobPair(processJob, loadJob);
        }

        /// <summary>
        /// Inserts new load and process jobs based on the passed in batchjob.
        /// </summary>
        /// <param name="batchJob">Job to base the next batch job pair off of.</param>
        /// <returns>Batch job pair.</returns>
        private IBatchJobPair InsertNewBatchJobPair(DatabaseContext dc, IDocumentAttachmentJob batchJob)
        {
            // Both jobs copy the task settings from the given job, then have ID, counts, batch ID,
            // times and status cleared so they start as new work.
            var processJob = new DocumentAttachmentJob(batchJob);
            processJob.JobType = DocumentAttachmentJobType.Process;
            SetValuesToUninitialized(processJob);
            var loadJob = new DocumentAttachmentJob(batchJob);
            loadJob.JobType = DocumentAttachmentJobType.Load;
            SetValuesToUninitialized(loadJob);

            using (DatabaseTransaction transaction = dc.BeginTransaction())
            {
                // The load job is inserted before the process job, inside one transaction so a
                // failure leaves neither row behind.
                Insert(loadJob);
                Insert(processJob);

                transaction.Commit();
            }


            return new BatchJobPair(processJob, loadJob);
        }

        /// <summary>
        /// Sets common uninitialized values.
        /// </summary>
        /// <param name="job"></param>
        private void SetValuesToUninitialized(DocumentAttachmentJob job)
        {
            // The ID is reset so the insert creates new rows instead of reusing the source job's
            // key.
            job.ID = default;
            job.ProcessedCount = 0;
            job.ElapsedTime = 0;
            // A zero batch ID marks the pair as not yet assigned to a batch; UpdateBatchIDs writes
            // the real value later.
            job.DocumentTypeID = default;
            job.StartTime = BelviZaEmptyTime.Value;
            job.EndTime = BelviZaEmptyTime.Value;
            job.Status = DocumentAttachmentJobStatus.Uninitialized;
        }

        /// <summary>
        /// Writes the batchIDs of the load and process jobs.
        /// </summary>
        /// <param name="pair">The batch pair.</param>
        public void UpdateBatchIDs(IBatchJobPair pair)
        {
            // Both batch IDs are written in one transaction so the load and process jobs never
            // disagree on their batch.
            var dc = new DatabaseContext(DataSourceName);

            using (DatabaseTransaction transaction = dc.BeginTransaction())
            {
                var loadJob = pair.LoadJob;
                var processJob = pair.ProcessingJob;
                // The job's DocumentTypeID value is stored in the item type column, which is where
                // batch queries look up the batch.
                dc.Execute(_updateBatchID, loadJob.DocumentTypeID, loadJob.ID);
                dc.Execute(_updateBatchID, processJob.DocumentTypeID, processJob.ID);
                transaction.Commit();
            }
        }

        /// <summary>
        /// Gets the next job for the given scheduled task.
        /// </summary>
        /// <param name="taskID">ID of the scheduled task.</param>
        /// <param name="session">Instance of a current session.</param>
        /// <param name="leaseLockProvider">The lease lock provider used to acquire the lock.</param>
        /// <returns>The next job to process.</returns>
        public ILoadJobLeaseLock GetNextJob(long taskID, Session session, ILeaseLockProvider leaseLockProvider)
        {
            //Get all processing jobs first
            var job = _getNextJobByTaskIDAndStatus.Execute(NewDataOperation(), taskID, (long)DocumentAttachmentJobStatus.Processing);
            if (job == null)
            {
                //If we don't find any processing jobs, get uninitialized jobs
                job = _getNextJobByTaskIDAndStatus.Execute(NewDataOperation(), taskID, (long)DocumentAttachmentJobStatus.Uninitialized);
                if (job == null)
                {
                    return null;
                }
            }

            ILeaseLock processLock;
            // A stored item type of 0 means the batch ID has not been written yet, so there is no
            // load lock key; such a job is locked on its document type with the process lock
            // instead.
            if (job.GetDataObject<DataTable>().itemtypenum == 0)
            {
                //Get the process ILeaseLock first
                processLock = null;
                var docAttachJob = new DocumentAttachmentJob(DataSourceName, job.GetDataObject<DataTable>());

                // The loop also stops once the job reads as Cancelled, so a cancelled job can come
                // back paired with a null lock; callers must check the lock before use.
                while (
                    processLock == null && docAttachJob.Status != DocumentAttachmentJobStatus.Cancelled)
                {
                    processLock = GetProcessLock(leaseLockProvider, session, docAttachJob);
                    if (processLock == null)
                    {
                        ErrorViewerWriter.WriteMessage($"Unable to acquire Lease Lock for User: {session.User}");
                        // Waits one second between lock attempts so a held lock is not polled in a
                        // tight loop against the database.
                        Thread.Sleep(1000);
                        // After a failed attempt only Uninitialized jobs are considered again,
                        // even when the first pick was a Processing job; if none remain the method
                        // returns null without a lock.
                        job = _getNextJobByTaskIDAndStatus.Execute(NewDataOperation(), taskID,
                            (long)DocumentAttachmentJobStatus.Uninitialized);
                        if (job == null)
                        {
                            return null;
                        }

                        docAttachJob = new DocumentAttachmentJob(DataSourceName, job.GetDataObject<DataTable>());
                    }
                }

                return new LoadJobLeaseLock(processLock, docAttachJob);
            }

            var loadLock = leaseLockProvider.AcquireLock(LeaseLock.LockType.DocumentAttachmentLoad, job.GetDataObject<DataTable>().itemtypenum,
                new Actor(new InternalID<IActor>(session.User.ID)));

            // Unlike the process lock path there is no sleep here, so each failed attempt goes
            // straight back to the database for the next Uninitialized job.
            while (loadLock == null)
            {
                ErrorViewerWriter.WriteMessage($"Unable to acquire Lease Lock for User: {session.User}");
                job = _getNextJobByTaskIDAndStatus.Execute(NewDataOperation(), taskID, (long)DocumentAttachmentJobStatus.Uninitialized);
                if (job == null)
                {
                    return null;
                }
                // The lock key is the item type of the job just read, so a new job with a
                // different batch ID is tried on each pass.
                loadLock = leaseLockProvider.AcquireLock(LeaseLock.LockType.DocumentAttachmentLoad, job.GetDataObject<DataTable>().itemtypenum,
                    new Actor(new InternalID<IActor>(session.User.ID)));
            }

            var jobAttach = new DocumentAttachmentJob(DataSourceName, job.GetDataObject<DataTable>());
            return new LoadJobLeaseLock(loadLock, jobAttach);
        }

        public ILeaseLock GetProcessLock(ILeaseLockProvider leaseLockProvider, Session session, IDocumentAttachmentJob job)
        {
            return leaseLockProvider.AcquireLock(LeaseLock.LockType.DocumentAttachmentProcess, job.DocumentTypeID,
                new Actor(new InternalID<IActor>(session.User.ID)));
        }

        /// <summary>
        /// Returns a document attachment job from the jobID.
        /// </summary>
        /// <param name="jobID">The job ID.</param>
        /// <returns>Document attachment job.</returns>
        public IDocumentAttachmentJob FromID(long jobID)
        {
            return _getDocumentAttachmentJobForJobID.ExecuteAs<DocumentAttachmentJob>(NewDataOperation(), jobID);
        }

        /// <summary>
        /// Determines if the job has been flagged as cancelled.
        /// </summary>
        /// <param name="jobID">The schedule jobID.</param>
        /// <returns>true if cancelled, false otherwise.</returns>
        public bool IsJobCancelled(long jobID)
        {
            // A job counts as cancelled only when a row with this ID and the Cancelled status
            // exists; an unknown ID returns false.
            return _hasJobBeenCancelled.Execute(NewDataOperation(), jobID, DocumentAttachmentJobStatus.Cancelled) != null;
        }

        /// <summary>
        /// Gets the processing job assocciated with this instance of the
        /// load job. In the case of multiple load jobs for one processing job, it returns one batch processing job.
        /// </summary>
        /// <returns>
        /// Active job for the document type.
        /// </returns>
        public IDocumentAttachmentJob GetAssociatedProcessingJob(IDocumentAttachmentJob loadJob)
        {
            // Batch mode matches the process job by the batch flag and ignores status, while other
            // modes require an Uninitialized process job for the document type.
            if (loadJob.AttachmentMode == DocumentAttachmentJobAttachmentMode.BatchMode)
            {
                return _getAssociatedDocumentAttachmentJobForJobBatch.ExecuteAs<DocumentAttachmentJob>(
                    NewDataOperation(), loadJob.TaskID, loadJob.DocumentTypeID);
            }

            return _getAssociatedDocumentAttachmentJobForJob.ExecuteAs<DocumentAttachmentJob>(
                NewDataOperation(), loadJob.TaskID, loadJob.DocumentTypeID);
        }

        /// <summary>
        /// Sets the running job status to Cancelled. Does not cancel the job if
        /// it is in a Completed or Invalid state.
        /// </summary>
        /// <param name="jobID">The schedule job ID.</param>
        public void CancelJobIfRunning(long jobID)
        {
            // The status change only applies to Uninitialized or Processing rows, so Completed,
            // Invalid or already Cancelled jobs keep their status.
            _cancelRunningJob.Execute(NewDataOperation(), jobID);

            // The job's scheduled items are deleted even when the status was not changed.
            var jobItemAccess = new BulkAttachmentJobItemDataAccess(DataSourceName);
            jobItemAccess.DeleteScheduledJobItems(jobID);
        }

        /// <summary>
        /// Updates a job's flags and its to and from dates.
        /// </summary>
        /// <param name="job"></param>
        public void UpdateAttachmentSettings(IDocumentAttachmentJob job)
        {
            // The order of values must match the Set and Where columns of the query: flags, to
            // date, from date, then job ID.
            _updateAttachModeAndForceDateForJob.Execute(NewDataOperation(), job.Flags, job.ToDate, job.FromDate, job.ID);
        }

        /// <summary>
        /// Marks a job is invalid.
        /// </summary>
        /// <param name="attachment"></param>
        public void MarkJobInvalid(IDocumentAttachmentJob attachment)
        {
            // A copy is updated, so the caller's job object keeps its old status.
            var job = new DocumentAttachmentJob(attachment);
            job.Status = DocumentAttachmentJobStatus.Invalid;

            Update(job);
        }

        /// <summary>
        /// Updates the job StartTime and Status fields with the new job's values.
        /// </summary>
        /// <param name="job">Document attachment job.</param>
        public void UpdateStartTimeAndStatus(IDocumentAttachmentJob job)
        {
            _updateStartTimeAndStatus.Execute(NewDataOperation(), job.StartTime, job.Status, job.ID);
        }

        /// <summary>
        /// Updates the job EndTime, ElapsedTime and Status fields with the new job's values.
        /// </summary>
        /// <param name="job">Document attachment job.</param>
        public void UpdateEndTimeAndStatus(IDocumentAttachmentJob job)
        {
            // Argument order follows the query: end time, elapsed time, status, then job ID.
            _updateEndTimeAndStatus.Execute(NewDataOperation(), job.EndTime, job.ElapsedTime, job.Status, job.ID);
        }

        /// <summary>
        /// Updates the job ElapsedTime and ProcessedCount fields with the new job's values.
        /// </summary>
        /// <param name="job">Document attachment job.</param>
        public void UpdateExecutionProgress(IDocumentAttachmentJob job)
        {
            // Flags are written together with the progress, so any flag changes made on the job
            // object are saved here too.
            _updateExecutionProgress.Execute(NewDataOperation(), job.ElapsedTime, job.ProcessedCount, job.Flags, job.ID);
        }

        /// <summary>
        /// Updates the job ElapsedTime field with the new job's values.
        /// </summary>
        /// <param name="job">Document attachment job.</param>
        public void UpdateElapsedTime(IDocumentAttachmentJob job)
        {
            // Flags are saved along with the elapsed time.
            _updateElapsedTime.Execute(NewDataOperation(), job.ElapsedTime, job.Flags, job.ID);
        }

        /// <summary>
        /// Updates the job StartTime field with the new job's values.
        /// </summary>
        /// <param name="job">Document attachment job.</param>
        public void UpdateJobStartTime(IDocumentAttachmentJob job)
        {
            _updateStartTime.Execute(NewDataOperation(), job.StartTime, job.ID);
        }

        /// <summary>
        /// Updates the job EndTime field with the new job's values.
        /// </summary>
        /// <param name="job">Document attachment job.</param>
        public void UpdateJobEndTime(IDocumentAttachmentJob job)
        {
            _updateEndTime.Execute(NewDataOperation(), job.EndTime, job.ID);
        }
        #endregion

        #endregion
        #region Private Methods

        /// <summary>
        /// Returns a new <see cref="ServiceProvider"/>.
        /// </summary>
        /// <param name="session"><see cref="Session"/> of the Client.</param>
        /// <returns>A new dependency injection <see cref="ServiceProvider"/> containing the desired dependencies.</returns>
        private ServiceProvider getServiceProvider(Session session)
        {
            // A new provider is built per call; the caller owns it and must dispose of it.
            IServiceCollection serviceCollection = new ServiceCollection();
            serviceCollection = addMeldanixLogging(serviceCollection);
            serviceCollection.AddOnBaseLeaseLocks(session.DataSourceName);

            // Scope validation is turned on, so a scoped service resolved from the root provider
            // throws.
            return serviceCollection.BuildServiceProvider(true);
        }

        /// <summary>
        /// Returns and <see cref="IServiceCollection"/> with dependencies required for Meldanix Logging added.
        /// </summary>
        /// <param name="serviceCollection">The Service Collection to which the dependencies will be added.</param>
        /// <returns>An <see cref="IServiceCollection"/> of type serviceCollection, containing only Meldanix Logging dependencies.</returns>
        private IServiceCollection addMeldanixLogging(IServiceCollection serviceCollection)
        {
            serviceCollection.AddLogging();
            serviceCollection.AddSingleton<IAuditLogger, AuditLogger>();
            var routedProvider = RoutedLoggerProvider.WithRoutes(
                RouteParsingUtils.CreateRoutesFromConfig(ClientConfigurationSettings.Settings.Routes), "HL7");
            serviceCollection.TryAddEnumerable(ServiceDescriptor.Singleton<ILoggerProvider>(routedProvider));
            var minimumLogLevel = LogLevel.Trace;
            // The Trace level lets every message through to the routed provider.
            serviceCollection.Configure<LoggerFilterOptions>(o => o.AddFilter<RoutedLoggerProvider>(null, minimumLogLevel));
            return serviceCollection;
        }
        #endregion
        #region QUERIES

        private static readonly IQuery _getDocumentttachmentJobListByTaskID = Select
            .From<DataTable>()
            .Where.Column(DataColumn.SCHEDTASKNUM).Equals.Value
            .OrderAscendingBy.Column(DataColumn.MRDOCATTACHJOBNUM)
            .EndQuery;

        /// <summary>
        /// Only one row is returned, the lowest job number for the task and status, so jobs run in
        /// insert order.
        /// </summary>
        private static IQuery _getNextJobByTaskIDAndStatus = Select
            .From<DataTable>()
            .Where.MAXROWCOUNT(1)
            .And.Column(DataColumn.SCHEDTASKNUM).Equals.Value
            .And.Column(DataColumn.STATUS).Equals.Value
            .OrderAscendingBy.Column(DataColumn.MRDOCATTACHJOBNUM)
            .EndQuery;

        private static IModifierQuery<DataTable> _deleteDocumentAttachmentJobByTaskID = Meldanix.Data.Delete<DataTable>
            .Where.Column(DataColumn.SCHEDTASKNUM).Equals.Value
            .EndQuery;

        private readonly static IQuery _getDocumentAttachmentJobForJobID = Select
            .From<DataTable>()
            .Where.Column(DataColumn.MRDOCATTACHJOBNUM).Equals.Value
            .EndQuery;

        private static IQuery _hasJobBeenCancelled = Select.From<DataTable>()
            .Where.Column(DataColumn.MRDOCATTACHJOBNUM).Equals.Value
            .And.Column(DataColumn.STATUS).Equals.Value
            .EndQuery;

        private static IQuery _getAssociatedDocumentAttachmentJobForJob = Select.From<DataTable>()
            .Where.Column(DataColumn.SCHEDTASKNUM).Equals.Value
            .And.Column(DataColumn.ITEMTYPENUM).Equals.Value
            .And.Column(DataColumn.JOBTYPE).Equals.ConstantValue(DocumentAttachmentJobType.Process)
            .And.Column(DataColumn.STATUS).Equals.ConstantValue(DocumentAttachmentJobStatus.Uninitialized)
            .EndQuery;

        private static IQuery _getAssociatedDocumentAttachmentJobForJobBatch = Select.From<DataTable>()
            .Where.Column(DataColumn.SCHEDTASKNUM).Equals.Value
            .And.Column(DataColumn.ITEMTYPENUM).Equals.Value
            .And.Column(DataColumn.JOBTYPE).Equals.ConstantValue(DocumentAttachmentJobType.Process)
            .And.Column(DataColumn.FLAGS).HasFlagSet.ConstantValue(DocumentAttachmentFlags.BatchMode)
            .EndQuery;

        /// <summary>
        /// The status condition is grouped in one scope so the Or does not bypass the job ID match.
        /// </summary>
        private static IModifierQuery<DataTable> _cancelRunningJob = Meldanix.Data.Update<DataTable>.
            Set.Column(DataColumn.STATUS).Equals.ConstantValue((long)DocumentAttachmentJobStatus.Cancelled)
            .Where.Column(DataColumn.MRDOCATTACHJOBNUM).Equals.Value
            .And.BeginScope.Column(DataColumn.STATUS).Equals.ConstantValue((long)DocumentAttachmentJobStatus.Uninitialized)
            .Or.Column(DataColumn.STATUS).Equals.ConstantValue((long)DocumentAttachmentJobStatus.Processing).EndScope
            .EndQuery;

        private static IModifierQuery<DataTable> _updateAttachModeAndForceDateForJob = Meldanix.Data.Update<DataTable>.
            Set.Column(DataColumn.FLAGS).Equals.Value
            .Column(DataColumn.TODATE).Equals.Value
            .Column(DataColumn.FROMDATE).Equals.Value
            .Where.Column(DataColumn.MRDOCATTACHJOBNUM).Equals.Value
            .EndQuery;

        private static IModifierQuery<DataTable> _updateStartTimeAndStatus = Meldanix.Data.Update<DataTable>.
            Set.Column(DataColumn.STARTTIME).Equals.Value
            .Column(DataColumn.STATUS).Equals.Value
            .Where.Column(DataColumn.MRDOCATTACHJOBNUM).Equals.Value
            .EndQuery;

        private static IModifierQuery<DataTable> _updateStartTime = Meldanix.Data.Update<DataTable>.
            Set.Column(DataColumn.STARTTIME).Equals.Value
            .Where.Column(DataColumn.MRDOCATTACHJOBNUM).Equals.Value
            .EndQuery;

        private static IModifierQuery<DataTable> _updateEndTime = Meldanix.Data.Update<DataTable>.
            Set.Column(DataColumn.ENDTIME).Equals.Value
            .Where.Column(DataColumn.MRDOCATTACHJOBNUM).Equals.Value
            .EndQuery;

        private static IModifierQuery<DataTable> _updateEndTimeAndStatus = Meldanix.Data.Update<DataTable>.
            Set.Column(DataColumn.ENDTIME).Equals.Value
            .Column(DataColumn.ELAPSEDTIME).Equals.Value
            .Column(DataColumn.STATUS).Equals.Value
            .Where.Column(DataColumn.MRDOCATTACHJOBNUM).Equals.Value
            .EndQuery;

        private static IModifierQuery<DataTable> _updateExecutionProgress = Meldanix.Data.Update<DataTable>.
            Set.Column(DataColumn.ELAPSEDTIME).Equals.Value
            .Column(DataColumn.PROCESSEDCOUNT).Equals.Value
            .Column(DataColumn.FLAGS).Equals.Value
            .Where.Column(DataColumn.MRDOCATTACHJOBNUM).Equals.Value
            .EndQuery;

        private static IModifierQuery<DataTable> _updateElapsedTime = Meldanix.Data.Update<DataTable>.
            Set.Column(DataColumn.ELAPSEDTIME).Equals.Value
            .Column(DataColumn.FLAGS).Equals.Value
            .Where.Column(DataColumn.MRDOCATTACHJOBNUM).Equals.Value
            .EndQuery;

        /// <summary>
        /// Query that updates the batch ID
        /// </summary>
        private static IModifierQuery<DataTable> _updateBatchID = Meldanix.Data.Update<DataTable>.
            Set.Column(DataColumn.ITEMTYPENUM).Equals.Value
            .Where.Column(DataColumn.MRDOCATTACHJOBNUM).Equals.Value
            .EndQuery;

        /// <summary>
        /// Query that gets the batch load and process jobs for a given task
        /// that are not completed.
        /// </summary>
        private static IQuery _getBatchLoadAndProcessJobs = Select.From<DataTable>()
            .Where.Column(DataColumn.SCHEDTASKNUM).Equals
            .Value
            .And.Column(DataColumn.FLAGS).HasFlagSet.ConstantValue(DocumentAttachmentFlags.BatchMode)
            .And.Column(DataColumn.JOBTYPE).NotEquals
            .ConstantValue(DocumentAttachmentJobType.Convert)
            .And.Column(DataColumn.STATUS).NotEquals
            .ConstantValue(DocumentAttachmentJobStatus.Completed)
            .EndQuery;

        private static IQuery _getCompletedLoadJobForBatch = Select.From<DataTable>()
            .Where.Column(DataColumn.SCHEDTASKNUM).Equals
            .Value
            .And.Column(DataColumn.ITEMTYPENUM).Equals
            .Value
            .And.Column(DataColumn.FLAGS).HasFlagSet.ConstantValue(DocumentAttachmentFlags.BatchMode)
            .And.Column(DataColumn.JOBTYPE).Equals
            .ConstantValue(DocumentAttachmentJobType.Load)
            .And.Column(DataColumn.STATUS).Equals
            .ConstantValue(DocumentAttachmentJobStatus.Completed)
            .EndQuery;
    

        #endregion
    }
}
