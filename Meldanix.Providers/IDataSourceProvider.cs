/*
 * Resolves a data source object from its name.
 */
namespace Meldanix.Providers
{
    public interface IDataSourceProvider
    {
        IDataSource GetDataSource(string dataSourceName);
    }
}
