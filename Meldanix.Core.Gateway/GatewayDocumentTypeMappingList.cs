/*
 * Typed list of GatewayDocumentTypeMapping records, adding nothing to DataObjectList.
 */
using Meldanix.Data.Legacy;
using Meldanix.Core;

namespace Meldanix.Core.Gateway
{
    public class GatewayDocumentTypeMappingList : DataObjectList<GatewayDocumentTypeMapping>
    {
    }
}
