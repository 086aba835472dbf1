namespace Meldanix.Unity
{
    /// <summary>
    /// A collection of <see cref="KeysetData" /> objects.
    /// </summary>
    public sealed class KeysetDataList : IndexedList<KeysetData>
    {
        /// <summary>
        /// Instances are built only inside the library and filled by the service layer.
        /// </summary>
        internal KeysetDataList() { }
    }
}
