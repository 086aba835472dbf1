using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Repository.ConfigReport;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Configuration.Repository.ConfigReport;
using Meldanix.Core.Workflow.Tasks.Configuration.Attributes;
using Meldanix.Workflow.Tasks;
using Meldanix.Workflow.Tasks.Rules.CheckChildWorkItemStatus;
using System;
using System.Collections.Generic;
using Meldanix.Localization;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Rules.CheckChildWorkItemStatus
{
    internal class ConfigurationReportService : ConfigurationReportServiceBase
    {
        public ConfigurationReportService(
            ConfigurationModule module,
            ITaskTypeService taskTypeService)
            : base(module, taskTypeService)
        {
        }

        /// <inheritdoc/>
        public override IEnumerable<ConfigReportSetting> GetSettingItems(
            ConfigurationArgs args)
        {
            // When IsInProgress is absent, the report shows "in progress". This matches the
            // default set in ConfigurationService.
            var inProgress = true;
            if (args.Configuration.ContainsKey("IsInProgress"))
            {
                // Convert.ToBoolean accepts stored boolean, numeric or string forms. A nonzero
                // number such as 1 becomes true.
                inProgress = Convert.ToBoolean(args.Configuration["IsInProgress"]);
            }

            // A single row is produced, showing either the in-progress status or the complete
            // status.
            yield return new ConfigReportSettingNameValuePair(
                Strings.GetString("STR_RC_TARGET_STATUS"),                     
                inProgress ? Strings.GetString("STR_RC_IN_PROGRESS") : Strings.GetString("STR_RC_MEETINGCOMPLETESTATUS"));
        }
    }
}
