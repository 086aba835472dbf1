/*
 * Declares one read returning the filter bar sub-filters of a data source.
 */
namespace Meldanix.WorkView.Data
{
    internal interface IFilterBarSubFilterDataAccess
    {
        ICoreObjectList<IFilterBarSubFilter> GetFilterBarSubFilters(string dataSourceName);
    }
}
