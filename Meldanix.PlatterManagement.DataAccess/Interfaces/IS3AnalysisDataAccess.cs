/*
 * Defines the storage operations behind S3 analysis jobs: queuing jobs, fetching them by
 * processing stage, updating status, heartbeat and last error, and moving a job into history. A
 * job is split into chunks that cover a date range within a disk group; the chunk methods insert
 * chunks, list incomplete ones, record per-chunk counts and roll those counts up into job totals.
 * Files marked bad during a job are stored against that job, then listed, marked repaired or
 * removed. Listing methods return an ElementList together with a separate total row count.
 */
using System;
using System.Collections.Generic;
using Meldanix.Common.Core.Model.PlatterManagement;
using Meldanix.PlatterManagement.DataObjects;
using Meldanix.Types;

namespace Meldanix.PlatterManagement.DataAccess.Interfaces
{
    public interface IS3AnalysisDataAccess
    {
        /// <summary>
        /// The tuple pairs the rows with totalRows, a count kept apart from the table's own length.
        /// </summary>
        public (ElementList table, long totalRows) GetAllActiveJobs(long diskGroupNum, S3AnalysisJobProcessingStatus status, DateTime dateAnalyzed);

        public List<S3AnalysisJob> GetAllJobsNeedingPreparation();

        public List<S3AnalysisJob>  GetAllJobsNeedingProcessing();

        public List<S3AnalysisJob>  GetAllJobsNeedingCleanup();

        public void UpdateProcessingStatus(long jobNum, S3AnalysisJobProcessingStatus newStatus);
        public void UpdateJobCompletion(long jobNum, S3AnalysisJobCompletionStatus status);

        public void UpdateJobHeartbeat(long jobNum);

        public void UpdateJobStatusAndHeartbeat(long jobNum);

        public void UpdateJobLastError(long jobNum, string error);

        public void QueueS3AnalysisJob(S3AnalysisJob job);

        public void QueueS3AnalysisJobWithPreassignedMaxNumKey(S3AnalysisJob job);

        public S3AnalysisJobHistory GetHistoryEntryForJobNum(long jobNum);

        public S3AnalysisJob GetS3AnalysisJobByJobNum(long jobNum);

        public S3AnalysisJob RefreshJob(S3AnalysisJob job);

        public List<S3AnalysisJob> GetActiveJobsForDiskGroup(long diskGroupNum);

        public bool CancelJobs(IEnumerable<long> jobNums);

        public void RequeueJobs(IEnumerable<long> jobNums);

        public S3AnalysisJobChunk Refresh(S3AnalysisJobChunk chunk);

        public void InsertChunk(S3AnalysisJobChunk chunk);

        /// <summary>
        /// The nullable result means there may be no chunk end to report for the job.
        /// </summary>
        public DateTime? GetLastChunkEnd(long jobNum);

        public FileObject2 GetFirstFileFromDateTimeOnward(DateTime dateTime, long diskGroupNum);

        public List<S3AnalysisJobChunk> GetIncompleteChunksForJob(long jobNum);

        public void UpdateChunkStatus(long chunkNum, S3AnalysisChunkStatus status);

        public void CompleteChunk(long chunkNum, long filesProcessed, long badFilesFound, long kbytesDownloaded, long missingChecksums);

        public JobTotals GetJobTotalsFromChunks(long jobNum);

        public DateTime? GetLastDatestoredForChunk(long diskGroupNum, DateTime chunkStart, int chunkSize);

        public List<S3AnalysisChunkStatus> GetChunksStatusesForJob(long jobNum);

        /// <summary>
        /// The parameter names describe a half-open range, start inclusive and end exclusive, so a
        /// chunk ending at T and the next chunk starting at T do not overlap.
        /// </summary>
        public List<FileObject2> GetFilesInChunk(long diskGroupNum, DateTime chunkStartIncl, DateTime chunkEndExcl);

        public void InsertOrUpdateBadFile(long jobNum, long fileNum, S3BadFileType errorType, string error);

        public void RemoveBadFile(long fileNum);

        /// <summary>
        /// Both bounds are nullable and come back together as one tuple.
        /// </summary>
        public (DateTime? minDate, DateTime? maxDate) GetMinAndMaxDateStoredByDiskGroup(long diskgroupnum);

        public bool HasFilesOnDay(long diskGroupNum, DateTime day);

        public (ElementList table, long totalRows) GetFilesToRepair(long diskGroupNum, S3BadFileType errorType, DateTime fromDate, DateTime toDate);


        /// <summary>
        /// repairUserNameCallback turns a user number into the name shown for each repaired file,
        /// which leaves the name lookup to the caller.
        /// </summary>
        public (ElementList table, long totalRows) GetFilesRepaired(long diskGroupNum, S3BadFileType errorType, DateTime fromDate, DateTime toDate, Func<long, string> repairUserNameCallback);

        public List<long> GetItemnumsForFile(long fileNum);

        public void MarkBadS3FileRepaired(long fileNum, long userNum);

        /// <summary>
        /// GetHistoryEntryForJobNum is the member that produces such an entry from a job number.
        /// </summary>
        public void TransitionJobToHistory(S3AnalysisJobHistory historyEntry);
        public List<S3AnalysisJobHistory> GetHistoryForDiskGroup(long diskGroupNum);

        public (ElementList table, long totalRows) GetHistoryEntriesMatchingFilter(S3AnalysisHistoryFilterModel filter);

        public List<S3AnalysisRule> GetAllRules();

        public List<long> GetDiskGroupNumsForRule(long ruleNum);
    }
}
