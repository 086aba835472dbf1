/*
 * Equality comparer for op items that compares only ObjectType and ObjectID; CategoryHandlerBase
 * uses it for its required-items dictionary.
 */
using System.Collections.Generic;
using Meldanix.Integrations.Server;

namespace Meldanix.Integrations.WebServicesPublishing.Core
{
    internal class OpItemComparer : IEqualityComparer<EISGatewayOpItem>
    {
        public bool Equals(EISGatewayOpItem x, EISGatewayOpItem y)
        {
            // All other members are ignored, so items that differ only in name compare equal.
            return x.ObjectType == y.ObjectType && x.ObjectID == y.ObjectID;
        }

        public int GetHashCode(EISGatewayOpItem item)
        {
            // The hash comes from ObjectType and ObjectID, so equal items hash alike.
            unchecked
            {
                return (HashOf(item.ObjectType) * 397) ^ HashOf(item.ObjectID);
            }
        }

        private static int HashOf<T>(T value)
        {
            return EqualityComparer<T>.Default.GetHashCode(value);
        }
    }
}
