/*
 * Gives a new set-autofill-value-from-keyword configuration its default: the optional second
 * keyword type starts as ItemID.None, so that setting holds an explicit empty ID instead of being
 * absent.
 */
namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Actions.SetAutoFillValueFromKeyword
{
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Common.Core.Configuration;
using Meldanix.Workflow.Tasks;
using Meldanix.Workflow.Tasks.Actions.SetAutoFillValueFromKeyword;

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
	}
}
}
