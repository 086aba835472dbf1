/*
 * Sets the defaults for a new set-autofill-value configuration: the second keyword type starts as
 * ItemID.None and UseCurrentDate starts as false. Validation therefore demands a non-blank
 * SpecificKeywordValue until the current-date option is turned on.
 */
namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Actions.SetAutofillValue
{
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Common.Core.Configuration;
using Meldanix.Workflow.Tasks.Actions.SetAutoFillValue;
using Meldanix.Workflow.Tasks;

/// <summary>
/// The config service for the action.
/// </summary>
internal class ConfigurationService : ConfigurationServiceBase<TaskConfiguration>
{
	public ConfigurationService(ConfigurationModule module, ITaskTypeService taskTypeService)
		: base(module, taskTypeService)
	{
	}

	public override void SetDefaultConfiguration(ConfigurationArgs args)
	{
		args.Configuration.Set("SecondKeywordTypeID", (IItemID)ItemID.None);
		args.Configuration.Set("UseCurrentDate", false);
	}
}
}
