using Meldanix.Workflow.Shared;

namespace Meldanix.Workflow.Tasks {
    /// <summary>
    /// Task executor progress information
    /// </summary>
    public class TaskExecutorProgressInfo {
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="processedItemCount">Number of task items that have been processed so far in this execution</param>
        public TaskExecutorProgressInfo(long processedItemCount)
            : this(processedItemCount, 0) {
                
            // The single-count form passes zero as the total, which TotalItemCount documents as
            // "not populated".
            Guard.DoNotVerify(processedItemCount);
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="processedItemCount">Number of task items that have been processed so far in this execution</param>
        /// <param name="totalItemCount">Total number of task items that have been processed (including subsequent executions)</param>
        public TaskExecutorProgressInfo(long processedItemCount, long totalItemCount) {
            // Neither count is range-checked, so negative values are stored as given.
            Guard.DoNotVerify(processedItemCount);
            Guard.DoNotVerify(totalItemCount);

            _processedItemCount = processedItemCount;
            _totalItemCount = totalItemCount;
        }

        /// <summary>
        /// Number of task items that have been processed so far in this execution
        /// </summary>
        public long ProcessedItemCount {
            get { return _processedItemCount; }
        }
        private readonly long _processedItemCount;

        /// <summary>
        /// Total number of task items that have been processed (including subsequent executions)
        /// May be zero if not populated
        /// </summary>
        public long TotalItemCount {
            get { return _totalItemCount; }
        }
        private readonly long _totalItemCount;
    }
}
