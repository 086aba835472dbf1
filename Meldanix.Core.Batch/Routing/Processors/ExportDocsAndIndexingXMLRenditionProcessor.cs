/*
 * Scan processor that keeps an output folder path given to Configure; ValidateCurrentSettings
 * throws InvalidOperationException while IsNullOrEmpty reports that path as empty, so Configure
 * must run with a non-empty path before validation passes.
 */
using System;
using Meldanix.Common;
using Meldanix.Common.Core.Scanning;

namespace Meldanix.Core.Batch.Routing.Processors
{
    public class ExportDocsAndIndexingXMLRenditionProcessor : ScanProcessorBase
    {
        private string _outputFolderUNC;

        public ExportDocsAndIndexingXMLRenditionProcessor(IProcessorSettings settings)
            : base(settings)
        {
        }

        public override void ExecuteProcess(Session session, BatchDocumentSet documentSet)
        {
        }

        public override void ValidateCurrentSettings()
        {
            if (_outputFolderUNC.IsNullOrEmpty())
            {
                throw new InvalidOperationException("Output Folder UNC Path has not been configured.");
            }
        }

        public void Configure(string outputFolderUNC)
        {
            _outputFolderUNC = outputFolderUNC;
        }
    }
}
