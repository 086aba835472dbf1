/*
 * Builds web integration settings adapters; the single-argument overload creates a context from
 * the data source name and delegates to the two-argument overload.
 */
using Meldanix.Core.Data;
using Meldanix.Core.Infrastructure;
using Meldanix.Data.Legacy;
using FenteLor;

namespace Meldanix.Core.DataAccessAdapter
{
  /// <summary>
  /// Creates web integration adapters for a named data source.
  /// </summary>
  public class WebIntegrationSettingsDataAccessAdapterFactory : IWebIntegrationSettingsDataAccessFactory
  {
    public IWebIntegrationSettingsDataAccess Create(string dataSource)
    {
      return Create(dataSource, WebIntegrationSettingsContext.Create(dataSource));
    }

    public IWebIntegrationSettingsDataAccess Create(string dataSource, IWebIntegrationSettingsContext context)
    {
      // Each call builds a new adapter around the given context.
      return new WebIntegrationSettingsDataAccessAdapter(dataSource, context);
    }
  }
}
