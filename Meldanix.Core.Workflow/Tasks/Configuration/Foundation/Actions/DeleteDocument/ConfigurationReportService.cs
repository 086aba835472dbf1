/*
 * Reports the delete-document action's only setting by testing the abort-after-delete bit in the
 * stored flags bitmask and showing the result as a checkbox row.
 */
using Meldanix.Common.Core.Repository.ConfigReport;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Workflow.Tasks.Actions.DeleteDocument;
using System.Collections.Generic;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Actions.DeleteDocument
{
	internal class ConfigurationReportService : ConfigurationReportServiceBase
	{
		public ConfigurationReportService(ConfigurationModule? module, Meldanix.Workflow.Tasks.ITaskTypeService? taskTypeService) 
			: base(module, taskTypeService)
		{
		}

		public override IEnumerable<ConfigReportSetting> GetSettingItems(ConfigurationArgs args)
		{
			args.Configuration.TryGetValue(TaskConfiguration.ConfigFlags, out long taskFlags);
			// Other bits in the flags value do not affect this row. For example, a mask with only
			// unrelated bits set still shows the checkbox unchecked.
			bool abortProcessing =
				Meldanix.Common.FlagUtility.IsFlagSet(taskFlags,
					Meldanix.Workflow.DatabaseFlags.ActionFlags.AbortProcessingAfterDelete);
			yield return
				new Meldanix.Configuration.Repository.ConfigReport.ConfigReportSettingCheckBox(
					Meldanix.Localization.Strings.GetString("STR_RC_ABORT_PROCESSING_AFTER_DELETE"), abortProcessing);
		}
	}
}
