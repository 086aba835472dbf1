namespace Meldanix.Common.Core.SubscriptionServer.Data
{
    /// <summary>
    /// How a subscription rule joins the result of the rules before it (the stored connector).
    /// </summary>
    public enum RuleConnector
    {
        And = 0,
        Or = 1
    }
}
