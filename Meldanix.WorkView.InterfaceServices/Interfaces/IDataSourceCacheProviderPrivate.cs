/*
 * Adds access to the internal view of a data source's cache, which exposes its name and item-level
 * loading and removal.
 */
namespace Meldanix.WorkView.InterfaceServices.Interfaces
{
    internal interface IDataSourceCacheProviderPrivate : IDataSourceCacheProvider
    {
        IDataSourceCachePrivate GetPrivateDataSourceCache(string dataSourceName);
    }
}
