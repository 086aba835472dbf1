/*
 * Builds the configuration report rows for the add-auto-approved-user action from its stored
 * settings. It first reads the approval process ID and resolves it through the repository into a
 * display row. The user source value then picks at most one user row: a fixed current-user label,
 * a keyword type resolved to its display name, or the stored property name. Each lookup is awaited
 * in turn, so the process row always comes before the user row.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Repository.ConfigReport;
using Meldanix.Common.Core.Workflow;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Configuration.Repository;
using Meldanix.Configuration.Repository.ConfigReport;
using Meldanix.Configuration.Repository.Items;
using Meldanix.Workflow.Tasks.WAM.Actions.AddAutoApprovedUser;
using Strings = Meldanix.Localization.Strings;

using UserForType = Meldanix.Workflow.WAM.ApprovalUserFromType;

namespace Meldanix.Core.Workflow.Tasks.Configuration.WAM.Actions.AddAutoApprovedUser
{
    internal class ConfigurationReportService : ConfigurationReportServiceBase
    {
        public ConfigurationReportService(ConfigurationModule module,
                                          Meldanix.Workflow.Tasks.ITaskTypeService taskTypeService)
            : base(module, taskTypeService)
        {
        }

        /// <summary>
        /// Same layout as the approve/reject report, but with the approval process in place of
        /// lifecycle, queue and status.
        /// </summary>
        public override async Task<IEnumerable<ConfigReportSetting>> GetSettingItemsAsync(ConfigurationArgs args)
        {
            List<ConfigReportSetting> items = new List<ConfigReportSetting>();

            // process
            ItemID processId;
            // The result of TryGetValue is ignored, so a missing ProcessID leaves whatever value
            // TryGetValue puts in processId, and that value is still passed to CreateAsync to
            // build the row.
            args.Configuration.TryGetValue("ProcessID", out processId);
            // CreateAsync gets the repository so the row can show the process by name instead of
            // by raw ID.
            items.Add(await ConfigReportSettingNameValuePair.CreateAsync(Meldanix.Localization.Strings.GetString("STR_OS_APPROVAL_PROCESS"),
                                                                                  args.Repository,
                                                                                  processId));

            // source
            long sourceTypeValue;
            // An unset source reads as 0; the rows added then depend on which UserForType member
            // is 0.
            args.Configuration.TryGetValue("UserFromType", out sourceTypeValue);
            if (sourceTypeValue == (long)UserForType.Current)
            {
                // The current-user source has no further setting, so its value is a fixed
                // localized label and needs no lookup.
                items.Add(new ConfigReportSettingNameValuePair(Strings.GetString("STR_OS_USER"), Strings.GetString("STR_OS_CURRENT")));
            }
            // This uses if rather than else-if, but the values are exclusive, so one user row at
            // most is added.
            if (sourceTypeValue == (long)UserForType.Keyword)
            {
                // The keyword type is looked up from its stored ID. When no item comes back, the
                // row's parameter is an empty string instead of a display name.
                RepositoryItem ri = await GetRepositoryItemFromConfigItemIDAsync(args, "KeywordTypeID");
                items.Add(new ConfigReportSettingNameValuePair(
                                                     Strings.GetString("STR_OS_USER"),
                                                     Strings.GetString("STR_FROM_KEYWORD_PARAM", ri != null ? await ri.GetDisplayNameAsync() : string.Empty)));
            }
            else if (sourceTypeValue == (long)UserForType.Property)
            {
                string propName;
                // A missing PropertyName is not checked for here; whatever TryGetValue leaves in
                // propName goes straight into the formatted text.
                args.Configuration.TryGetValue("PropertyName", out propName);
                items.Add(new ConfigReportSettingNameValuePair(Strings.GetString("STR_OS_USER"),
                                                               Strings.GetString("STR_FROM_PROPERTY_PARAM", propName)));
            }
            // Example: with UserFromType set to the Property value and PropertyName "Dept", two
            // rows come back: the process row, then a user row built from STR_FROM_PROPERTY_PARAM
            // with "Dept".
            return items;
        }
    }
}
