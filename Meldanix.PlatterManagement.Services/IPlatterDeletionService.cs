/*
 * Defines automatic platter deletion job operations: listing jobs by state and listing history,
 * both filtered by disk group and volume range. A job moves through approval, denial with a
 * reason, hold with a reason and release date, reset from denied, and release, and each of these
 * reports through jobInState whether the job could take the change. An ad hoc job is created for a
 * single disk group volume and copy, and can be run directly with cancellation, file progress and
 * a parallelism value.
 */
using Meldanix.Types;
using System;
using Meldanix.PlatterManagement.DataAccess;
using Meldanix.Common.Core.Model.PlatterManagement;
using System.Threading;

namespace Meldanix.PlatterManagement.Services
{
    public interface IPlatterDeletionService
    {
        void GetAutoDeletionJobs(AutoDeletionJobState autoDeletionJobState, long entryLimit, long diskGroupNum, long volumeRangeStart, long volumeRangeEnd,
            out ElementList autoDeletionJobs, out bool entryLimitReached);

        void GetAutoDeletionJobHistory(long diskGroupNum, long volumeRangeStart, long volumeRangeEnd, long entryLimit,
            out ElementList autoDeletionJobHistoryItems, out bool entryLimitReached);

        void StartProcessJobAdHoc(CancellationToken cancellation, System.IProgress<PlatterManagementFileProgress> progress, long autoDeletionJobNum,
            long parallelism, out bool jobSuccessful);

        void ApproveAutoDeletionJob(long autoDeletionJobNum, out bool jobInState);

        void DenyAutoDeletionJob(long autoDeletionJobNum, string reason, out bool jobInState);

        void HoldAutoDeletionJob(long autoDeletionJobNum, string reason, DateTime releaseDate, out bool jobInState);

        void ResetAutoDeletionJobFromDenied(long autoDeletionJobNum, out bool jobInState);

        void ReleaseAutoDeletionJobHold(long autoDeletionJobNum, out bool jobInState);

        void CreateAdHocAutoDeletionJob(long diskGroupNum, long volumeNum, long copyNum, out AutoDeletionJobCreationResult result, out long autoDeletionJobNum);

        /// <summary>
        /// The history numbers arrive as one string rather than as a list.
        /// </summary>
        void GeneratePlatterDeletionReport(string autoDeletionHistoryNums, out long reportNum);
    }
}
