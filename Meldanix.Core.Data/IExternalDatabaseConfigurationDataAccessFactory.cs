/*
 * Factory returning an IExternalDatabaseConfigurationDataAccess for a data source name.
 */
namespace Meldanix.Core.Data
{
    public interface IExternalDatabaseConfigurationDataAccessFactory
    {
        IExternalDatabaseConfigurationDataAccess Create(string dataSourceName);
    }
}
