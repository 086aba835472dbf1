/*
 * Gives per-data-source access to the web integration settings. The full list is loaded through
 * the registered data access service and fetched via CoreUtility under the WebIntegrationSettings
 * cache key.
 */
using Meldanix.Core.Data;
using Meldanix.Core;
using Meldanix.Core.Security;
using Meldanix.Core.Security.CryptoFactory;
using Meldanix.Data.Legacy;
using FenteLor;
using Meldanix.Types;
using System.Linq;

namespace Meldanix.Common.Core.WebIntegrations
{
    public class WebIntegrationSettingsList : DataObjectList<WebIntegrationSettings>
    {
        /// <summary>
        /// Static, so every call shares one loader that runs loadSettings for a given data source
        /// name.
        /// </summary>
        private static DatasourceLoader<WebIntegrationSettingsList> _loader = new DatasourceLoader<WebIntegrationSettingsList>(loadSettings);
        
        public static WebIntegrationSettingsList GetWebIntegrationSettings(string dataSourceName)
        {
            return CoreUtility.GetDatasourceCollection(dataSourceName, _loader, CacheKey.WebIntegrationSettings);
        }
        /// <summary>
        /// Returns the first setting whose IntegrationType matches, or null when the list is null
        /// or nothing matches; if several entries match, list order decides which one is returned.
        /// </summary>
        public static WebIntegrationSettings GetWebIntegrationSetting(string dataSourceName, long integrationType)
        {
            WebIntegrationSettingsList list = GetWebIntegrationSettings(dataSourceName);

            if (list == null)
            {
                return null;
            }
            return list.Where(setting => setting.IntegrationType == integrationType)
                                .FirstOrDefault();
        }

        private static WebIntegrationSettingsList loadSettings(string dsn)
        {
            return WebIntegrationSettingsDataAccessRegistry.Instance.GetService()
                .Create(dsn).GetWebIntegrations();
        }
    }
}
