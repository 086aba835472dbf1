/*
 * Supplies the default settings for a place-hold-on-managed-folder action, while the base class,
 * typed to that action's TaskConfiguration, provides the rest of the configuration behaviour.
 */
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Workflow;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Workflow.Tasks;


namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Actions.PlaceHoldOnManagedFolder
{
	internal class ConfigurationService : ConfigurationServiceBase< Meldanix.Workflow.Tasks.Actions.PlaceHoldOnManagedFolder.TaskConfiguration >
	{
		public ConfigurationService( ConfigurationModule module, ITaskTypeService taskTypeService ) : base( module, taskTypeService )
		{
		}

		/// <summary>
		/// Both the hold set and the managed folder default to item zero of their type, meaning
		/// none chosen.
		/// </summary>
		public override void SetDefaultConfiguration( ConfigurationArgs args )
		{
			// A hold set with database ID zero is what the configuration report shows as "any"
			// hold set, without looking up an item.
			args.Configuration.Set( Meldanix.Workflow.Tasks.Actions.PlaceHoldOnManagedFolder.TaskConfiguration.TaskConfigurationConstants.HoldSetNumber, new ItemID( ( Meldanix.Common.Core.Repository.RepositoryItemType )Meldanix.Common.Core.Repository.RepositoryItemType.HoldSet, 0 ) );
			// The managed folder setting uses the FolderType item type, so a chosen folder later
			// replaces this zero ID of the same type.
			args.Configuration.Set( Meldanix.Workflow.Tasks.Actions.PlaceHoldOnManagedFolder.TaskConfiguration.TaskConfigurationConstants.ManagedFolder, new ItemID( ( Meldanix.Common.Core.Repository.RepositoryItemType )Meldanix.Common.Core.Repository.RepositoryItemType.FolderType, 0 ) );
		}
	}
}
