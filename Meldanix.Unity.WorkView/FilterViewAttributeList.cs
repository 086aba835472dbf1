namespace Meldanix.Unity.WorkView;

/// <summary>
/// A list of <see cref="FilterViewAttribute"/> objects.
/// </summary>
public sealed class FilterViewAttributeList : NameOnlySearchableIndexedList<FilterViewAttribute>
{
    /// <summary>
    /// Instances are created only inside the library.
    /// </summary>
    internal FilterViewAttributeList()
        : base()
    {
        
    }
}
