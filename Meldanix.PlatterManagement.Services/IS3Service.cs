/*
 * Defines the S3 management operations available to callers: browsing providers, buckets and their
 * disk groups, inspecting and aborting multipart uploads, and listing pending uploads. Analysis
 * calls queue a job for a disk group over a date range, list active jobs and history, read the
 * state of one job, and cancel or requeue jobs. Bad files are listed as to-repair or repaired,
 * traced to their item numbers, and marked repaired by a user. List results return an ElementList
 * plus either an entry-limit flag or a real total count.
 */
using Meldanix.Common.Core.Model.PlatterManagement;
using Meldanix.PlatterManagement.DataAccess;
using Meldanix.PlatterManagement.DataAccess.Interfaces;
using Meldanix.PlatterManagement.DataObjects;
using Meldanix.Types;
using System;
using System.Collections.Generic;

namespace Meldanix.PlatterManagement.Services
{
    public interface IS3Service
    {
        void GetProviders(out ElementList providers);

        void GetBucketsByProvider(long providerNum, out ElementList buckets);

        void GetBucketDetails(long bucketNum, out Element bucketDetails, out ElementList diskGroups);

        void GetBucketMultipartUploads(long bucketNum, DateTime initiatedRangeStart, DateTime initiatedRangeEnd,
            out ElementList multipartUploads, out bool entryLimitReached);

        void GetUploadParts(long bucketNum, string key, string uploadID, out ElementList uploadParts);

        /// <summary>
        /// An upload is identified by bucket, object key and upload id, the same three values
        /// GetUploadParts reads.
        /// </summary>
        void AbortOrphanedMultipartUpload(long bucketNum, string key, string uploadID);

        void GetPendingUploads(long diskGroupNum, DateTime timeQueuedRangeStart, DateTime timeQueuedRangeEnd, out ElementList pendingUploads, out bool entryLimitReached);

        public void GetS3DiskGroups(out ElementList diskGroups);

        public void GetS3DiskGroupsForAnalysis(out ElementList diskGroups);

        public void QueueS3AnalysisJob(long diskgroupnum, DateTime startDate, DateTime endDate, S3AnalysisType analysisType);

        public void GetHistoryEntries(S3AnalysisHistoryFilterModel parameters, out ElementList historyEntries, out long historyEntriesRealCount); 

        public void GetActiveAnalysisJobs(long diskGroupNum, S3AnalysisJobProcessingStatus status, DateTime dateAnalyzed,
            out ElementList activeJobs, out long realCount);

        void GetAnalysisJobProcessingState(long jobNum, out Element jobState);

        /// <summary>
        /// cancelled reports the outcome, while RequeueS3AnalysisJobs reports nothing back.
        /// </summary>
        void CancelS3AnalysisJobs(IEnumerable<long> jobNums, out bool cancelled);
        void RequeueS3AnalysisJobs(IEnumerable<long> jobNums);

        public void GetFilesToRepair(long diskGroupNum, S3BadFileType errorType, DateTime fromDate, DateTime toDate, out ElementList results, out long realCount);

        /// <summary>
        /// Unlike the data access form, this one has no user-name callback parameter.
        /// </summary>
        public void GetFilesRepaired(long diskGroupNum, S3BadFileType errorType, DateTime fromDate, DateTime toDate, out ElementList results, out long realCount);

        public void GetItemnumsForFile(long fileNum, out ElementList itemnums);

        public void MarkBadS3FileRepaired(long fileNum, long userNum);
    }
}
