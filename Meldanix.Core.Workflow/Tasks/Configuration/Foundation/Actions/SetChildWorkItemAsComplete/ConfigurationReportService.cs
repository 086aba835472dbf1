/*
 * Reports the completion scope of the set-child-work-item-as-complete action as a single row, read
 * through SetChildWorkItemAsCompleteConfiguration. The method is a lazy iterator in which each
 * CompleteTypeEnum member maps to its own localized label under the shared type caption. A stored
 * value matching neither member yields no rows.
 */
namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Actions.SetChildWorkItemAsComplete
{
using System.Collections.Generic;
using Meldanix.Common.Core.Repository.ConfigReport;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Configuration.Repository.ConfigReport;
using Meldanix.Localization;
using Meldanix.Workflow.Tasks;

/// <summary>
/// The config report service for the task.
/// </summary>
internal class ConfigurationReportService : ConfigurationReportServiceBase
{
	public ConfigurationReportService(ConfigurationModule module, ITaskTypeService taskTypeService)
		: base(module, taskTypeService)
	{
	}

	public override IEnumerable<ConfigReportSetting> GetSettingItems(ConfigurationArgs args)
	{
		var completeType = new SetChildWorkItemAsCompleteConfiguration(args.Configuration);

		switch (completeType.CompleteType)
		{
			case SetChildWorkItemAsCompleteConfiguration.CompleteTypeEnum.CurrentItem:
				yield return new ConfigReportSettingNameValuePair(Strings.GetString("STR_OS_TYPE"), Strings.GetString("STR_OS_SETTHISITEMASCOMPLETE"));
				break;
			case SetChildWorkItemAsCompleteConfiguration.CompleteTypeEnum.CurrentItemAndAllPeers:
				yield return new ConfigReportSettingNameValuePair(Strings.GetString("STR_OS_TYPE"), Strings.GetString("STR_OS_SETTHISITEMANDPEERSASCOMPLETE"));
				break;
		}
	}
}
}
