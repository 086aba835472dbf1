using System.Collections.Generic;

namespace Meldanix.Integrations.Server
{
    /// <summary>
    /// Equality uses only ID, but the hash comes from the item's own GetHashCode, which is not
    /// based on ID.
    /// </summary>
    class OpItemComparer : IEqualityComparer<EISGatewayOpItem>
    {
        public bool Equals(EISGatewayOpItem x, EISGatewayOpItem y)
        {
            return x.ID == y.ID;
        }

        public int GetHashCode(EISGatewayOpItem item)
        {
            return item.GetHashCode();
        }
    }
}
