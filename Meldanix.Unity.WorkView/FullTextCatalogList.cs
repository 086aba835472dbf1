/*
 * A searchable list of full text catalogs that can also carry the application it belongs to.
 */
namespace Meldanix.Unity.WorkView;

/// <summary>
/// A list of full text catalog.
/// </summary>
public class FullTextCatalogList : SearchableIndexedList<FullTextCatalog>
{
    #region Inner Vars

    /// <summary>
    /// Left null when the parameterless constructor is used.
    /// </summary>
    internal Meldanix.Unity.Application? Application;

    #endregion

    #region Constructors

    internal FullTextCatalogList()
        : base()
    {
    }

    internal FullTextCatalogList(Meldanix.Unity.Application application)
    {
        Application = application;
    }

    #endregion
}
