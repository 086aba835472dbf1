/*
 * Keeps subscriptions in a list; ContainsID tells whether any of them has the given ID.
 */
using System.Collections.Generic;

namespace Meldanix.Common.Core.SubscriptionServer.Data
{
    public class SubscriptionList : List<Subscription>
    {
        public bool ContainsID(long id)
        {
            return Exists(s => s.ID == id);
        }
    }
}
