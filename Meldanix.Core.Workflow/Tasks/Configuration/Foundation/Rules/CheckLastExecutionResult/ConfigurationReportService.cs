/*
 * Reports the DesiredResult setting of the last-execution-result rule as a single true/false
 * name/value row.
 */
using Meldanix.Common.Core.Repository.ConfigReport;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Configuration.Repository.ConfigReport;
using Meldanix.Localization;
using System.Collections.Generic;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Rules.CheckLastExecutionResult
{
	internal class ConfigurationReportService : ConfigurationReportServiceBase
	{
		public ConfigurationReportService(ConfigurationModule module, Meldanix.Workflow.Tasks.ITaskTypeService taskTypeService) : base(module, taskTypeService)
		{
		}

		public override IEnumerable<ConfigReportSetting> GetSettingItems(ConfigurationArgs args)
		{
			args.Configuration.TryGetValue("DesiredResult", out long value);
			// Only 0 maps to the true text, and any other stored value, for example 1, shows as
			// false. A missing key reads as 0, so it also shows as true.
			yield return new ConfigReportSettingNameValuePair(Strings.GetString("STR_RC_WF_DESIRED_RESULT"), (value == 0) ? Strings.GetString("STR_RC_TRUE") : Strings.GetString("STR_RC_FALSE"));
		}
	}
}
