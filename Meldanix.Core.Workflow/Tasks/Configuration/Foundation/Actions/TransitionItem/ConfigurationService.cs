/*
 * Sets up configuration for the transition-item action, exposing settings to property bags and
 * filling defaults from the context the task is created in.
 */
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Workflow.Tasks;
using Meldanix.Workflow.Tasks.Actions.TransitionItem;

using XSharpModel = Meldanix.Configuration.Repository.Items;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Actions.TransitionItem
{
	internal class ConfigurationService : ConfigurationServiceBase<TaskConfiguration>
	{
		public ConfigurationService(ConfigurationModule module, ITaskTypeService taskTypeService) : base(module, taskTypeService)
		{
		}

		public override bool SupportsPropertyBags
		{
			// Changing to true will allow task configuration to be used in replacement
			// phrases and condition rules
			get { return true; }
		}

		/// <summary>
		/// The lifecycle is copied from the context when one is set, but the context's queue is not
		/// copied. Instead the source queue becomes Service.CurrentQueueID (DatabaseID 0). The
		/// report shows that value as the current queue, and validation accepts it without a
		/// repository lookup.
		/// </summary>
		public override void SetDefaultConfiguration(ConfigurationArgs args)
		{
			if (args.Context.LifeCycleID != null && args.Context.LifeCycleID != ItemID.None)
			{
				args.Configuration.Set(TaskConfiguration.LifeCycleID_FieldName, args.Context.LifeCycleID);
			}
			if (args.Context.QueueID != null && args.Context.QueueID != ItemID.None)
			{
				args.Configuration.Set(TaskConfiguration.SourceQueueID_FieldName, Service.CurrentQueueID);
			}

			args.Configuration.Set(TaskConfiguration.RemoveUserAssignments_FieldName, false);
		}
	}
}
