/*
 * Abstracts looking up an external database configuration by its ID within a named data source.
 */
namespace Meldanix.ReportingDashboards.CoreAbstractions.Meldanix.Core
{
    public interface ICoreAbsExternalDatabaseConfigurationProvider
    {
        global::Meldanix.Core.ExternalDatabaseConfiguration GetConfigurationByID(string dataSourceName, long externalDatabaseConfigurationID);
    }
}
