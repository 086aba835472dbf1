/*
 * Creates a new ConfigDataAccess on every request, from either a session or a data source name,
 * and returns it as the legacy config data access interface.
 */
using Meldanix.Core.ReportServices.Data;

namespace Meldanix.Core.ReportServices.Data;

internal class ConfigDataAccessLegacyProvider : IConfigDataAccessLegacyProvider
{
	public IConfigDataAccessLegacy GetConfigDataAccessLegacy(ISession session)
	{
		return new ConfigDataAccess(session);
	}
	public IConfigDataAccessLegacy GetConfigDataAccessLegacy(string dataSourceName)
	{
		return new ConfigDataAccess(dataSourceName);
	}
}
