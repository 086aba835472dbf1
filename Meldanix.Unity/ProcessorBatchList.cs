namespace Meldanix.Unity
{
    /// <summary>
    /// List of processor batch objects.
    /// </summary>
    public sealed class ProcessorBatchList
       : SearchableIndexedList<ProcessorBatch>
    {
        /// <summary>
        /// Only created internally; callers receive filled lists.
        /// </summary>
        internal ProcessorBatchList()
        {
        }
    }
}
