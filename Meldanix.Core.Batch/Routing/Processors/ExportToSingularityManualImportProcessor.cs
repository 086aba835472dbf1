/*
 * Scan processor holding an output path and export flags that Configure sets together;
 * ValidateCurrentSettings throws InvalidOperationException when IsNullOrEmpty reports the path as
 * empty or when the flags are Unknown.
 */
using System;
using Meldanix.Common;
using Meldanix.Common.Core.Scanning;

namespace Meldanix.Core.Batch.Routing.Processors
{
    public class ExportToSingularityManualImportProcessor : ScanProcessorBase
    {
        private string _outputUNCPath;

        private ExportToSingularityFlags _flags;

        public ExportToSingularityManualImportProcessor(IProcessorSettings settings)
            : base(settings)
        {
        }

        public override void ExecuteProcess(Session session, BatchDocumentSet documentSet)
        {
        }

        public override void ValidateCurrentSettings()
        {
            // The path check runs first, so a processor given both an empty path and Unknown flags
            // reports the path message.
            if (_outputUNCPath.IsNullOrEmpty())
            {
                throw new InvalidOperationException("An Output UNC Path must be configured.");
            }
            if (_flags == ExportToSingularityFlags.Unknown)
            {
                throw new InvalidOperationException("Export To Singularity Settings not configured");
            }
        }

        public void Configure(string outputUNCPath, ExportToSingularityFlags flags)
        {
            _outputUNCPath = outputUNCPath;
            _flags = flags;
        }
    }
}
