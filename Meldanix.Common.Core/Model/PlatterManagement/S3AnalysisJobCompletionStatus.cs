/*
 * Completion states of an S3 analysis job.
 */
namespace Meldanix.Common.Core.Model.PlatterManagement {
    public enum S3AnalysisJobCompletionStatus {
        /// <summary>
        /// Zero, so an unset status reads as Unknown.
        /// </summary>
        Unknown = 0,
        Cancelled = 1,
        Running = 2,
        Complete = 3
    }
}
