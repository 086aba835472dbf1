namespace Meldanix.Unity.WorkView;

/// <summary>
/// A list of <see cref="FilterSort"/> objects. 
/// </summary>
public sealed class FilterSortList : NameOnlySearchableIndexedList<FilterSort>
{
    /// <summary>
    /// Instances are created only inside the library.
    /// </summary>
    internal FilterSortList()
        : base()
    {
        
    }
}
