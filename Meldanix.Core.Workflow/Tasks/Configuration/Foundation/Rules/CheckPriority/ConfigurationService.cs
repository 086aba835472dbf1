/*
 * Fills a new priority-check configuration with its starting values: priority 0, the Equals
 * operator stored as a long, and a workflow item ID with DatabaseID -1, which the report service
 * renders with a fixed label rather than a looked-up name.
 */
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Workflow;
using Meldanix.Workflow.Tasks;
using Meldanix.Workflow.Tasks.Rules.CheckPriorityOnItem;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Rules.CheckPriority
{
	/// <summary>
	/// Handles the management and validation of information for task configuration.
	///</summary>
	internal class ConfigurationService : ConfigurationServiceBase<TaskConfiguration>
	{
		public ConfigurationService( ConfigurationModule module, ITaskTypeService taskTypeService )
			: base( module, taskTypeService )
		{
		}

		public override void SetDefaultConfiguration( ConfigurationArgs args )
		{
			args.Configuration.Set( "Priority", ( long )0 );
			args.Configuration.Set( "Operator", ( long )PropertyOperator.Equals );
			args.Configuration.Set( "CheckedLifeCycleID", new ItemID( RepositoryItemType.Workflow, -1 ) );
		}
	}
}
