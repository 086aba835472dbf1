namespace Meldanix.Common.Core.SubscriptionServer
{
    public class SSLogEvent
    {
    }
}
