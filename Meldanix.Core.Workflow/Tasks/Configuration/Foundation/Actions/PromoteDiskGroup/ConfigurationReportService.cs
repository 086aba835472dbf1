/*
 * Builds the configuration report rows for the promote disk group action, chosen by the stored
 * PromoteOption. The specific option reports the chosen disk group's display name. The
 * keyword-based option reports the keyword type through a localized template, plus a check box for
 * whether the keyword holds the disk group number. The document option reports a fixed localized
 * label, and any other option value produces an empty report.
 */
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Repository.ConfigReport;
using Meldanix.Common.Core.Workflow;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Configuration.Repository.ConfigReport;
using Meldanix.Configuration.Repository.Items;
using Meldanix.Workflow.Tasks;
using Meldanix.Workflow.Tasks.Actions.PromoteDiskGroup;
using System.Collections.Generic;
using System.Threading.Tasks;

using Strings = Meldanix.Localization.Strings;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Actions.PromoteDiskGroup
{
    class ConfigurationReportService : ConfigurationReportServiceBase
    {
        public ConfigurationReportService(ConfigurationModule module, ITaskTypeService taskTypeService)
            : base(module, taskTypeService)
        {
        }

        public override async Task<IEnumerable<ConfigReportSetting>> GetSettingItemsAsync(ConfigurationArgs args)
        {
            var settings = new List<ConfigReportSetting>();

            long currentOption;
            args.Configuration.TryGetValue("PromoteOption", out currentOption);
            // A value that matches none of the three cases falls through to default and adds no
            // rows.
            var option = (TaskConfiguration.DiskGroupPromotingOption)currentOption;
            switch (option)
            {
                case TaskConfiguration.DiskGroupPromotingOption.Specific:
                    {
                        RepositoryItem diskGroup = await GetRepositoryItemFromConfigItemIDAsync(args, "SpecificDiskGroupID");
                        // An unresolved disk group still yields a row, with an empty name.
                        settings.Add(new ConfigReportSettingNameValuePair(Strings.GetString("STR_RC_DISKGROUP"), diskGroup == null ? string.Empty : await diskGroup.GetDisplayNameAsync()));
                        break;
                    }
                case TaskConfiguration.DiskGroupPromotingOption.KeywordBased:
                    {
                        RepositoryItem keyword = await GetRepositoryItemFromConfigItemIDAsync(args, "KeywordTypeID");
                        // The keyword type's display name fills the STR_FROM_KEYWORD_PARAM
                        // template. A keyword type that cannot be found fills it with an empty
                        // string.
                        settings.Add(new ConfigReportSettingNameValuePair(Strings.GetString("STR_RC_DISKGROUP"),
                            Strings.GetString("STR_FROM_KEYWORD_PARAM", keyword == null ? string.Empty : await keyword.GetDisplayNameAsync())));

                        bool hasKeywordTypeDiskGroupId;
                        // The TryGetValue result is ignored; the check box shows whatever value
                        // the call leaves in the variable.
                        args.Configuration.TryGetValue("KeyContainsDiskGroupID", out hasKeywordTypeDiskGroupId);
                        settings.Add(new ConfigReportSettingCheckBox(Strings.GetString("STR_RC_WF_KEYWORD_CONTAINS_DISKGROUP_NUMBER"), hasKeywordTypeDiskGroupId));
                        break;
                    }
                case TaskConfiguration.DiskGroupPromotingOption.Document:
                    // No repository lookup is needed here, because the row is a fixed localized
                    // label.
                    settings.Add(new ConfigReportSettingNameValuePair(Strings.GetString("STR_RC_DISKGROUP"), Strings.GetString("STR_RC_WF_USE_DOCUMENT_DISK_GROUP")));
                    break;
                default:
                    break;
            }

            return settings;
        }
    }
}
