namespace Meldanix.Workflow.ChildWorkItems
{
    /// <summary>
    /// Where a child work item is set as complete from: the life cycle, queue and action. An ID
    /// of 0 means none.
    /// </summary>
    public class SetCompleteChildWorkItemsSettings
    {
        public long LifeCycleID { get; set; }

        public long QueueID { get; set; }

        public long ActionID { get; set; }
    }
}
