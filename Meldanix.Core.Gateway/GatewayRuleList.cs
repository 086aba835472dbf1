/*
 * Typed list of GatewayRule objects, adding nothing to List<GatewayRule>.
 */
using System.Collections.Generic;
using Meldanix.Data.Legacy;

namespace Meldanix.Core.Gateway
{
    public class GatewayRuleList : List<GatewayRule>
    {
    }
}
