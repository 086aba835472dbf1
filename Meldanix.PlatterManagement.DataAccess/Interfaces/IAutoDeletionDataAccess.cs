/*
 * Declares the data-access contract for automatic platter deletion. It covers reading deletion
 * rules and task configuration, finding active or closable physical platters within
 * logical-platter ranges, creating and querying deletion jobs, moving jobs between states, and
 * reading job history. Each state change is its own operation, keyed by job number and the acting
 * user number, and returns a bool.
 */
using System;
using System.Collections.Generic;
using Meldanix.Common.Core.Model.PlatterManagement;
using Meldanix.Common.Core.Scheduler;
using Meldanix.Common.Core.Scheduler.PlatterManagement;
using Meldanix.PlatterManagement.DataObjects;
using FenteLor;

namespace Meldanix.PlatterManagement.DataAccess.Interfaces
{
    public interface IAutoDeletionDataAccess
    {
        List<AutoDeletionRuleConfiguration> GetRulesByDiskGroupCopy();
        /// <summary>
        /// The range is a disk group plus a start and end logical platter number, and a physical
        /// platter number selects which copy is returned.
        /// </summary>
        List<PhysicalPlatter> GetActivePhysicalPlattersInRange(long diskgroup, long logicalplatterstart, long logicalplatterend, long physicalplatter);
        List<AutoDeletionJob> GetAutoDeletionJobsForLogicalPlatter(long diskgroupnum, long logicalplatternum);
        AutoDeletionJob GetAutoDeletionJobForPhysicalPlatter(long diskgroupnum, long logicalplatternum, long physicalplatternum);
        /// <summary>
        /// The result is an IDisposableResults wrapper, so the caller owns the resources behind it
        /// and should dispose it once it has finished reading HasAnyResults, First or Results.
        /// </summary>
        IDisposableResults<itemdatapage> GetAllUniqueDocumentFilesOnPlatter(long diskgroup, long logicalplatter);
        /// <summary>
        /// Each detailed query pairs a job with three strings. The four variants differ only in
        /// filtering: by job state, by no filter, or by job state or no filter within one disk
        /// group's volume range.
        /// </summary>
        IEnumerable<Tuple<AutoDeletionJob, string, string, string>> GetDetailedAutoDeletionJobsByJobState(AutoDeletionJobState state);
        IEnumerable<Tuple<AutoDeletionJob, string, string, string>> GetAllDetailedAutoDeletionJobs();
        IEnumerable<Tuple<AutoDeletionJob, string, string, string>> GetDetailedAutoDeletionJobsByJobStateForLP(AutoDeletionJobState state, long diskGroupNum, long volumeRangeStart, long volumeRangeEnd);
        IEnumerable<Tuple<AutoDeletionJob, string, string, string>> GetAllDetailedAutoDeletionJobsForLP(long diskGroupNum, long volumeRangeStart, long volumeRangeEnd);
        /// <summary>
        /// History queries return the same shape of tuple as the job queries, pairing each history
        /// record with three strings, either for the latest entries or for a logical-platter range.
        /// </summary>
        IEnumerable<Tuple<AutoDeletionJobHistory, string, string, string>> GetLatestAutoDeletionJobHistory();
        IEnumerable<Tuple<AutoDeletionJobHistory, string, string, string>> GetAutoDeletionJobHistoryForLP(long diskgroupnum, long logicalplatterstart, long logicalplatterend);
        AutoDeletionJob GetJob(AutoDeletionJob job);
        /// <summary>
        /// This looks a job up by number alone, unlike GetJob, which takes a whole job object.
        /// </summary>
        AutoDeletionJob GetValidAutoDeletionJobByJobNumber(long autodeljobnum);
        IEnumerable<AutoDeletionJob> GetRunnableAutoDeletionJobs();
        bool UpdateAutoDeletionJobAndHistory(AutoDeletionJob job);
        AutoDeletionTaskConfiguration GetAutoDeletionTaskConfiguration(long taskID);
        bool UpdateFailedJob(AutoDeletionJob job);
        /// <summary>
        /// Of these transitions, only hold takes both a reason and a release date and only deny
        /// takes a reason. Approve, reset-from-deny and release-hold need just the job and user
        /// numbers.
        /// </summary>
        bool ApproveAutoDeletionJob(long jobID, long usernum);
        bool HoldAutoDeletionJob(long jobID, long modifiedByUsernum, string reason, DateTime releaseDate);
        bool DenyAutoDeletionJob(long jobID, long usernum, string reason);
        bool ResetAutoDeletionJobFromDeny(long jobID, long usernum);
        bool ReleaseAutoDeletionJobHold(long jobID, long usernum);
        /// <summary>
        /// Works across all held jobs against one time, rather than per job, and returns a long
        /// instead of the per-job bool.
        /// </summary>
        long ReleaseJobHoldsIfReleaseTimeMet(DateTime releaseTime);
        /// <summary>
        /// These two operations address one physical platter through the full disk group, logical
        /// and physical number triple.
        /// </summary>
        bool MarkPlatterAsDeleted(long diskgroup, long logicalplatter, long physicalplatter);
        bool RemovePlatterFromDeleteQueue(long diskgroup, long logicalplatter, long physicalplatter);
        bool SetAutoDeletionTaskConfiguration(long taskID, ISchedulerTaskConfiguration taskConfig);
        bool DeleteAutoDeletionTaskConfiguration(long taskID);
        List<PhysicalPlatter> GetActivePhysicalPlatters(long diskgroupnum, long logicalplatternum);
        /// <summary>
        /// closedTime is the cutoff date, applied within the given logical-platter range and
        /// physical platter number.
        /// </summary>
        List<PhysicalPlatter> GetClosablePlattersBeforeDate(long diskgroupnum, long logicalplatternumstart, long logicalplatternumend, long physicalplatternum, DateTime closedTime);
        long GetActivePhysicalPlattersCount(long diskgroup, long logicalplatter);
        bool InsertAutoDeletionJob(AutoDeletionJob job);
        IEnumerable<PhysicalPlatter> GetPhysicalPlattersOnDeleteQueue();
        /// <summary>
        /// A caller can use this existence check before CreateDeletionJobForPlatterOnDeleteQueue,
        /// for platters listed by GetPhysicalPlattersOnDeleteQueue.
        /// </summary>
        bool AutoDeletionJobExistsForPhysicalPlatter(PhysicalPlatter platter);
        bool CreateDeletionJobForPlatterOnDeleteQueue(PhysicalPlatter platter);
        /// <summary>
        /// The two overloads check either one physical platter or a whole logical platter given by
        /// disk group and logical numbers.
        /// </summary>
        bool VolumeHasPendingEncryptionMigrationJob(PhysicalPlatter platter);
        bool VolumeHasPendingEncryptionMigrationJob(long diskgroupnum, long logicalplatternum);
        bool FilesReferencingPlatter(PhysicalPlatter platter);
        long FileCountOnPlatter(long diskgroupnum, long logicalplatternum);
        long GetRunnablePlatterDeletionJobCount();
        long GetCountNonQueuedDeletionInfinitePlatters(long diskgroupnum, long logicalplatternum);
        /// <summary>
        /// Takes any set of history numbers and returns each matching model paired with one string.
        /// </summary>
        List<Tuple<AutoDeletionJobHistoryModel, string>> GetAutoDeletionJobHistoryModelsWithLastUsedDriveByIDs(IEnumerable<long> historyNums);
    }
}
