namespace Meldanix.Unity.WorkView;

/// <summary>
/// Defines a sort for a filter.
/// </summary>
public class FilterSort : UnityObject
{
    #region Public Properties

    /// <summary>
    /// Gets the dotted address of the attribute to sort on.
    /// </summary>
    public string? DottedAddress { get; internal set; }

    /// <summary>
    /// Gets the sort direction.
    /// </summary>
    public SortType SortType { get; internal set; }

    #endregion

    #region Constructors

    /// <summary>
    /// Instances are created only inside the library. Callers set the properties through object
    /// initializers.
    /// </summary>
    internal FilterSort(Meldanix.Unity.Application app) : base( app )
    {
        
    }
    #endregion
}
