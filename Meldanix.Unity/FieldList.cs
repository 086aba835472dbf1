namespace Meldanix.Unity
{
    /// <summary>
    /// This class represents a set of Search Fields that can be iterated along with providing a Key/Value pair.
    /// See ISearchContainingFields for information on where to get a FieldList from.
    /// </summary>
    public sealed class FieldList : SearchableIndexedList<Field>
    {
        internal FieldList() {}
    }
}
