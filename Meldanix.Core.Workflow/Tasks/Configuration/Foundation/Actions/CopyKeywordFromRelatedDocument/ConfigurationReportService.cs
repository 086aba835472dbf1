/*
 * Builds the configuration report rows for the copy-keyword-from-related action.
 * GetSettingItemsAsync awaits one keyword row for each side through GetKeywordTypeSettingAsync,
 * then adds a check box for the truncate flag. Each keyword row reads its side's from-property
 * flag. It then shows either a localized property text or the display name of the keyword type
 * item that the base class resolves from the configured ID.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Meldanix.Common.Core.Repository.ConfigReport;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Configuration.Repository.ConfigReport;
using Meldanix.Configuration.Repository.Items;
using Meldanix.Core.Workflow.Tasks.Configuration.Attributes;
using Meldanix.Localization;
using Meldanix.Workflow.Tasks;
using Meldanix.Workflow.Tasks.Actions.CopyKeywordFromRelatedItems;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Actions.CopyKeywordFromRelatedDocument
{
    /// <summary>
    /// The base holds the module and the task type service; this class only supplies the rows.
    /// </summary>
    internal class ConfigurationReportService : ConfigurationReportServiceBase
    {
        public ConfigurationReportService(ConfigurationModule module, ITaskTypeService taskTypeService)
            : base(module, taskTypeService)
        {
        }

        /// <summary>
        /// Rows come in the order source keyword, destination keyword, truncate flag.
        /// </summary>
        public override async Task<IEnumerable<ConfigReportSetting>> GetSettingItemsAsync(ConfigurationArgs args)
        {
            List<ConfigReportSetting> list = new List<ConfigReportSetting>();

            // Each await finishes before the next row is built, so the two keyword rows are
            // fetched one after another, not in parallel.
            list.Add(
                await GetKeywordTypeSettingAsync(args,
                    Strings.GetString("STR_RC_SOURCE_KEYWORD"),
                    TaskConfiguration.TaskConfigurationConstants.IsSourceKwtFromProp,
                    TaskConfiguration.TaskConfigurationConstants.SourceKwtPropertyName,
                    TaskConfiguration.TaskConfigurationConstants.SourceKeywordTypeID));

            list.Add(
                await GetKeywordTypeSettingAsync(args,
                    Strings.GetString("STR_RC_DESTINATION_KEYWORD"),
                    TaskConfiguration.TaskConfigurationConstants.IsDestKwtFromProp,
                    TaskConfiguration.TaskConfigurationConstants.DestKwtPropertyName,
                    TaskConfiguration.TaskConfigurationConstants.DestKeywordTypeID));

            //AllowTruncateIfLong
            args.Configuration.TryGetValue(TaskConfiguration.TaskConfigurationConstants.AllowTruncateIfLong, out bool allowTruncateIfLong);
            // A missing flag leaves allowTruncateIfLong false, so the box shows as unchecked.
            list.Add(new ConfigReportSettingCheckBox(Strings.GetString("STR_RC_ALLOW_TRUNCATE_IF_LONG"), allowTruncateIfLong));

            return list;
        }

        /// <summary>
        /// Shows either the property name or the keyword type's display name, never both, chosen by
        /// the isFromPropKey flag, which is false when absent.
        /// </summary>
        private async Task<ConfigReportSetting> GetKeywordTypeSettingAsync(ConfigurationArgs args, string label, string isFromPropKey, string propKey, string keywordTypeKey)
        {
            args.Configuration.TryGetValue(isFromPropKey, out bool isFromProp);
            if (isFromProp)
            {
                // A missing property name is passed into the format string as null.
                args.Configuration.TryGetValue(propKey, out string property);
                return new ConfigReportSettingNameValuePair(
                    label, Strings.GetString("STR_FROM_PROPERTY_PARAM", property));
            }

            // This line is reached only when the flag is false or absent; the base resolves the
            // repository item from the ID stored under keywordTypeKey.
            RepositoryItem keywordType = await GetRepositoryItemFromConfigItemIDAsync(args, keywordTypeKey);
            // An ID that resolves to no item gives an empty value instead of an error, so the row
            // still appears in the report.
            return new ConfigReportSettingNameValuePair(
                label, keywordType is not null ? await keywordType.GetDisplayNameAsync() : string.Empty);
        }
    }
}
