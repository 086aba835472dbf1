/*
 * Reads web integration settings rows from a data source: the row that matches one integration
 * type, or every row. The two queries are static, built once and shared by all instances. Each
 * call runs one of them on a new data operation and maps the result to settings objects.
 */
using Meldanix.Common.Core.WebIntegrations;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Data.StaticQuery;
using FenteLor;

namespace Meldanix.Core.Data
{
    public class WebIntegrationSettingsDataAccess : DataAccessBase, IWebIntegrationSettingsDataAccess
    {
        /// <summary>
        /// The one Value placeholder is filled by the integrationType argument in
        /// GetWebIntegration.
        /// </summary>
        private static readonly IQuery WebIntegrationQuery = Select
            .From<webintegrationsettings>(null)
            .Where.Column(webintegrationsettings.Columns.INTEGRATIONTYPE).Equals.Value
            .EndQuery;

        private static readonly IQuery WebIntegrationsQuery = Select
            .From<webintegrationsettings>(null)
            .EndQuery;

        public WebIntegrationSettingsDataAccess(string datasourceName) : base(datasourceName)
        {
        }

        public WebIntegrationSettings GetWebIntegration(long integrationType)
        {
            return WebIntegrationQuery.ExecuteAs<WebIntegrationSettings>(NewDataOperation(), integrationType);
        }

        public WebIntegrationSettingsList GetWebIntegrations()
        {
            return WebIntegrationsQuery.ExecuteListAs<WebIntegrationSettingsList>(NewDataOperation());
        }
    }
}
