/*
 * Builds report rows for the set-keyword-to-user-name task: how the keyword type is chosen, then
 * the real-name checkbox. IsKwtFromProp picks whether the keyword type row shows a property name
 * or a stored keyword type. Only one of those two sources is ever read.
 */
using System.Threading.Tasks;
using System.Collections.Generic;
using Meldanix.Configuration.Repository;
using Meldanix.Configuration.Repository.ConfigReport;
using Meldanix.Configuration.Repository.Items;
using Meldanix.Common.Core.Repository.ConfigReport;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Actions.SetKeywordToUserName;
using Strings = Meldanix.Localization.Strings;
using Meldanix.Workflow.Tasks;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Actions.SetKeywordToUserName
{
    internal class ConfigurationReportService : ConfigurationReportServiceBase
    {
        public ConfigurationReportService(ConfigurationModule module, ITaskTypeService taskTypeService)
            : base(module, taskTypeService)
        {
        }

        public async override Task<IEnumerable<ConfigReportSetting>> GetSettingItemsAsync(ConfigurationArgs args)
        {
            var cfgItems = new List<ConfigReportSetting>();

            // The read result is ignored; this flag alone picks the branch below.
            args.Configuration.TryGetValue("IsKwtFromProp", out bool isKwtFromProp);

            if (isKwtFromProp)
            {
                args.Configuration.TryGetValue("KwtPropertyName", out string keywordTypePropName);
                // The row keeps the keyword type label, but its value is the localized
                // from-property text with the property name filled in.
                cfgItems.Add(new ConfigReportSettingNameValuePair(Strings.GetString("STR_RC_KEYWORDTYPE"), 
                    Strings.GetString("STR_FROM_PROPERTY_PARAM", keywordTypePropName)));
            }
            else
            {
                // Only this branch queries the repository; an unresolved id shows an empty name.
                var keywordType = await GetRepositoryItemFromConfigItemIDAsync<KeywordType>(args, "KeywordTypeID");
                cfgItems.Add(new ConfigReportSettingNameValuePair(Strings.GetString("STR_RC_KEYWORDTYPE"),
                    keywordType != null ? await keywordType.GetDisplayNameAsync() : string.Empty));
            }

            args.Configuration.TryGetValue("UseRealName", out bool useRealName);
            // This row is added after both branches, so the list always holds exactly two rows.
            cfgItems.Add(new ConfigReportSettingCheckBox(Strings.GetString("STR_RC_USE_REAL_NAME"), useRealName));

            return cfgItems;
        }
    }
}
