/*
 * Three strings, each "Gateway\" plus the field name; GetGateways and
 * GetGatewayServersByIdsOrNames differ in stem, Gateways versus GatewayServers, as well as in
 * filtering.
 */
namespace Meldanix.Unity.Services.MeldanixServices
{
    internal static partial class ServiceMethods
    {
        internal static class Gateway
        {
            public const string AddRendition = "Gateway\\AddRendition";
            public const string GetGateways = "Gateway\\GetGateways";
            public const string GetGatewayServersByIdsOrNames = "Gateway\\GetGatewayServersByIdsOrNames";
        }
    }
}
