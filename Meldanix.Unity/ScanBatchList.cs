using System.Collections.Generic;

namespace Meldanix.Unity
{
    /// <summary>
    /// List of <see cref="ScanBatch"/> objects.
    /// </summary>
    public sealed class ScanBatchList
        : SearchableIndexedList<ScanBatch>
    {
        /// <summary>
        /// Only created internally, by queries and status lookups.
        /// </summary>
        internal ScanBatchList()
        { }
    }
}
