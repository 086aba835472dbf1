using Meldanix.Types;

namespace Meldanix.Unity
{
    /// <summary>
    /// Provides a list container for <see cref="BatchStatus"/>'s.
    /// </summary>
    public sealed class IndexableBatchStatusList : IndexedList<BatchStatus>
    {
        /// <summary>
        /// The statuses treated as indexable are fixed here, awaiting index and indexing in
        /// progress.
        /// </summary>
        internal IndexableBatchStatusList()
        {
            Add(BatchStatus.AwaitingIndex);
            Add(BatchStatus.IndexingInProgress);
        }
    }
}
