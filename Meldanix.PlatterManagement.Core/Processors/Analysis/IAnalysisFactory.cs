/*
 * Declares a factory for analysis components: a rule manager, a volume analyzer per job
 * configuration, per-file analyzers, and hashers chosen by checksum type.
 */
using Meldanix.Common.Core.Model.PlatterManagement;

namespace Meldanix.PlatterManagement.Core.Processors.Analysis
{
    internal interface IAnalysisFactory
    {
        IAnalysisRuleManager GetAnalysisRuleManager();
        IVolumeAnalyzer GetVolumeAnalyzer(AnalysisJobConfiguration configuration);
        IFileAnalyzer GetFileAnalyzer(JobState jobState, AnalysisFileState fileState);
        IFileHasher GetFileHasher(AnalysisChecksumType checksumType);
    }
}
