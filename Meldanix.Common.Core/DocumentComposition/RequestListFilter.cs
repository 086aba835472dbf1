namespace Meldanix.Common.Core.DocumentComposition {
    public enum RequestListFilter {
        AllRequests = 0,
        AssignedRequests = 1,
        UnassignedRequests = 2,
        BillingRequests = 3,
    }
}
