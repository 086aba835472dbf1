namespace Meldanix.Common.Core.SubscriptionServer.Data
{
    public class AuditEntryLog
    {
    }
}
