/*
 * Supplies this action's default configuration and turns on property bag support for it.
 */
using Meldanix.Common.Core.Configuration;
using Meldanix.Workflow.Tasks;

namespace Meldanix.Core.Workflow.Tasks.Configuration.EISWorkflowMessaging.Actions.CreateMessageItemFromDocumentContent
{
	internal class ConfigurationService : ConfigurationServiceBase<Configuration>
	{
		public ConfigurationService( ConfigurationModule module, ITaskTypeService taskTypeService ) : base( module, taskTypeService ) { }

		public override bool SupportsPropertyBags => true;

		/// <summary>
		/// Both keys start as ItemID.None, which validation treats as unset, so a new action
		/// reports a missing message item type.
		/// </summary>
		public override void SetDefaultConfiguration( Meldanix.Common.Core.Workflow.Tasks.ConfigurationArgs args )
		{
			args.Configuration.Set( Common.MessageItemTypeNum, ItemID.None );
			args.Configuration.Set( Common.LifeCycleID, ItemID.None );
		}
	}
}
