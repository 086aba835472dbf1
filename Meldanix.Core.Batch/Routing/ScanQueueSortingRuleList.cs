using Meldanix.Data.Legacy;

namespace Meldanix.Core.Batch.Routing
{
    /// <summary>
    /// Strongly-typed list of ScanQueueSortingRule.
    /// </summary>
    public class ScanQueueSortingRuleList : DataObjectList<ScanQueueSortingRule>
    {
        public ScanQueueSortingRuleList()
            : base()
        { }
    }
}
