/*
 * Scan processor that stores an output path, a post-processor path and export flags, all set
 * together by Configure.
 */
using System;
using Meldanix.Common;
using Meldanix.Common.Core.Scanning;

namespace Meldanix.Core.Batch.Routing.Processors
{
    public class ExportToSingularityAutoImportProcessor : ScanProcessorBase
    {
        private string _outputUNC;

        private string _postProcessorUNC;

        private ExportToSingularityFlags _flags;

        public ExportToSingularityAutoImportProcessor(IProcessorSettings settings)
            : base(settings)
        {
        }

        public override void ExecuteProcess(Session session, BatchDocumentSet documentSet)
        {
        }

        public override void ValidateCurrentSettings()
        {
            // Validation needs a non-empty output path, tested with string.IsNullOrEmpty so the
            // initial null fails too, and then flags other than Unknown; the post-processor path
            // is not checked here and may stay empty.
            if (string.IsNullOrEmpty(_outputUNC))
            {
                throw new InvalidOperationException("Output UNC path must be configured.");
            }
            if (_flags == ExportToSingularityFlags.Unknown)
            {
                throw new InvalidOperationException("Export Settings must be configured.");
            }
        }

        public void Configure(string outputUNCPath, string postProcessorUNCPath, ExportToSingularityFlags flags)
        {
            _outputUNC = outputUNCPath;
            _postProcessorUNC = postProcessorUNCPath;
            _flags = flags;
        }
    }
}
