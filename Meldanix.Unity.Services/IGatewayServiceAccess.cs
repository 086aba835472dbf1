/*
 * Lists gateway servers, either all of them or filtered by IDs or names, and adds a rendition to a
 * given gateway server.
 */
namespace Meldanix.Unity.Services
{
    internal interface IGatewayServiceAccess
    {
        void AddRendition(GatewayServer gatewayServer, Rendition rendition);
        GatewayServerList GetGateways();
        GatewayServerList GetGatewayServersByIdsOrNames(
            System.Collections.Generic.ICollection<long> ids,
            System.Collections.Generic.ICollection<string> names);
    }
}
