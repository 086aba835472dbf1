/*
 * Typed list of GatewayServer objects, adding nothing to DataObjectList.
 */
using Meldanix.Data.Legacy;



namespace Meldanix.Core.Gateway
{
    public class GatewayServerList : DataObjectList<GatewayServer>
    {
    }
}
