/*
 * Declares a full-text search over one catalog, given by long identifier, taking a search string,
 * search parameters and a count.
 */
namespace Meldanix.Unity.WorkView.Services
{
    internal interface IFullTextServiceAccess
    {
        Meldanix.Unity.WorkView.FullTextQueryResultItemList ExecuteSearch(
            long CatalogID,
            string SearchString,
            Meldanix.Unity.WorkView.FullTextSearchParameters searchParameters,
            long count);
    }
}
