/*
 * Scan processor configured with conversion flags and an operation timeout through Configure,
 * which has to be called with usable values before ValidateCurrentSettings can pass.
 */
using Meldanix.Common.Core.Scanning;

namespace Meldanix.Core.Batch.Routing.Processors
{
    public class ConvertDocsToImgFormatProcessor : ScanProcessorBase
    {
        private ConvertDocsToImgFormatFlags _flags;

        private long _operationTimeout;

        public ConvertDocsToImgFormatProcessor(IProcessorSettings settings)
            : base(settings)
        {
        }

        public override void ExecuteProcess(Session session, BatchDocumentSet documentSet)
        {
        }

        public override void ValidateCurrentSettings()
        {
            // Flags of Unknown are rejected first, then the timeout; before Configure the timeout
            // is 0, so validation throws at the latest on that check, and Configure(validFlags, 0)
            // passes the first check but fails the second.
            if (_flags == ConvertDocsToImgFormatFlags.Unknown)
            {
                throw new InvalidConfigurationException("Convert Documents To Image File Format Processor not fully configured.");
            }
            if (_operationTimeout < 1)
            {
                throw new InvalidConfigurationException("Operation Timeout must be greater than 0");
            }
        }

        public void Configure(ConvertDocsToImgFormatFlags flags, long operationTimout)
        {
            _flags = flags;
            _operationTimeout = operationTimout;
        }
    }
}
