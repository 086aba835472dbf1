/*
 * Fetches an external database configuration by data source name and ID, passing the call straight
 * to ExternalDatabaseConfiguration and returning its result as is.
 */
using Meldanix.ReportingDashboards.CoreAbstractions.Meldanix.Core;
using Meldanix.Core.ReportServices;

namespace Meldanix.Core.ReportServices.CoreAbstractions.Meldanix.Core
{
	public class CoreAbsExternalDatabaseConfigurationProvider : ICoreAbsExternalDatabaseConfigurationProvider
	{
		public ExternalDatabaseConfiguration GetConfigurationByID(string dataSourceName, long externalDatabaseConfigurationID)
		{
			return ExternalDatabaseConfiguration.GetConfigurationByID(dataSourceName, externalDatabaseConfigurationID);
		}
	}
}
