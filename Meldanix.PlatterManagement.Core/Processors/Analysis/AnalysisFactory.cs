/*
 * Hands out the analysis collaborators. Volume analyzers, file analyzers and hashers are built
 * fresh on each call from the configuration, file or checksum type given. The rule manager,
 * repairer and segmented analyzer are single static instances that every factory and every file
 * analyzer it builds share.
 */
using Meldanix.Common.Core.Model.PlatterManagement;

namespace Meldanix.PlatterManagement.Core.Processors.Analysis
{
    internal class AnalysisFactory : IAnalysisFactory
    {
        private IPMSessionContext _context;

        public AnalysisFactory(IPMSessionContext context)
        {
            this._context = context;
        }

        public IAnalysisRuleManager GetAnalysisRuleManager()
        {
            return _analysisRuleManager;
        }

        public IVolumeAnalyzer GetVolumeAnalyzer(AnalysisJobConfiguration configuration)
        {
            return new VolumeAnalyzer(this._context, configuration);
        }

        public IFileAnalyzer GetFileAnalyzer(JobState jobState, AnalysisFileState fileState)
        {
            return new FileAnalyzer(jobState, fileState, _fileRepairer, _segmentedFileAnalyzer);
        }

        public IFileHasher GetFileHasher(AnalysisChecksumType checksumType)
        {
            return new FileHasher(checksumType);
        }

        /// <summary>
        /// These three are static, so each is created once when the class is first used and the
        /// same object is handed to every caller.
        /// </summary>
        private static IAnalysisRuleManager _analysisRuleManager = new AnalysisRuleManager();
        private static IFileRepairer _fileRepairer = new FileRepairer();
        private static ISegmentedFileAnalyzer _segmentedFileAnalyzer = new SegmentedFileAnalyzer();
    }
}
