namespace Meldanix.Unity.WorkView;

/// <summary>
/// A catalog used for full text searches.
/// This object is immutable.
/// </summary>
public sealed class FullTextCatalog : UnityObject, IIndexed, IIndexedByID, IIndexedByName
{
    private ClassList? _associatedClasses;

    #region Public Properties

    /// <summary>
    /// Gets the list of document classes associated with this catalog.
    /// </summary>
    public ClassList AssociatedClasses
    {
        // This is loaded from the server on first read and cached afterwards.
        get => _associatedClasses ??= Application.CoreContext.ApplicationServiceAccess.GetFullTextClasses(this);
    }

    /// <summary>
    /// Gets the Meldanix Core identification number of this catalog.
    /// </summary>
    public long ID { get; internal set; }

    /// <summary>
    /// Gets the name of this catalog.
    /// </summary>
    public string Name { get; internal set; }

    #endregion

    #region Constructors

    /// <summary>
    /// ID and Name stay unset until the library assigns them.
    /// </summary>
    internal FullTextCatalog(Meldanix.Unity.Application application) 
        : base( application)
    {
    }

    #endregion

    #region Public Methods

    /// <summary>
    /// Creates an empty full-text query for this catalog.
    /// </summary>
    public FullTextQuery CreateFullTextQuery()
    {
        return new FullTextQuery( Application, this );
    }

    #endregion
}
