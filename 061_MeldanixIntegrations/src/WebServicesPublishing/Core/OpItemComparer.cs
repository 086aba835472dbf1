using System.Collections.Generic;
using Meldanix.Integrations.Server;

namespace Meldanix.Integrations.WebServicesPublishing.Core
{
    /// <summary>
    /// Two items are equal when ObjectType and ObjectID match.
    /// </summary>
    internal class OpItemComparer : IEqualityComparer<EISGatewayOpItem>
    {
        public bool Equals(EISGatewayOpItem x, EISGatewayOpItem y)
        {
            return x.ObjectType == y.ObjectType && x.ObjectID == y.ObjectID;
        }

        public int GetHashCode(EISGatewayOpItem item)
        {
            // The hash comes from the item itself, not from ObjectType and ObjectID. Equal items
            // that are separate instances may hash differently and then miss each other in the
            // dictionary.
            return item.GetHashCode();
        }
    }
}
