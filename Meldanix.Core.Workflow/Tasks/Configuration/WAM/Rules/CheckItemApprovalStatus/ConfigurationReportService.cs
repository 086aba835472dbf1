/*
 * Builds the configuration report rows for the item approval status rule. The first row names the
 * approval process, resolved through the repository. The second is an enum row showing the
 * required status, with localized labels for Pending, Approved and Rejected. Rows are always
 * returned in that order, and a missing setting never stops a row from being added.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Meldanix.Common.Core.Repository.ConfigReport;
using Meldanix.Common.Core.Workflow;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Configuration.Repository;
using Meldanix.Configuration.Repository.ConfigReport;
using Meldanix.Localization;
using Meldanix.Workflow.Shared.WAM;
using Meldanix.Workflow.Tasks;

namespace Meldanix.Core.Workflow.Tasks.Configuration.WAM.Rules.CheckItemApprovalStatus
{
    /// <summary>
    /// Report service for the item approval status rule; it reports the same process and status
    /// rows as the user rule, with no user row.
    /// </summary>
    internal class ConfigurationReportService : ConfigurationReportServiceBase
    {
        public ConfigurationReportService(ConfigurationModule module, ITaskTypeService taskTypeService)
            : base(module, taskTypeService)
        {
        }

        /// <summary>
        /// Every TryGetValue result is ignored, so each row is built from the default out value
        /// when its setting is missing.
        /// </summary>
        public async override Task<IEnumerable<ConfigReportSetting>> GetSettingItemsAsync(ConfigurationArgs args)
        {
            var configReportSettingList = new List<ConfigReportSetting>();

            // When ProcessID is absent, the default ItemID is still passed to CreateAsync, so the
            // process row is always present.
            args.Configuration.TryGetValue("ProcessID", out Meldanix.Common.Core.Configuration.ItemID processID);
            // This await has no ConfigureAwait(false), so the continuation resumes on the captured
            // context if there is one.
            configReportSettingList.Add(await ConfigReportSettingNameValuePair.CreateAsync(Strings.GetString("STR_OS_APPROVAL_PROCESS"), args.Repository, processID));

            // An unset Status reports as 0 cast to the enum.
            args.Configuration.TryGetValue("Status", out long status);
            // The stored long is cast to the enum with no range check. Only the three listed
            // members carry labels.
            configReportSettingList.Add(new ConfigReportSettingEnumNameValue<ApprovalStatusType>(Strings.GetString("STR_RC_STATUS"), (ApprovalStatusType)status, new[]
            {
                new KeyValuePair<ApprovalStatusType, string>(ApprovalStatusType.Pending, Strings.GetString("STR_RC_PENDING")),
                new KeyValuePair<ApprovalStatusType, string>(ApprovalStatusType.Approved, Strings.GetString("STR_RC_APPROVED")),
                new KeyValuePair<ApprovalStatusType, string>(ApprovalStatusType.Rejected, Strings.GetString("STR_RC_REJECTED")),
            }));

            return configReportSettingList;
        }
    }
}
