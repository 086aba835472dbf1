/*
 * Produces the single configuration report row for the DocuSign envelope-complete rule: the stored
 * target status, shown as one of three labelled choices. The status is stored as a number under
 * "Status" and cast to the TargetStatus enum nested in ConfigurationService, so the report and
 * that service share one definition of the values.
 */
using System.Collections.Generic;
using Meldanix.Common;
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Repository.ConfigReport;
using Meldanix.Common.Core.Workflow;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Configuration.Repository.ConfigReport;
using Meldanix.Workflow;
using Meldanix.Workflow.Tasks;
using Strings = Meldanix.Localization.Strings;

namespace Meldanix.Core.Workflow.Tasks.Configuration.DocuSign.Rules.EnvelopeComplete
{
    internal class ConfigurationReportService : ConfigurationReportServiceBase
    {
        public ConfigurationReportService(ConfigurationModule module, ITaskTypeService taskTypeService)
            : base(module, taskTypeService)
        { }

        public override IEnumerable<ConfigReportSetting> GetSettingItems(ConfigurationArgs args)
        {
            // A missing "Status" leaves 0, which casts to Completed, the same value
            // SetDefaultConfiguration writes.
            long targetStatus;
            args.Configuration.TryGetValue("Status", out targetStatus);
            // The cast is unchecked, so a stored number outside the three listed values is still
            // cast without error. Only Completed, Declined and Voided are given localized labels.
            yield return new ConfigReportSettingEnumNameValue<ConfigurationService.TargetStatus>(Strings.GetString("STR_RC_TARGET_STATUS"),
                                                                                                (ConfigurationService.TargetStatus)targetStatus,
                                                                                                new KeyValuePair<ConfigurationService.TargetStatus, string>(ConfigurationService.TargetStatus.Completed, Strings.GetString("STR_RC_COMPLETED")),
                                                                                                new KeyValuePair<ConfigurationService.TargetStatus, string>(ConfigurationService.TargetStatus.Declined, Strings.GetString("STR_RC_DECLINED")),
                                                                                                new KeyValuePair<ConfigurationService.TargetStatus, string>(ConfigurationService.TargetStatus.Voided, Strings.GetString("STR_RC_VOIDED")));
        }
    }
}
