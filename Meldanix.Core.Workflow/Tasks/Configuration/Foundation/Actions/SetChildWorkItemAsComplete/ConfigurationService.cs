namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Actions.SetChildWorkItemAsComplete
{
using Meldanix.Workflow.Tasks;
using Meldanix.Workflow.Tasks.Actions.SetChildWorkItemAsComplete;

/// <summary>
/// The config service class for the task.
/// </summary>
internal class ConfigurationService : ConfigurationServiceBase<TaskConfiguration>
{
	/// <summary>
	/// No defaults are overridden here. CompleteType defaults to CurrentItem through its registered
	/// property.
	/// </summary>
	public ConfigurationService(ConfigurationModule module, ITaskTypeService taskTypeService)
		: base(module, taskTypeService)
	{
	}
}
}
