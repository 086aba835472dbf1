/*
 * Holds one rule of a subscription: the mail key type, how its value is compared with
 * ValueToMatch, and its Connector to the rules before it.
 */
namespace Meldanix.Common.Core.SubscriptionServer.Data
{
    public class SubscriptionRule
    {
        public ComparisonOperator Comparison { get; set; }
        public RuleConnector Connector { get; set; }
        public long MailKeyTypeID { get; set; }
        public long SeqNum { get; set; }
        public long SubscriptionID { get; set; }
        public string ValueToMatch { get; set; }
    }
}
