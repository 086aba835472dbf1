/*
 * Supplies the defaults for a new set-container-item action, through the base configuration
 * service typed to this action's Configuration.
 */
using Meldanix.Common;
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Core.Workflow.Tasks.Configuration.EISWorkflowMessaging.Actions.SetContainerItem;
using Meldanix.Workflow;
using Meldanix.Workflow.Configuration;
using Meldanix.Workflow.Tasks;

namespace Meldanix.Core.Workflow.Tasks.Configuration.EISWorkflowMessaging.Actions.SetContainerItem
{
	internal class ConfigurationService : ConfigurationServiceBase<Configuration>
	{
		#region Constructors
		public ConfigurationService(ConfigurationModule module, ITaskTypeService taskTypeService)
			: base(module, taskTypeService)
		{
		}
		#endregion

		#region Overridden Methods
		public override void SetDefaultConfiguration(ConfigurationArgs args)
		{
			// A new action targets the active container item, and an empty name is stored so that
			// the name key always exists.
			args.Configuration.Set(Common.SetContainerItemType, (long)ContainerItemType.ActiveContainerItem);
			args.Configuration.Set(Common.ContainerItemName, string.Empty);
		}
		#endregion
	}
}
