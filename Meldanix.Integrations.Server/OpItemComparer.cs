using System.Collections.Generic;

namespace Meldanix.Integrations.Server
{
    /// <summary>
    /// Equality uses only ID, and the hash is likewise taken from ID.
    /// </summary>
    class OpItemComparer : IEqualityComparer<EISGatewayOpItem>
    {
        public bool Equals(EISGatewayOpItem x, EISGatewayOpItem y)
        {
            return x.ID == y.ID;
        }

        public int GetHashCode(EISGatewayOpItem item)
        {
            return item.ID.GetHashCode();
        }
    }
}
