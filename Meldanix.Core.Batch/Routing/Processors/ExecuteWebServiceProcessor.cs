/*
 * Scan processor that stores a web service address, a script ID and a process setting, all set
 * together by Configure.
 */
using Meldanix.Common;
using Meldanix.Common.Core.Scanning;

namespace Meldanix.Core.Batch.Routing.Processors
{
    public class ExecuteWebServiceProcessor : ScanProcessorBase
    {
        private string _webServiceAddress;

        private long _scriptID;

        private ProcessSettings _webServiceSetting;

        public ExecuteWebServiceProcessor(IProcessorSettings settings)
            : base(settings)
        {
        }

        public override void ExecuteProcess(Session session, BatchDocumentSet documentSet)
        {
        }

        public override void ValidateCurrentSettings()
        {
            // The address is checked before the setting, so a processor given both an empty
            // address and Unknown settings reports the address message; either failure throws
            // InvalidConfigurationException.
            if (_webServiceAddress.IsNullOrEmpty())
            {
                throw new InvalidConfigurationException("A Web Service Address must be configured.");
            }
            if (_webServiceSetting == ProcessSettings.Unknown)
            {
                throw new InvalidConfigurationException("Web Service settings must be configured.");
            }
        }

        public void Configure(string webService, long scriptID, ProcessSettings serviceSetting)
        {
            _webServiceAddress = webService;
            _scriptID = scriptID;
            _webServiceSetting = serviceSetting;
        }
    }
}
