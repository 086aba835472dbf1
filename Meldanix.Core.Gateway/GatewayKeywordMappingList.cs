/*
 * Typed list of GatewayKeywordMapping records, adding nothing to DataObjectList.
 */
using Meldanix.Data.Legacy;
using Meldanix.Core;

namespace Meldanix.Core.Gateway
{
    public class GatewayKeywordMappingList : DataObjectList<GatewayKeywordMapping>
    {
    }
}
