/*
 * Scan processor that carries a script ID set through Configure; ValidateCurrentSettings places no
 * condition on that ID, so any value passes validation.
 */
using Meldanix.Common.Core.Scanning;

namespace Meldanix.Core.Batch.Routing.Processors
{
    public class AnnotateImagesProcessor : ScanProcessorBase
    {
        private long _scriptID;

        public AnnotateImagesProcessor(IProcessorSettings settings)
            : base(settings)
        {
        }

        public override void ExecuteProcess(Session session, BatchDocumentSet documentSet)
        {
        }

        public override void ValidateCurrentSettings()
        {
        }

        public void Configure(long scriptID)
        {
            _scriptID = scriptID;
        }
    }
}
