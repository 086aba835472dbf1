/*
 * Reads external database configurations by ID, by config type or by external system type, and
 * deletes, inserts or updates them. Delete and Insert report a bool, while Update returns a long.
 */
namespace Meldanix.Core.Data {
    public interface IExternalDatabaseConfigurationDataAccess
    {
        ExternalDatabaseConfiguration GetConfigurationByID(long externalDatabaseConfigurationID);

        ExternalDatabaseConfigurationList GetConfigurationsForConfigType(ExternalDatabaseConfigType configType);

        ExternalDatabaseConfigurationList GetConfigurationsForExternalSystem(ExternalSystemType extSystemType);

        bool Delete(long ID);

        bool Insert(ExternalDatabaseConfiguration externalDbConfig);

        long Update(ExternalDatabaseConfiguration externalDbConfig);
    }
}
