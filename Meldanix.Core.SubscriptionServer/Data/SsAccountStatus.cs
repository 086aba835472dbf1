namespace Meldanix.Core.SubscriptionServer.Data
{
    /// <summary>
    /// The status of a subscription server account (ssaccount.accountstatus).
    /// </summary>
    public enum SsAccountStatus : long
    {
        Active = 0,
    }
}
