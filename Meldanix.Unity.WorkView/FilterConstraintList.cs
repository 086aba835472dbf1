namespace Meldanix.Unity.WorkView;

/// <summary>
/// A list of <see cref="FilterConstraint"/> objects.
/// </summary>
public sealed class FilterConstraintList : IndexedList<FilterConstraint>
{
    /// <summary>
    /// Instances are created only inside the library.
    /// </summary>
    internal FilterConstraintList()
        : base()
    {
        
    }
}
