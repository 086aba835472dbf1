/*
 * Scan processor with no configuration of its own: it takes only the IProcessorSettings given to
 * the base class, and its validation accepts any state.
 */
using Meldanix.Common.Core.Scanning;

namespace Meldanix.Core.Batch.Routing.Processors
{
    public class CheckDocsSkippedQAReviewProcessor : ScanProcessorBase
    {
        public CheckDocsSkippedQAReviewProcessor(IProcessorSettings settings)
            : base(settings)
        {
        }

        public override void ExecuteProcess(Session session, BatchDocumentSet documentSet)
        {
        }

        public override void ValidateCurrentSettings()
        {
        }
    }
}
