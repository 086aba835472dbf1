/*
 * Declares reading external database configurations by ID, by config type or by external system
 * type. It also declares delete, insert and update of externaldbconfig records. Delete and update
 * return a long, and insert returns a bool.
 */
using FenteLor;
using System.Collections.Generic;

namespace Meldanix.Core.Infrastructure
{
    public interface IExternalDatabaseConfigurationContext
    {
        externaldbconfig GetConfigurationByID(long externalDatabaseConfigurationID);
        IEnumerable<externaldbconfig> GetConfigurationsForConfigType(long configType);
        IEnumerable<externaldbconfig> GetConfigurationsForExternalSystem(long extSystemType);
        long Delete(long ID);
        bool InsertExternaldbConfig(externaldbconfig externaldbConfig);
        long UpdateExternaldbConfig(externaldbconfig externaldbConfig);
    }
}
