/*
 * Declares reads of web integration settings, either one by integration type passed as a long or
 * all of them, with a factory keyed by data source name.
 */
namespace Meldanix.Core.Data
{
    public interface IWebIntegrationSettingsDataAccess
    {
        Meldanix.Common.Core.WebIntegrations.WebIntegrationSettings GetWebIntegration(long integrationType);
        Meldanix.Common.Core.WebIntegrations.WebIntegrationSettingsList GetWebIntegrations();
    }

    public interface IWebIntegrationSettingsDataAccessFactory
    {
        IWebIntegrationSettingsDataAccess Create(string dataSource);
    }
}
