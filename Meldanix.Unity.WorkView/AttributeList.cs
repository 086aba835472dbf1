namespace Meldanix.Unity.WorkView
{
    /// <summary>
    /// Represents a searchable list of WorkView attributes.
    /// </summary>
    public sealed class AttributeList : NameOnlySearchableIndexedList<Attribute>
    {
        /// <summary>
        /// Only library code can create this list.
        /// </summary>
        internal AttributeList() { }
    }
}
