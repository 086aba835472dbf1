/*
 * A scan processor whose execution and settings validation do nothing, built with no settings, so
 * running it leaves the document set unchanged.
 */
using Meldanix.Core;
using Meldanix.Core.Batch.Routing;

namespace Meldanix.Core.Routing.Processors
{
    public class DocumentClassificationProcessor : ScanProcessorBase
    {
        public DocumentClassificationProcessor() : base(null)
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
