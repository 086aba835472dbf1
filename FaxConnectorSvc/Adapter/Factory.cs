using Meldanix.Integrations.Fax.Interfaces;
using Meldanix.Integrations.Rightfax;

namespace Meldanix.Integrations.Fax.Adapter
{
    /// <summary>
    /// Creates the fax server the fax connector service polls; the service finds this factory by
    /// name in the Meldanix.Integrations.Fax.Adapter assembly.
    /// </summary>
    public static class Factory
    {
        public static IFaxServer CreateFaxServer(FaxConnectorServiceConfiguration configuration)
        {
            return new RightFaxServer(configuration);
        }
    }
}
