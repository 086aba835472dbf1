/*
 * Creates service clients that all share the parameters given to the factory.
 */
using Meldanix.PlatterManagement.Core.F3;
using Meldanix.Types;

namespace Meldanix.Core.PlatterManagement.ConversionDiskGroups
{
    internal class F3ServiceClientFactory : IF3ServiceClientFactory
    {
        private readonly F3ServiceClientParameters _f3ServiceClientParameters;

        public F3ServiceClientFactory(F3ServiceClientParameters serviceClientParameters)
        {
            _f3ServiceClientParameters = serviceClientParameters;
        }

        public IF3ServiceClient GetF3ServiceClient(string conversionServerUrl)
        {
            var statelessClientState = new StatelessClientState();
            // Each call builds a new ServiceClient for the given URL with its own
            // StatelessClientState and a new ConversionInfoConverter, so clients share only the
            // parameters object.
            var serviceClient = new ServiceClient(conversionServerUrl, statelessClientState, "");
            return new F3ServiceClient(serviceClient, _f3ServiceClientParameters, new ConversionInfoConverter());
        }
    }
}
