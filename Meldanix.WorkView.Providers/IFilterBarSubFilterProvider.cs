/*
 * Declares data-source-scoped reads of filter bar sub filters: by ID, all of them, or those for
 * one filter bar item ID.
 */
namespace Meldanix.WorkView.Providers
{
    public interface IFilterBarSubFilterProvider
    {
        IFilterBarSubFilter FromID(string dataSourceName, long filterBarSubFilterId);
        ICoreObjectList<IFilterBarSubFilter> GetFilterBarSubFilters(string dataSourceName);
        ICoreObjectList<IFilterBarSubFilter> GetFilterBarSubFilters(string dataSourceName, long filterBarItemID);
    }
}
