/*
 * Contract for the analysis data layer. It covers queuing, fetching, holding, releasing,
 * completing and aborting analysis jobs, and recording their history and failed-file details. It
 * also looks up the volumes, physical copies, batches, pages, item numbers and rules that an
 * analysis run needs. Volume ranges are given as a disk group number plus a low and a high logical
 * platter number. Results come back as lists, enumerables, single objects or, for a volume's
 * files, a disposable result set.
 */
using Meldanix.Data;
using Meldanix.PlatterManagement.DataObjects;
using FenteLor;
using System;
using System.Collections.Generic;
using Meldanix.Common.Core.Model.PlatterManagement;
using Meldanix.Common.Core.Scheduler.PlatterManagement;

namespace Meldanix.PlatterManagement.DataAccess.Interfaces
{
    public interface IAnalysisDataAccess
    {
        DateTime GetDatabaseTime();
        long InsertAnalysisJob(AnalysisJob job);
        bool DeleteAnalysisJob(long analysisJobNum);
        IEnumerable<AnalysisJob> GetRunnableAnalysisJobs();
        long GetRunnableAnalysisJobCount();
        AnalysisJob GetAnalysisJob(long analysisjobNum);
        /// <summary>
        /// The result is disposable, and the shown DisposableResults implementation lets its rows
        /// be enumerated only once: a second pass throws InvalidOperationException, so read it once
        /// and then dispose it.
        /// </summary>
        IDisposableResults<itemdatapage> GetFilesByVolume(long diskGroupNum, long logicalPlatterNum);
        long GetUniqueFileCountByVolume(long diskGroupNum, long logicalPlatterNum);
        List<itemdatapage> GetPagesReferencingFile(long diskGroupNum, long logicalPlatterNum, string filePath);
        bool CompleteAnalysisJob(AnalysisJob job, AnalysisHistory historyItem, IEnumerable<AnalysisHistoryDetails> failedFiles);
        bool RecordAnalysisResult(AnalysisHistory historyItem, IEnumerable<AnalysisHistoryDetails> failedFiles);
        /// <summary>
        /// historyItem and failedFiles default to null, so callers can abort with only the job and
        /// a reason.
        /// </summary>
        void AbortAnalysisJob(AnalysisJob job, AnalysisAbortReason reason, AnalysisHistory historyItem=null, IEnumerable<AnalysisHistoryDetails> failedFiles=null);
        bool HoldAnalysisJob(long jobID);
        bool ReleaseAnalysisJobHold(long jobID);
        IEnumerable<Tuple<AnalysisHistory, string>> GetAnalysisHistory(long diskgroupnum, long volumerangelow, long volumerangehigh);
        IEnumerable<Tuple<AnalysisJob, string>> GetAutoAnalysisQueue();
        IEnumerable<Tuple<AnalysisJob, string>> GetAutoAnalysisQueueWithState(AnalysisJobState jobState);
        IEnumerable<Tuple<AnalysisJob, string>> GetAutoAnalysisQueueInVolumeRange(long diskGroupNum, long logicalPlatterRangeStart, long logicalPlatterRangeEnd, AnalysisJobState jobState);
        /// <summary>
        /// Same range query as the previous overload, without its AnalysisJobState argument.
        /// </summary>
        IEnumerable<Tuple<AnalysisJob, string>> GetAutoAnalysisQueueInVolumeRange(long diskGroupNum, long logicalPlatterRangeStart, long logicalPlatterRangeEnd);
        List<PhysicalPlatter> GetCreatedPlattersExcludingIDs(long diskGroupNum, long logicalPlatterNum, IEnumerable<long> plattersToExclude);
        HashSet<long> GetUncommittedBatchesForVolume(long diskGroupNum, long logicalPlatterNum);
        /// <summary>
        /// The return type is long? rather than long, so a file with no batch number can come back
        /// as null.
        /// </summary>
        long? GetBatchNumForFile(long diskGroupNum, long logicalPlatterNum, string filePath);
        List<AnalysisRule> GetActiveAnalysisRules();
        IEnumerable<AnalysisRuleXDG> GetRuleXDGsForRule(AnalysisRule rule);

        IEnumerable<LogicalPlatter> GetVolumesInRange(long diskGroupNum, long volumeStart, long volumeEnd);

        IEnumerable<PhysicalPlatter> GetCopiesInRange(long diskGroupNum, long volumeStart, long volumeEnd);
        IEnumerable<AnalysisHistory> GetHistoryEntriesForDGInRange(long diskGroupNum, long volumeStart, long volumeEnd);
        IEnumerable<AnalysisJob> GetAllAnalysisJobsForDGInRange(long diskGroupNum, long volumeStart, long volumeEnd);

        List<AnalysisHistoryDetails> GetDetailsForHistoryEntry(long dgAnalysisHistNum);

        /// <summary>
        /// Takes the same argument as GetDetailsForHistoryEntry but returns an IEnumerable instead
        /// of a List.
        /// </summary>
        IEnumerable<AnalysisHistoryDetails> GetDetailsForHistoryEntryEnumerable(long dgAnalysisHistNum);

        AnalysisHistory GetHistoryEntryByID(long dgAnalysisHistNum);

        bool SetAnalysisReportNum(long reportNum, long oldReportNum, long dgAnalysisHistNum);


        AnalysisTaskConfiguration GetAnalysisTask(long taskID);
        void UpdateAnalysisTask(long taskID, AnalysisTaskConfiguration analysisTask);

        void DeleteAnalysisTask(long schedTaskNum);

        List<long> GetItemnumsForFile(long diskGroupNum, long logicalPlatterNum, string filePath);
    }
}
