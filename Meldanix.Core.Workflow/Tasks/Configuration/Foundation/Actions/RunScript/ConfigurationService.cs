/*
 * Supplies the run-script action's default configuration: Refresh starts false, and no other key,
 * ScriptID included, is given a default value.
 */
using Meldanix.Workflow.Tasks;
using Meldanix.Workflow.Tasks.Actions.RunScript;
using Meldanix.Common.Core.Workflow.Tasks;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Actions.RunScript
{
	internal class ConfigurationService : ConfigurationServiceBase<TaskConfiguration>
	{
		public ConfigurationService(ConfigurationModule module, ITaskTypeService taskTypeService)
			: base(module, taskTypeService)
		{
		}

		public override void SetDefaultConfiguration(ConfigurationArgs args)
		{
			args.Configuration.Set("Refresh", false);
		}
	}
}
