using Meldanix.PlatterManagement.DataAccess;
using System;
using System.Collections.Generic;
using System.Linq;
using Meldanix.Types;
using Meldanix.Common.Core.Model.PlatterManagement;
using System.Threading;

namespace Meldanix.PlatterManagement.Services
{
    /// <summary>
    /// Service for working with Platter Management analysis
    /// </summary>
    public interface IAnalysisService
    {
        /// <summary>
        /// Gets an Analysis History List
        /// </summary>
        /// <param name="diskGroupNum">The disk group identifier to filter on, 0 for all disk groups</param>
        /// <param name="volumeRangeStart">The beginning of the volume range in which to get history entries</param>
        /// <param name="volumeRangeEnd">The end of the volume range in which to get history entries</param>
        /// <param name="analysisHistoryItems">Outputs analysis history list</param>
        /// <remarks>
        /// This handles both automatic and ad-hoc analysis history entries
        /// </remarks>
        void GetAnalysisHistory(
            long diskGroupNum,
            long volumeRangeStart,
            long volumeRangeEnd,
            long entryLimit,
            out ElementList analysisHistoryItems,
            out bool entryLimitReached);

        /// <summary>
        /// Gets the details of a specific Analysis History entry
        /// </summary>
        /// <param name="analysisHistoryNum">The analysis history identifier to search for</param>
        /// <param name="entryLimit">The upper limit of entries to retrieve in an Element List</param>
        /// <param name="diskGroupName">Outputs the name of the disk group where the analysis was carried out on</param>
        /// <param name="analysisHistoryDetails">Outputs the corresponding analysis history detail list</param>
        void GetAnalysisHistoryDetails(
            long analysisHistoryNum,
            long entryLimit,
            out string diskGroupName,
            out ElementList analysisHistoryDetails,
            out bool entryLimitReached);

        /// <summary>
        /// Gets a list of automatic analysis jobs in a particular job state. 
        /// </summary>
        /// <param name="entryLimit">The maximum number of entries the query result should contain, 0 (zero) for no result limit.</param>
        /// <param name="analysisJobState">The state of jobs to filter on in the result set.</param>
        /// <param name="diskGroupNum">The disk group to filter the job result set on, 0 (zero) for no disk group filter</param>
        /// <param name="volumeRangeStart">The beginning of the volume range in which to get jobs</param>
        /// <param name="volumeRangeEnd">The end of the volume range in which to get jobs</param>
        /// <param name="analysisJobs">Outputs the automatic analysis job list</param>
        void GetAutoAnalysisProcessingJobs(
            long entryLimit,
            AnalysisJobState analysisJobState,
            long diskGroupNum,
            long volumeRangeStart,
            long volumeRangeEnd,
            out ElementList analysisJobs,
            out bool entryLimitReached);

        /// <summary>
        /// Queues an analysis job using the supplied analysis settings
        /// </summary>
        /// <param name="analysisSettings">The analysis settings to determine what type of job to queue up</param>
        /// <param name="analysisJobNum">Outputs the analysis job identifier that corresponds to the analysis job that was just queued up.</param>
        void QueueAnalysisJob(AnalysisSettings analysisSettings, out long analysisJobNum);

        /// <summary>
        /// Removes an analysis job from processing
        /// </summary>
        /// <remarks>
        /// This removes the job from its corresponding analysis job queue. This can also remove a job that is in the middle of processing.
        /// </remarks>
        /// <param name="analysisJobNum">The analysis job identifier that corresponds to the analysis job to remove</param>
        /// <param name="removedAnalysisJob">A boolean value indicating whether or not the job was removed or not. True if removed, false otherwise.</param>
        void RemoveAnalysisJob(long analysisJobNum, out bool removedAnalysisJob);

        /// <summary>
        /// Run an analysis synchronously, with cancellation and progress indicator capability
        /// NOTE: This method is designed to work on Watermark, Volume throughput, analysis
        /// types of Partial and Full
        /// NOTE: This does not support Ad-Hoc analysis
        /// </summary>
        /// <remarks>
        /// This will work on an analysis job that is in Watermark or Partial/Full analysis type. This will not support any Ad-Hoc analysis.
        /// </remarks>
        /// <param name="settings">The analysis settings to be used to carry out the analysis job</param>
        /// <param name="cancellation">The cancellation token used to gracefully abort the analysis job</param>
        /// <param name="progress">The progress object used to keep track of the progress of the job</param>
        /// <param name="resultInfo">Outputs the analysis result info with pertinent information about the analysis job</param>
        void BeginRunAnalysis(AnalysisSettings settings,
            CancellationToken cancellation,
            IProgress<ProgressInfo> progress,
            out AnalysisResultInfo resultInfo);

        /// <summary>
        /// Generates an analysis report based on the analysis history num corresponding to an analysis job
        /// </summary>
        /// <param name="analysisHistoryNum">An analysis history identifier corresponding to an analysis job</param>
        /// <param name="reportNum">On success, an identifier corresponding to the newly generated report</param>
        void GenerateAnalysisReport(long analysisHistoryNum, out long reportNum);

        /// <summary>
        /// Holds off queued automatic analysis job
        /// </summary>
        /// <remarks>
        /// This transitions an analysis job that is currently queued to either Pending Approval or On Hold state
        /// </remarks>
        /// <param name="analysisJobNum">An analysis job identifier corresponding to an analysis job to hold</param>
        /// <param name="jobInState">A boolean representing whether or not the analysis job is in an appropriate state</param>
        void HoldAnalysisJob(long analysisJobNum, out bool jobInState);

        /// <summary>
        /// Releases an on-hold or held analysis job
        /// </summary>
        /// <remarks>
        /// This transitions an analysis job that is currently in either Pending Approval or On Hold to Queued state
        /// </remarks>
        /// <param name="analysisJobNum">An analysis job identifier corresponding to an analysis job to release from on-hold</param>
        /// <param name="jobInState">A boolean representing whether or not the analysis job is in an appropriate state</param>
        void ReleaseAnalysisJobHold(long analysisJobNum, out bool jobInState);
    }
}
