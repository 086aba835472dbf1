namespace Meldanix.ReportingDashboards.Providers
{
    using System.Collections.Generic;
    using Meldanix.Public;
    using FenteLor;

    /// <summary>
    /// Defines a service to construct and retrieve an IGlobalSelectList.
    /// </summary>
    public interface IGlobalSelectListProvider
    {
        /// <summary>
        /// Constructs an IGlobalSelectList from the database element rptselectlists.
        /// </summary>
        /// <param name="dbElem">The element to use as the backing element.</param>
        /// <returns>IGlobalSelectList.</returns>
        IGlobalSelectList ConstructFromElement(IElement dbElem);

        /// <summary>
        /// Constructs an IGlobalSelectList from the rptselectlists database schema.
        /// </summary>
        /// <param name="dbObject">The database object.</param>
        /// <returns>IGlobalSelectList.</returns>
        IGlobalSelectList ConstructFromDatabaseObject(rptselectlist dbObject);

        /// <summary>
        /// Retrieve an IGlobalSelectList from the ID.
        /// </summary>
        /// <param name="dataSourceName">The identifier of the data source.</param>
        /// <param name="id">The list ID to retrieve.</param>
        /// <returns>The list.</returns>
        IGlobalSelectList GetGlobalSelectListByID(string dataSourceName, long id);

        /// <summary>
        /// Get the Global Select Lists.
        /// </summary>
        /// <param name="dataSourceName">The data source name.</param>
        /// <param name="includeXml">Whether to include the XML of the Select Lists.</param>
        /// <returns>
        /// IEnumerable{GlobalSelectList}.
        /// </returns>
        IEnumerable<IGlobalSelectList> GetGlobalSelectLists(string dataSourceName, bool includeXml);
    }
}
