using System;
using System.Linq;
using Meldanix;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Core.Healthcare;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Data.StaticQuery;
using Meldanix.Logging;
using Meldanix.Logging.Audit;
using FenteLor;
using System.Collections.Generic;
using BRARENEX.Interop.LeaseLocks.LeaseLock;
using Meldanix.Common.Core.MedicalRecords.DocumentAttachment;
using Meldanix.Core.MedicalRecords.Scheduler.DocumentAttachment.Interfaces;
using Meldanix.Core.MedicalRecords.Scheduler.DocumentAttachment.Job;

namespace Meldanix.Core.MedicalRecords.Scheduler.DocumentAttachment.Data
{
    /// <summary>
    ///     Describes the access pattern for a document attachment job object
    /// </summary>
    internal interface IBulkAttachmentJobDataAccess
    {

        /// <summary>
        /// Returns a collection of jobs which need to be executed by the specified task.
        /// </summary>
        /// <param name="taskID">The id of the task who's jobs are to be returned</param>
        /// <returns></returns>
        IEnumerable<IDocumentAttachmentJob> GetDocumentAttachmentJobList(long taskID);

        /// <summary>
        ///     Deletes all current jobs pending from the given queue ID
        /// </summary>
        /// <param name="taskID"></param>
        void DeleteScheduledJobs(long taskID);

        /// <summary>
        ///     Inserts a document attachment task and it's related document IDs.  This has severe performance ramifications if
        ///     used
        ///     to insert a large amount of documents, so not terribly well suited for import return type tasks.
        /// </summary>
        /// <param name="jobList"></param>
        /// <remarks>Per SQL 2005 requirements, you can have a maximum of 65535 bound arguments in your stored procedure.  Therefore this method while optimized for performance, does not perform an aggregation column consolidation.</remarks>
        void InsertNewJobs(IEnumerable<IDocumentAttachmentJob> jobList);

        /// <summary>
        /// Gets the next Load and Process job pair.
        /// </summary>
        /// <param name="job"></param>
        /// <returns></returns>
        IBatchJobPair GetNextBatchJobPair(IDocumentAttachmentJob job);

        /// <summary>
        ///     Updates the StarParsedQueue items related to the given JobID.
        ///     Typed as an update system as opposed to an insert because it's the jobs which create the batches and set
        ///     the statuses, not the ParsedQueues.
        /// </summary>
        /// <param name="pair"></param>
        /// <returns></returns>
        void UpdateBatchIDs(IBatchJobPair pair);

        /// <summary>
        /// Gets the next job which is to be executed by the given task ID
        /// </summary>
        /// <remarks>
        /// In progress jobs
        /// </remarks>
        /// <param name="taskID"></param>
        /// <param name="session"></param>
        /// <param name="leaseLockProvider"></param>
        /// <returns></returns>
        ILoadJobLeaseLock GetNextJob(long taskID, Meldanix.Core.Session session, ILeaseLockProvider leaseLockProvider);

        /// <summary>
        /// retrieves the lockk for an active procss job or creates the requested process jobif it did not exist
        /// </summary>
        /// <param name="leaseLockProvider"></param>
        /// <param name="session"></param>
        /// <param name="job"></param>
        /// <returns></returns>
        ILeaseLock GetProcessLock(ILeaseLockProvider leaseLockProvider, Meldanix.Core.Session session, IDocumentAttachmentJob job);

        /// <summary>
        /// Retrieves a job from the database with the corresponding ID.
        /// </summary>
        /// <param name="jobID"></param>
        /// <returns></returns>
        IDocumentAttachmentJob FromID(long jobID);

        /// <summary>
        ///     Determines whether or not a job has been cancelled
        /// </summary>
        /// <param name="jobID"></param>
        bool IsJobCancelled(long jobID);

        /// <summary>
        /// Gets the associated process job given a specific load job
        /// </summary>
        IDocumentAttachmentJob GetAssociatedProcessingJob(IDocumentAttachmentJob loadJob);

        /// <summary>
        ///     Cancels a job
        /// </summary>
        void CancelJobIfRunning(long jobID);

        /// <summary>
        /// Updates the non-execution/status fields which determine the attachment behavior for the supplied job.
        /// </summary>
        /// <param name="job"></param>
        void UpdateAttachmentSettings(IDocumentAttachmentJob job);

        /// <summary>
        /// Marks a job as invalid.
        /// </summary>
        /// <param name="attachment"></param>
        /// <remarks>
        /// Called prior to "end" because it must occur in the same transaction as the completed method, but only in these very circumstances.
        /// </remarks>
        void MarkJobInvalid(IDocumentAttachmentJob attachment);

        /// <summary>
        ///     Updates the start time for the job, as well as setting the status to "in progress"
        /// </summary>
        /// <param name="job"></param>
        void UpdateStartTimeAndStatus(IDocumentAttachmentJob job);

        /// <summary>
        ///     Updates the end time for the job, as well as setting the status to "complete"
        /// </summary>
        /// <param name="job"></param>
        void UpdateEndTimeAndStatus(IDocumentAttachmentJob job);

        /// <summary>
        ///     Updates the complete count and percent complete indicators for the given progress
        /// </summary>
        /// <param name="job"></param>
        /// <returns></returns>
        void UpdateExecutionProgress(IDocumentAttachmentJob job);

        /// <summary>
        ///     Updates the execution time for the given job.
        /// </summary>
        /// <param name="job"></param>
        void UpdateElapsedTime(IDocumentAttachmentJob job);

        /// <summary>
        /// Sets only the start time, without changing the job status; UpdateStartTimeAndStatus also
        /// sets the status.
        /// </summary>
        void UpdateJobStartTime(IDocumentAttachmentJob job);

        /// <summary>
        /// Sets only the end time, without changing the job status; UpdateEndTimeAndStatus also
        /// marks the job complete.
        /// </summary>
        void UpdateJobEndTime(IDocumentAttachmentJob job);
    }
}
