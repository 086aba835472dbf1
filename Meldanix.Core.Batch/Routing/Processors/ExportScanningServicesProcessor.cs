/*
 * Scan processor configured with an output folder path, a custom processing path and export flags,
 * all set together by Configure.
 */
using System;
using Meldanix.Common;
using Meldanix.Common.Core.Scanning;

namespace Meldanix.Core.Batch.Routing.Processors
{
    public class ExportScanningServicesProcessor : ScanProcessorBase
    {
        private string _outputFolderUNC;

        private string _customProcessingUNC;

        private ExportScanningServicesFlags _flags;

        public ExportScanningServicesProcessor(IProcessorSettings settings)
            : base(settings)
        {
        }

        public override void ExecuteProcess(Session session, BatchDocumentSet documentSet)
        {
        }

        public override void ValidateCurrentSettings()
        {
            // string.IsNullOrEmpty rejects the initial null as well as an empty path; the output
            // path is checked before the flags, and the custom processing path may stay empty.
            // Example: Configure(outputPath, null, ExportScanningServicesFlags.Unknown) fails only
            // on the flags.
            if (string.IsNullOrEmpty(_outputFolderUNC))
            {
                throw new InvalidOperationException("Output Folder Path has not been configured.");
            }
            if (_flags == ExportScanningServicesFlags.Unknown)
            {
                throw new InvalidOperationException("Export Settings have not been configured.");
            }
        }

        public void Configure(string outputFolderUNC, string customProcessingUNC, ExportScanningServicesFlags flags)
        {
            _outputFolderUNC = outputFolderUNC;
            _customProcessingUNC = customProcessingUNC;
            _flags = flags;
        }
    }
}
