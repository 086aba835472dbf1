/*
 * Holds a subscription's rules as a plain list; it adds no members.
 */
using System.Collections.Generic;

namespace Meldanix.Common.Core.SubscriptionServer.Data
{
    public class SubscriptionRuleList : List<SubscriptionRule>
    {
    }
}
