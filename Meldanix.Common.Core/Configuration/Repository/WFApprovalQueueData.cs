namespace Meldanix.Common.Core.Configuration.Repository
{
    /// <summary>
    /// The approval settings of an approval queue: its approval process and the queues a work item
    /// goes to when approved, rejected, auto-approved, in error, or by default. 0 means none.
    /// </summary>
    public class WFApprovalQueueData
    {
        public long ApprovalProcessID { get; set; }

        public long ApprovedQueueID { get; set; }

        public long RejectedQueueID { get; set; }

        public long ErrorQueueID { get; set; }

        public long DefaultDestinationQueueID { get; set; }

        public long AutoApprovedQueueID { get; set; }
    }
}
