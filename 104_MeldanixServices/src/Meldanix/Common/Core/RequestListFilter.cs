namespace Meldanix.Common.Core
{
    public enum RequestListFilter
    {
        AllRequests,
        AssignedRequests,
        UnassignedRequests,
        BillingRequests,
    }
}
