/*
 * Builds the configuration report rows for the Copy Keyword action: a source keyword row, a
 * destination keyword row and an allow-truncate checkbox row, in that order. Both keyword rows
 * come from GetKeywordTypeSettingAsync, which is given different configuration keys for each side.
 * A stored flag decides whether a side is described by a property name or by the display name of a
 * keyword type item, which the base class helper resolves from a stored ID. The result of each
 * TryGetValue call is ignored, so the value left in the out variable is what gets reported.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Meldanix.Common.Core.Repository.ConfigReport;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Configuration.Repository.ConfigReport;
using Meldanix.Configuration.Repository.Items;
using Meldanix.Localization;
using Meldanix.Workflow.Tasks;

namespace Meldanix.Core.Workflow.Tasks.Configuration.
    Foundation.Actions.CopyKeyword
{
    /// <summary>
    /// Implements an <see cref="ITaskTypeConfigurationReportService"/> for the
    /// Copy Keyword workflow action.
    /// </summary>
    internal class ConfigurationReportService :
        ConfigurationReportServiceBase
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ConfigurationReportService"/> class.
        /// </summary>
        /// <param name="module">The Configuration module.</param>
        /// <param name="taskTypeService">
        /// The <see cref="ITaskTypeService"/> instance associated with this
        /// service. Can be used to get associated Task Types and Task Type Users.
        /// </param>
        public ConfigurationReportService(ConfigurationModule module,
            ITaskTypeService taskTypeService)
            : base(module, taskTypeService)
        {
        }


        /// <inheritdoc />
        public override async Task<IEnumerable<ConfigReportSetting>> 
            GetSettingItemsAsync(ConfigurationArgs args)
        {
            // The two awaits run one after the other inside the collection initializer, so the
            // source row always comes before the destination row.
            var configList = new List<ConfigReportSetting>
            {
                await GetKeywordTypeSettingAsync(args,
                    Strings.GetString("STR_RC_SOURCE_KEYWORD"),
                    "IsSourceKwtFromProp",
                    "SourceKwtPropertyName",
                    "SourceKeywordTypeID"),

                await GetKeywordTypeSettingAsync(args,
                    Strings.GetString("STR_RC_DESTINATION_KEYWORD"),
                    "IsDestKwtFromProp",
                    "DestKwtPropertyName",
                    "DestKeywordTypeID")
            };

            // The truncate checkbox is added after both keyword rows, which makes it the last row
            // of the report.
            args.Configuration.TryGetValue("AllowTruncateIfLong", out bool allowTruncate);
            configList.Add(new ConfigReportSettingCheckBox(Strings.GetString("STR_RC_ALLOW_TRUNCATE_IF_LONG"), allowTruncate));

            return configList;
        }

        /// <summary>
        /// Produces one name/value row for one side of the copy; for the source side the keys
        /// passed in are "IsSourceKwtFromProp", "SourceKwtPropertyName" and "SourceKeywordTypeID".
        /// </summary>
        private async Task<ConfigReportSetting> GetKeywordTypeSettingAsync(ConfigurationArgs args, string label, string isFromPropKey, string propKey, string keywordTypeKey)
        {
            // When this flag is true the keyword type is named by a property, so no repository
            // lookup is done.
            args.Configuration.TryGetValue(isFromPropKey, out bool isKwtFromProp);
            if (isKwtFromProp)
            {
                // The property name is formatted into the STR_FROM_PROPERTY_PARAM string exactly
                // as it was read, with no check for a blank value.
                args.Configuration.TryGetValue(propKey, out string propName);
                return new ConfigReportSettingNameValuePair(label,
                    Strings.GetString("STR_FROM_PROPERTY_PARAM", propName));
            }
            else
            {
                // If no item comes back for the stored ID, the value cell is the empty string
                // instead of a display name.
                var kwtItem = await GetRepositoryItemFromConfigItemIDAsync(args, keywordTypeKey);
                return new ConfigReportSettingNameValuePair(label,
                    kwtItem != null ? await kwtItem.GetDisplayNameAsync() : string.Empty);
            }
        }
    }
}
