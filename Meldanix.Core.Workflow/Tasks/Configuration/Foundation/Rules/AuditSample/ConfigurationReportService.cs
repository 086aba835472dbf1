using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Repository.ConfigReport;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Configuration.Repository.ConfigReport;
using Meldanix.Core.Workflow.Tasks.Configuration.Attributes;
using Meldanix.Workflow.Tasks;
using Meldanix.Workflow.Tasks.Rules.AuditSample;
using Meldanix.Localization;
using System.Collections.Generic;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Rules.AuditSample
{
    internal class ConfigurationReportService : ConfigurationReportServiceBase
    {
        public ConfigurationReportService(
            ConfigurationModule module,
            ITaskTypeService taskTypeService)
            : base(module, taskTypeService)
        {
        }

        public override IEnumerable<ConfigReportSetting> GetSettingItems(ConfigurationArgs args)
        {
            // A missing value reports as 0 rather than the default of 50.
            args.Configuration.TryGetValue(
                "PercentageToPass", out long percentage);

            yield return new ConfigReportSettingNameValuePair(
                Strings.GetString("STR_RC_WF_PERCENT_TO_PASS"),
                percentage.ToString());
        }
    }
}
