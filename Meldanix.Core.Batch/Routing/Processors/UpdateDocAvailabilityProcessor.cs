/*
 * Scan processor that stores a target document availability from Configure.
 * ValidateCurrentSettings throws InvalidConfigurationException while that value equals
 * DocumentAvailability.Unknown, so Configure has to be called with another value before validation
 * passes.
 */
using Meldanix.Common.Core;
using Meldanix.Common.Core.Scanning;

namespace Meldanix.Core.Batch.Routing.Processors
{
    public class UpdateDocAvailabilityProcessor : ScanProcessorBase
    {
        private DocumentAvailability _documentAvailability;

        public UpdateDocAvailabilityProcessor(IProcessorSettings settings)
            : base(settings)
        {
        }

        public override void ExecuteProcess(Session session, BatchDocumentSet documentSet)
        {
        }

        public override void ValidateCurrentSettings()
        {
            if (_documentAvailability == DocumentAvailability.Unknown)
            {
                throw new InvalidConfigurationException("Document Availability must be configured.");
            }
        }

        public void Configure(DocumentAvailability documentAvailability)
        {
            _documentAvailability = documentAvailability;
        }
    }
}
