/*
 * Default factory that creates a new WebIntegrationSettingsDataAccess for the given data source
 * name on each call.
 */
namespace Meldanix.Core.Data
{
    internal class WebIntegrationSettingsDataAccessFactory : IWebIntegrationSettingsDataAccessFactory
    {
        public IWebIntegrationSettingsDataAccess Create(string dataSource)
        {
            return new WebIntegrationSettingsDataAccess(dataSource);
        }
    }
}
