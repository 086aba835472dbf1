/*
 * Builds the report rows that describe an approve-or-reject task's saved settings: lifecycle,
 * approval queue, resulting status and where the acting user comes from. Each value is read from
 * the configuration by key. Item IDs become named rows through the repository, and enum values
 * become localized text. Rows are added in a fixed order, and the user row appears only for a
 * recognised user source.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Repository.ConfigReport;
using Meldanix.Common.Core.Workflow;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Configuration.Repository.ConfigReport;
using Meldanix.Configuration.Repository.Items;
using Meldanix.Workflow.Shared.WAM;
using Meldanix.Workflow.Tasks.WAM.Actions.ApproveRejectItem;
using Strings = Meldanix.Localization.Strings;

using UserForType = Meldanix.Workflow.WAM.ApprovalUserFromType;

namespace Meldanix.Core.Workflow.Tasks.Configuration.WAM.Actions.ApproveRejectItem
{
    internal class ConfigurationReportService : ConfigurationReportServiceBase
    {
        public ConfigurationReportService(ConfigurationModule module,
                                          Meldanix.Workflow.Tasks.ITaskTypeService taskTypeService)
            : base(module, taskTypeService)
        {
        }

        public override async Task<IEnumerable<ConfigReportSetting>> GetSettingItemsAsync(ConfigurationArgs args)
        {
            List<ConfigReportSetting> items = new List<ConfigReportSetting>();

            // lifecycle
            ItemID lifeCycleItemId;
            // The TryGetValue result is ignored. When LifeCycleID is absent, the default out value
            // goes to CreateAsync, so the lifecycle row is added either way.
            args.Configuration.TryGetValue("LifeCycleID", out lifeCycleItemId);
            items.Add(await ConfigReportSettingNameValuePair.CreateAsync(Strings.GetString("STR_RC_LIFECYCLE"), args.Repository, lifeCycleItemId));

            // approval queue
            ItemID apprvQueueItemId;
            // As with the lifecycle, a missing QueueID still produces a row, built from the
            // default out value.
            args.Configuration.TryGetValue("QueueID", out apprvQueueItemId);
            items.Add(await ConfigReportSettingNameValuePair.CreateAsync(Strings.GetString("STR_RC_APPROVAL_QUEUE"), args.Repository, apprvQueueItemId));

            // status
            long status;
            // Status is stored as a long and cast back to ApprovalStatusType. The enum row gets
            // localized labels for Approved and Rejected only.
            args.Configuration.TryGetValue("Status", out status);
            items.Add(new ConfigReportSettingEnumNameValue<ApprovalStatusType>(Strings.GetString("STR_RC_STATUS"), (ApprovalStatusType)status,
                new KeyValuePair<ApprovalStatusType, string>[]
                {
                    new KeyValuePair<ApprovalStatusType, string>(ApprovalStatusType.Approved, Strings.GetString("STR_RC_APPROVED")),
                    new KeyValuePair<ApprovalStatusType, string>(ApprovalStatusType.Rejected, Strings.GetString("STR_RC_REJECTED"))
                }));

            // user
            long sourceTypeValue;
            args.Configuration.TryGetValue("UserFromType", out sourceTypeValue);
            // The user row depends on UserFromType: Current gives fixed text, Keyword names the
            // keyword type, and Property names the property. A value matching none of these adds
            // no user row.
            if (sourceTypeValue == (long)UserForType.Current)
            {
                items.Add(new ConfigReportSettingNameValuePair(Strings.GetString("STR_OS_USER"), Strings.GetString("STR_OS_CURRENT")));
            }
            if (sourceTypeValue == (long)UserForType.Keyword)
            {
                // The keyword type is resolved from the KeywordTypeID key. If no item comes back,
                // the formatted text gets an empty name.
                RepositoryItem ri = await GetRepositoryItemFromConfigItemIDAsync(args, "KeywordTypeID");
                items.Add(new ConfigReportSettingNameValuePair(
                                                     Strings.GetString("STR_OS_USER"),
                                                     Strings.GetString("STR_FROM_KEYWORD_PARAM", ri != null ? await ri.GetDisplayNameAsync() : string.Empty)));
            }
            else if (sourceTypeValue == (long)UserForType.Property)
            {
                string propName;
                // A missing PropertyName leaves propName at its default, and that value goes into
                // the format string as is.
                args.Configuration.TryGetValue("PropertyName", out propName);
                items.Add(new ConfigReportSettingNameValuePair(Strings.GetString("STR_OS_USER"),
                                                               Strings.GetString("STR_FROM_PROPERTY_PARAM", propName)));
            }
            return items;
        }
    }
}
