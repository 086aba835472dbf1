namespace Meldanix.Workflow.Scheduler
{
    /// <summary>
    /// Progress a unity scheduler timer reports while it runs on a queue: the queue, the work item
    /// it has just run on and how many items it has processed so far.
    /// </summary>
    public class UnitySchedulerTimerProgressInfo
    {
        public UnitySchedulerTimerProgressInfo(IQueue queue, IWorkItem workItem, long itemsProcessed)
        {
            Queue = queue;
            WorkItem = workItem;
            ItemsProcessed = itemsProcessed;
        }

        public IQueue Queue { get; }

        public IWorkItem WorkItem { get; }

        public long ItemsProcessed { get; }

        /// <summary>The text shown for this progress update.</summary>
        public string ProgressText
        {
            get
            {
                return string.Format("Queue {0}: {1} item(s) processed{2}", Queue, ItemsProcessed,
                    WorkItem == null ? string.Empty : ", last " + WorkItem.IdentificationStringShort);
            }
        }
    }
}
