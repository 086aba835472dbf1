/*
 * Holds one filled notification: the bid it was built for, its subject, body and type.
 */
using Meldanix.Common.Core.Reinsurance;

namespace Meldanix.Core.Applications.Marketplace.Notifier
{
    public class ParsedNotification
    {
        public long BidNum { get; set; }
        public string Subject { get; set; }
        public string Message { get; set; }
        public MkplNotificationType Type { get; set; }
    }
}
