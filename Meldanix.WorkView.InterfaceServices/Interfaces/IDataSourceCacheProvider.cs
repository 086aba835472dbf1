/*
 * Returns the cache for a data source name and clears a named data source's cache.
 */
namespace Meldanix.WorkView.InterfaceServices.Interfaces
{
    internal interface IDataSourceCacheProvider
    {
        IDataSourceCache GetDataSourceCache(string dataSourceName);

        void ClearDataSourceCache(string dataSourceName);
    }
}
