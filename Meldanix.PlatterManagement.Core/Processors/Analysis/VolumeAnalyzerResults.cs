/*
 * Carries the outcome of one volume analysis: its result, the abort reason if any, and the
 * recorded history number.
 */
namespace Meldanix.PlatterManagement.Core.Processors.Analysis
{
    using Meldanix.Common.Core.Model.PlatterManagement;

    internal class VolumeAnalyzerResults
    {
        /// <summary>
        /// Marks runs for which no history entry was recorded.
        /// </summary>
        internal const long NoHistory = -1;
        internal AnalysisResult Result { get; set; }
        internal AnalysisAbortReason AbortReason { get; set; }
        internal long HistoryNumber { get; set; }
        internal VolumeAnalyzerResults(AnalysisResult result, AnalysisAbortReason abortReason, long historyNumber)
        {
            Result = result;
            AbortReason = abortReason;
            HistoryNumber = historyNumber;
        }
    }
}
