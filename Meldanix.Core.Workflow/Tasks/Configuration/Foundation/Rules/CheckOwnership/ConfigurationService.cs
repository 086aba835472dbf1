/*
 * Defaults a new ownership rule to the lifecycle it is created in, when one is given, and to no
 * queue. ValidationService reports the ItemID.None queue until a queue is chosen.
 */
using Meldanix.Common.Core.Workflow;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Workflow.Tasks.Rules.CheckOwnership;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Rules.CheckOwnership
{
	internal class ConfigurationService : ConfigurationServiceBase<TaskConfiguration>
	{
		public ConfigurationService(ConfigurationModule module, Meldanix.Workflow.Tasks.ITaskTypeService taskTypeService) : base(module, taskTypeService)
		{
		}

		public override void SetDefaultConfiguration(ConfigurationArgs args)
		{
			// Without a lifecycle in the arguments, LifeCycleID is left unset, and the report then
			// shows an empty lifecycle name.
			if (args.LifeCycle != null)
			{
				args.Configuration.Set("LifeCycleID", args.LifeCycle.ID);
			}
			args.Configuration.Set("QueueID", global::Meldanix.Common.Core.Configuration.ItemID.None);
		}
	}
}
