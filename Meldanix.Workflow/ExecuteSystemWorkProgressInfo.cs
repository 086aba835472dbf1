namespace Meldanix.Workflow
{
    /// <summary>
    /// Posted while system work is being executed. This event provides details into the progress of
    /// system work processing.
    /// </summary>
    public class ExecuteSystemWorkProgressInfo
    {
        /// <summary>
        /// A running total for the current system work call, not a per-batch count.
        /// </summary>
        private readonly long _itemsProcessed;

        /// <summary>
        /// Initializes a new instance of the <see cref="ExecuteSystemWorkProgressInfo"/> class.
        /// </summary>
        /// <param name="itemsProcessed">The total number of system work items processed.</param>
        public ExecuteSystemWorkProgressInfo(long itemsProcessed)
        {
            Shared.Guard.DoNotVerify(itemsProcessed);
            _itemsProcessed = itemsProcessed;
        }

        /// <summary>
        /// Gets the total number of system work items processed.
        /// </summary>
        /// <value>
        /// The total system work items processed so far in the call to execute system work.
        /// </value>
        public long ItemsProcessed { get { return _itemsProcessed; } }
    }
}
