/*
 * Produces the configuration report rows for the cancel-bundle action, always in the same order:
 * one row naming the composer profile and one giving the bundle property name, each under a
 * localized label.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Meldanix.Common.Core;
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Repository.ConfigReport;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Configuration.Repository.ConfigReport;
using Meldanix.Localization;
using Meldanix.Workflow.Tasks;

namespace Meldanix.Core.Workflow.Tasks.Configuration.ContentComposer.Actions.CancelContentComposerBundle
{
    internal class ConfigurationReportService : ConfigurationReportServiceBase
    {
        public ConfigurationReportService(ConfigurationModule module, ITaskTypeService taskTypeService) : base(module, taskTypeService)
        {
        }

        /// <summary>
        /// Builds the report rows; a missing profile or bundle property shows as an empty string,
        /// not null.
        /// </summary>
        public override async Task<IEnumerable<ConfigReportSetting>> GetSettingItemsAsync(ConfigurationArgs args)
        {
            var settings = new List<ConfigReportSetting>();
            
            // Resolves the stored profile item ID through the repository so that the row shows the
            // profile's name instead of its ID.
            var profile = await GetRepositoryItemFromConfigItemIDAsync(args, PropertyNamesBase.CCProfileID);
            settings.Add(new ConfigReportSettingNameValuePair(Strings.GetString("STR_OS_CONTENTCOMPOSER_PROFILE"), profile == null ? string.Empty : await profile.GetNameAsync()));
            
            // The return value is not checked, so the row is added whether or not the key exists.
            args.Configuration.TryGetValue(PropertyNames.BundleIdPropertyName, out string bundleProperty);
            settings.Add(new ConfigReportSettingNameValuePair(Strings.GetString("STR_OS_CCM_BUNDLE_PROPERTY_NAME"), bundleProperty ?? string.Empty));

            return settings;
        }
    }
}
