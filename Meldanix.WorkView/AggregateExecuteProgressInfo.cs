namespace Meldanix.WorkView
{
    /// <summary>
    /// Progress of an aggregate execution: how many objects were checked out of how many.
    /// </summary>
    public class AggregateExecuteProgressInfo
    {
        /// <summary>
        /// The number of objects checked so far.
        /// </summary>
        public long CurrentItem { get; set; }

        /// <summary>
        /// The number of objects to check.
        /// </summary>
        public long Total { get; set; }
    }
}
