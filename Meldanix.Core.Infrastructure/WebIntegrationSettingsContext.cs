using System.Collections.Generic;
using System.Linq;
using Meldanix.Data;
using Meldanix.Data.StaticQuery;
using FenteLor;

namespace Meldanix.Core.Infrastructure
{
  /// <summary>
  /// Context for WebIntegrationSettings database interaction.
  /// </summary>  
  public class WebIntegrationSettingsContext : IWebIntegrationSettingsContext
  {
    private DatabaseContext _context;

    /// <summary>
    /// Filters on integration type; the one placeholder binds to the value passed to Execute.
    /// </summary>
    static readonly IQuery WebIntegrationQuery = Select.From<webintegrationsettings>().Where.Column(webintegrationsettings.Columns.INTEGRATIONTYPE).Equals.Value.EndQuery;
    static readonly IQuery WebIntegrationsQuery = Select.From<webintegrationsettings>().EndQuery;

    /// <summary>
    /// WebIntegrationSettingsContext Constructor
    /// </summary>
    /// <param name="context">The Database context to use to connect to the database.</param>
    internal WebIntegrationSettingsContext(DatabaseContext context)
    {
      _context = context;
    }
    /// <summary>
    /// Create a WebIntegrationSettingsContext
    /// </summary>
    /// <param name="dataSourceName">The DataSourceName to use to connect to the database.</param>
    public static IWebIntegrationSettingsContext Create(string dataSourceName)
    {
      // Opens a separate DatabaseContext for the named data source.
      return Create(new DatabaseContext(dataSourceName));
    }

    /// <summary>
    /// Create a WebIntegrationSettingsContext
    /// </summary>
    /// <param name="context">The database context to use to connect to the database.</param>
    public static IWebIntegrationSettingsContext Create(DatabaseContext context)
    {
      return new WebIntegrationSettingsContext(context);
    }

    /// <summary>
    /// Retrieve the WebIntegrationSettings information for single web integration type from the database.
    /// </summary>
    public webintegrationsettings GetWebIntegration(long integrationType)
    {
      // Returns null when no row has this integration type; if more than one does, only the first
      // mapped row is returned.
      return _context.Execute(WebIntegrationQuery, integrationType).Select((x) => x.GetDataObject<webintegrationsettings>()).FirstOrDefault();
    }

    /// <summary>
    /// Retrieve the WebIntegrationSettings information for all web integration types from the database.
    /// </summary>
    public IEnumerable<webintegrationsettings> GetWebIntegrations()
    {
      // Reads settings for all integration types; mapping is deferred until enumeration.
      return _context.Execute(WebIntegrationsQuery).Select((x) => x.GetDataObject<webintegrationsettings>());
    }
  }
}
