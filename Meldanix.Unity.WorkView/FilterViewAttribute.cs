namespace Meldanix.Unity.WorkView;

/// <summary>
/// A filter view attribute defines how a column should look in the result view.
/// </summary>
public sealed class FilterViewAttribute : UnityObject
{
    #region Public Properties

    /// <summary>
    /// Gets the dotted address of the attribute for which this is a view representation.
    /// </summary>
    public string? DottedAddress { get; internal set; }

    /// <summary>
    /// Gets the heading to use for this attribute, which is what shows in the design view.
    /// </summary>
    public string? Heading { get; internal set; }

    #endregion

    #region Constructors

    internal FilterViewAttribute(Meldanix.Unity.Application app) : base( app )
    {
        
    }

    /// <summary>
    /// The display name is stored as Heading.
    /// </summary>
    internal FilterViewAttribute(Meldanix.Unity.Application app,
                                 string dottedAddress,
                                 string displayName)
        : this( app )
    {
        DottedAddress = dottedAddress;
        Heading = displayName;
    }

    #endregion
}
