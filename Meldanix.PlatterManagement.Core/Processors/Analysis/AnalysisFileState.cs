/*
 * Holds the analysis state for one file: its ID, a random offset seed and the repairable errors
 * found on each copy. The seed is drawn from the job only for ENHANCED analysis and is 0
 * otherwise. Errors are keyed by physical platter number, and a later repair check marks the
 * stored error as repaired.
 */
using System.Collections.Concurrent;
using Meldanix.PlatterManagement.DataObjects;

namespace Meldanix.PlatterManagement.Core.Processors.Analysis
{
    internal class AnalysisFileState
    {
        public DGFileID FileID { get; set; }
        public double RandomOffsetSeed { get; set; }
        ConcurrentDictionary<long, AnalysisHistoryDetails> _perCopyErrors;

        public AnalysisFileState(JobState jobState, DGFileID fileID)
        {
            this.FileID = fileID;
            this.RandomOffsetSeed = jobState.Configuration.AnalysisType == Common.Core.Model.PlatterManagement.AnalysisType.ENHANCED ? jobState.GetRandomDouble() : 0;
            _perCopyErrors = new ConcurrentDictionary<long, AnalysisHistoryDetails>();
        }

        public void SetRepairableFileError(long physicalPlatterNum, AnalysisHistoryDetails error)
        {
            // TryAdd keeps the first error recorded for a platter, so a second error for the same
            // copy is dropped.
            _perCopyErrors.TryAdd(physicalPlatterNum, error);
        }

        public bool WasRepaired(long physicalPlatterNum)
        {
            if (_perCopyErrors.TryGetValue(physicalPlatterNum, out AnalysisHistoryDetails details))
            {
                details.Repaired = true;
                return true;
            }
            return false;
        }
    }
}
