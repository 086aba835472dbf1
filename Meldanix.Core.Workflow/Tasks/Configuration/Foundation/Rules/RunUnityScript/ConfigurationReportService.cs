/*
 * Reports a run-Unity-script rule as two entries: which script runs, then whether the item is
 * refreshed afterwards. The script entry has the same label in both modes. In property mode its
 * value is localized text built around the property name; otherwise it is the name of the
 * repository item stored under ScriptID.
 */
#nullable enable

using System.Collections.Generic;
using System.Threading.Tasks;
using Meldanix.Common.Core.Repository.ConfigReport;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Configuration.Repository.ConfigReport;
using Meldanix.Configuration.Repository.Items;
using Meldanix.Localization;
using Meldanix.Workflow.Configuration;
using Meldanix.Workflow.Tasks;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Rules.RunUnityScript
{
    internal class ConfigurationReportService
        : ConfigurationReportServiceBase
    {
        public ConfigurationReportService(ConfigurationModule module, ITaskTypeService taskTypeService)
            : base(module, taskTypeService)
        {
        }

        public override async Task<IEnumerable<ConfigReportSetting>> GetSettingItemsAsync(ConfigurationArgs args)
        {
            List<ConfigReportSetting> items = new List<ConfigReportSetting>();

            args.Configuration.TryGetValue("GetScriptFromProperty",
                                           out bool getScriptFromProperty);
            if (getScriptFromProperty)
            {
                args.Configuration.TryGetValue("ScriptPropertyName", out string? propertyName);
                items.Add(new ConfigReportSettingNameValuePair(Strings.GetString("STR_RC_SCRIPT"),
                                                               Strings.GetString("STR_FROM_PROPERTY_PARAM", propertyName)));
            }
            else
            {
                // An ID that resolves to no item gives an empty value, but the entry is still
                // added.
                RepositoryItem? configItem = await GetRepositoryItemFromConfigItemIDAsync(args, "ScriptID");
                items.Add(new ConfigReportSettingNameValuePair(Strings.GetString("STR_RC_SCRIPT"),
                                                               configItem is not null ? await configItem.GetNameAsync() : string.Empty));
            }
            // The refresh checkbox is reported in both modes, read from the RefreshDocument key.
            args.Configuration.TryGetValue("RefreshDocument",
                                           out bool refreshItem);
            items.Add(new ConfigReportSettingCheckBox(Strings.GetString("STR_OS_REFRESH_ITEM_AFTER_SCRIPT_EXEC"),
                                                      refreshItem));

            return items;
        }
    }
}
