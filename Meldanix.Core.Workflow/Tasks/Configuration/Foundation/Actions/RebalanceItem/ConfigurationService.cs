/*
 * Seeds a new rebalance-item task with QueueID set to Service.CurrentQueueID. The report shows
 * this DatabaseID-0 value as placeholders, and validation accepts it without a repository lookup.
 */
namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Actions.RebalanceItem
{
	using Meldanix.Common.Core.Workflow.Tasks;
	using Meldanix.Workflow.Tasks;

	//Only deprecated Task Types use this class, thus it should be [Excluded]
	[System.Diagnostics.CodeAnalysis.SuppressMessage("PublicInternal", "PC1000:Reachable API classes (public/interface/protected) cannot have failing tests.", Justification = "Not used by non-deprecated Task Types.")]
	internal class ConfigurationService : ConfigurationServiceBase<Meldanix.Workflow.Tasks.Actions.RebalanceItem.TaskConfiguration>
	{
		public ConfigurationService(ConfigurationModule module, ITaskTypeService taskTypeService) : base(module, taskTypeService)
		{
		}

		public override void SetDefaultConfiguration(ConfigurationArgs args)
		{
			args.Configuration.Set("QueueID", Service.CurrentQueueID);
		}
	}
}
