/*
 * Builds the configuration report rows for the replace-status action from its stored settings.
 * GetSettingItemsAsync reads each key with TryGetValue and ignores whether the key was found. Life
 * cycle and queue IDs are resolved through the repository by CreateAsync. A user row is added only
 * for a recognized UserType, and two status rows come from the shared helper. Missing values still
 * yield rows, except for the user row, so an incomplete configuration still reports.
 */
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Repository.ConfigReport;
using Meldanix.Common.Core.Workflow;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Configuration.Repository;
using Meldanix.Configuration.Repository.ConfigReport;
using Meldanix.Localization;
using Meldanix.Workflow.Shared.WAM;
using Meldanix.Workflow.Tasks;
using Meldanix.Workflow.Tasks.WAM.Actions.ReplaceApprovalStatus;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Meldanix.Core.Workflow.Tasks.Configuration.WAM.Actions.ReplaceApprovalStatus
{
    /// <summary>
    /// Lists the replace-status action's settings: life cycle, queue, user scope, and the from and
    /// to statuses.
    /// </summary>
    internal class ConfigurationReportService : ConfigurationReportServiceBase
    {
        public ConfigurationReportService(ConfigurationModule module, ITaskTypeService taskTypeService)
            : base(module, taskTypeService)
        {
        }

        /// <summary>
        /// Each repository lookup is awaited in turn, so rows always come out in the order life
        /// cycle, queue, optional user, from status, to status.
        /// </summary>
        public override async Task<IEnumerable<ConfigReportSetting>> GetSettingItemsAsync(ConfigurationArgs args)
        {
            var items = new List<ConfigReportSetting>();

            // A missing LifeCycleID leaves lifeCycleID at the ItemID default, and CreateAsync
            // still gets it, so the row is never skipped.
            args.Configuration.TryGetValue("LifeCycleID", out Meldanix.Common.Core.Configuration.ItemID lifeCycleID);
            items.Add(await ConfigReportSettingNameValuePair.CreateAsync(Strings.GetString("STR_RC_LIFECYCLE"),
                                                                         args.Repository,
                                                                         lifeCycleID));
            // The queue follows the same pattern as the life cycle, reading the QueueID key.
            args.Configuration.TryGetValue("QueueID", out Meldanix.Common.Core.Configuration.ItemID queueID);
            items.Add(await ConfigReportSettingNameValuePair.CreateAsync(Strings.GetString("STR_RC_APPROVAL_QUEUE"),
                                                                         args.Repository,
                                                                         queueID));

            // With no UserType, or a value matching no case, the user row is left out altogether,
            // unlike the status rows, which are always added.
            if (args.Configuration.TryGetValue("UserType", out long userType))
            {
                switch ((UserTypeEnum)userType)
                {
                    case UserTypeEnum.AllUsers:
                        items.Add(new ConfigReportSettingNameValuePair(Strings.GetString("STR_RC_USER"),
                                                                       Strings.GetString("STR_RC_ALL_USERS")));
                        break;
                    case UserTypeEnum.CurrentUser:
                        items.Add(new ConfigReportSettingNameValuePair(Strings.GetString("STR_RC_USER"),
                                                                       Strings.GetString("STR_RC_WVC_CURRENT_USER")));
                        break;
                }
            }

            // Both status rows go through one helper, so they offer the same four labelled choices
            // and differ only in key and label.
            items.Add(GetStatusConfigReportSetting(args, "FromStatus", Strings.GetString("STR_FROM_STATUS")));
            items.Add(GetStatusConfigReportSetting(args, "ToStatus", Strings.GetString("STR_TO_STATUS")));

            // The life cycle, queue and two status rows are added unconditionally, so the list
            // holds four rows, or five when UserType matches a case.
            return items;
        }

        /// <summary>
        /// Shared by FromStatus and ToStatus; a missing key reads as 0 and is passed through as
        /// (StatusEnum)0.
        /// </summary>
        private ConfigReportSetting GetStatusConfigReportSetting(ConfigurationArgs args,
                                                                 string propertyName,
                                                                 string label)
        {
            // The fromStatus variable holds whichever key is passed in, ToStatus included.
            args.Configuration.TryGetValue(propertyName, out long fromStatus);
            // The cast does not check range, so a stored number outside the four listed statuses
            // is still passed on as a StatusEnum value.
            return new ConfigReportSettingEnumNameValue<StatusEnum>(
                label,
                (StatusEnum)fromStatus,
                new KeyValuePair<StatusEnum, string>(StatusEnum.All,
                                                     Strings.GetString("STR_RC_ALL")),
                new KeyValuePair<StatusEnum, string>(StatusEnum.Pending,
                                                     Strings.GetString("STR_RC_PENDING")),
                new KeyValuePair<StatusEnum, string>(StatusEnum.Approved,
                                                     Strings.GetString("STR_RC_APPROVED")),
                new KeyValuePair<StatusEnum, string>(StatusEnum.Rejected,
                                                     Strings.GetString("STR_RC_REJECTED")));
        }

    }
}
