/*
 * Supplies the default configuration for the post-event action. A new task starts with its event
 * set key holding a zero event-set item ID instead of being unset, and the service reports that it
 * supports property bags.
 */
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Workflow;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Workflow.Tasks;


namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Actions.PostEventOnManagedFolder
{
	/// <summary>
	/// The generic argument ties this service to the post-event action's configuration type.
	/// </summary>
	internal class ConfigurationService : ConfigurationServiceBase< Meldanix.Workflow.Tasks.Actions.PostEventOnManagedFolder.TaskConfiguration >
	{
		public ConfigurationService( ConfigurationModule module, ITaskTypeService taskTypeService ) : base( module, taskTypeService )
		{
		}

		public override void SetDefaultConfiguration( ConfigurationArgs args )
		{
			args.Configuration.Set( Meldanix.Workflow.Tasks.Actions.PostEventOnManagedFolder.TaskConfiguration.TaskConfigurationConstants.EventSetNumber, new ItemID((Meldanix.Common.Core.Repository.RepositoryItemType)Meldanix.Common.Core.Repository.RepositoryItemType.RIMEventSet, 0) );
		}

		public override bool SupportsPropertyBags => true;
	}
}
