/*
 * Reads web integration settings for a data source, either one by its integration type or all of
 * them, converting context rows to WebIntegrationSettings types.
 */
using Meldanix.Common.Core.WebIntegrations;
using Meldanix.Core.Data;
using Meldanix.Core.Infrastructure;
using FenteLor;
using Meldanix.Data.Legacy;

namespace Meldanix.Core.DataAccessAdapter
{
  internal class WebIntegrationSettingsDataAccessAdapter : IWebIntegrationSettingsDataAccess
  {
    private string _dataSourceName;
    private IWebIntegrationSettingsContext _context;

    internal WebIntegrationSettingsDataAccessAdapter(string dataSource, IWebIntegrationSettingsContext context)
    {
      _dataSourceName = dataSource;
      _context = context;
    }

    public WebIntegrationSettings GetWebIntegration(long integrationType)
    {
      var dataObj = _context.GetWebIntegration(integrationType);

      // An unknown integration type yields null instead of a conversion. The list lookup has no
      // such check and converts whatever the context returns.
      if (dataObj == null)
      {
        return null;
      }

      return dataObj.ConvertTo<webintegrationsettings, WebIntegrationSettings>(_dataSourceName);
    }

    public WebIntegrationSettingsList GetWebIntegrations()
    {
      return _context.GetWebIntegrations().ConvertTo<webintegrationsettings, WebIntegrationSettingsList>(_dataSourceName);
    }
  }
}
