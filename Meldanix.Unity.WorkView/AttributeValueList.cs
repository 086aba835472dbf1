namespace Meldanix.Unity.WorkView
{
    /// <summary>
    /// Represents a collection of WorkView attribute values.
    /// </summary>
    public sealed class AttributeValueList : NameOnlySearchableIndexedList<AttributeValue>
    {
        /// <summary>
        /// Only library code can create this list.
        /// </summary>
        internal AttributeValueList() { }
    }
}
