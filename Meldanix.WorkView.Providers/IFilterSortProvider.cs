/*
 * Declares one data-source-scoped query for the sorts of a filter ID.
 */
namespace Meldanix.WorkView.Providers
{
    public interface IFilterSortProvider : IProviderBase
    {
        ICoreObjectList<IFilterSort> GetFilterSorts(string dataSourceName, long filterID);
    }
}
