/*
 * Holds one mail account the subscription server polls, together with its server connection
 * settings.
 */
namespace Meldanix.Common.Core.SubscriptionServer.Data
{
    public class SubscriptionAccount
    {
        public MailServerConnectionInfo ConnectionInfo { get; set; }
        public long ID { get; set; }
        public string Name { get; set; }
        public long PollingInterval { get; set; }
    }
}
