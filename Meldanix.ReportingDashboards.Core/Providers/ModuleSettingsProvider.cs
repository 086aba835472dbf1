/*
 * Supplies the module settings for a data source, caching one settings object per data source
 * name. GetModuleSettings asks the data source cache for the entry under the key "moduleSettings"
 * and gives it InitializeModuleSettings as the factory, which reads the stored settings or falls
 * back to defaults.
 */
using Meldanix.Common;
using Meldanix.Common.Core;
using FenteLor;
using Meldanix.ReportingDashboards.Data;
using Meldanix.ReportingDashboards.Providers;
using Meldanix.ReportingDashboards.Services;
using Guard = Meldanix.Common.Guard;

namespace Meldanix.ReportingDashboards.Core.Providers
{
    public class ModuleSettingsProvider : IModuleSettingsProvider
    {
        IConfigDataAccess _dataAccess;
        IDataSourceCacheService _dataSourceCacheService;

        public ModuleSettingsProvider(IConfigDataAccess dataAccess, IDataSourceCacheService dataSourceCacheService)
        {
            Guard.VerifyArgumentNotNull(dataAccess, "dataAccess");
            Guard.VerifyArgumentNotNull(dataSourceCacheService, "dataSourceCacheService");
            
            _dataAccess = dataAccess;
            _dataSourceCacheService = dataSourceCacheService;
        }
        public IModuleSettings GetModuleSettings(string dataSourceName)
        {
            // Blank names are rejected before the cache call, since the name is both the first
            // argument to the cache and the argument to the settings query.
            Guard.StringIsNotNullOrWhitespace(dataSourceName, "dataSourceName");

            return ((ICacheService<string>)_dataSourceCacheService).GetModuleData(
                dataSourceName,
                "moduleSettings",
                () => InitializeModuleSettings(dataSourceName));
        }

        private IModuleSettings InitializeModuleSettings(string dataSourceName)
        {
            rptsettings settings = _dataAccess.GetSettings(dataSourceName);
            if (null == settings)
            {
                // no stored settings, so create default ones
                return new ModuleSettings();
            }
            return new ModuleSettings(settings);
        }
    }
}
