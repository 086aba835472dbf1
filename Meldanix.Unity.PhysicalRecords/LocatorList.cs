namespace Meldanix.Unity.PhysicalRecords
{
    /// <summary>
    /// Represents a list of Locator objects.
    /// </summary>
    public sealed class LocatorList : SearchableIndexedList<Locator>
    {
        /// <summary>
        /// Constructs a new LocatorList.
        /// </summary>
        internal LocatorList() : base()
        {
        }
    }
}
