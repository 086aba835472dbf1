namespace Meldanix.Unity
{
    /// <summary>
    /// A collection of <see cref="KeywordDataSetItem" /> objects.
    /// </summary>
    public sealed class KeywordDataSet : IndexedList<KeywordDataSetItem>
    {
        /// <summary>
        /// Instances are created only inside the library.
        /// </summary>
        internal KeywordDataSet() { }
    }
}
