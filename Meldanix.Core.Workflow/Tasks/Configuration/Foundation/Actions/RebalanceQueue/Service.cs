/*
 * Registers the rebalance-queue action type in the system category for all work item content
 * types, owned by the operations center and tagged with the load-balancing keyword. Unlike the
 * rebalance-item service, it passes the base a fixed GUID string as its action type ID and a name
 * held in a static field. The protected factory overrides supply its configuration, validation and
 * report services.
 */
namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Actions.RebalanceQueue
{
	using System.Collections.Generic;
	using Meldanix.Common.Core.Configuration;
	using Meldanix.Common.Core.Repository;
	using Meldanix.Common.Core.Workflow.Tasks;
	using Meldanix.Core.Workflow.Tasks.Configuration.Attributes;
	using Meldanix.Localization;
	using Meldanix.Workflow;
	using Meldanix.Workflow.Tasks;

	//Only deprecated Task Types use this class, thus it should be [Excluded]
	[System.Diagnostics.CodeAnalysis.SuppressMessage("PublicInternal", "PC1000:Reachable API classes (public/interface/protected) cannot have failing tests.", Justification = "Not used by non-deprecated Task Types.")]
	[TaskTypeSystemCategory]
	[SupportsWorkItemContentType(WorkItemType.All)]
	[TaskTypeOwner(TaskTypeOwner.OperationsCenter)]
	internal class Service : ServiceBase
	{
		/// <summary>
		/// Sentinel default for QueueID, a WFQueue ItemID with DatabaseID 0. Validation passes this
		/// exact value without a lookup, and the report treats its DatabaseID of 0 as the current
		/// queue.
		/// </summary>
		public static readonly ItemID CurrentQueueID = new ItemID(RepositoryItemType.WFQueue, 0);

		/// <summary>
		/// Resolved once, when the type is initialised, and then passed to the base constructor for
		/// every instance.
		/// </summary>
		public static string ActionName = Strings.GetString("STR_WFACTION_REBALANCE_QUEUE");

		public const string ActionTypeID = "E8E90A23-BC8B-4CDC-B6B2-F4AE13E730DB";

		public Service(ConfigurationModule module) : base(module, ActionTypeID, ActionName, TaskType.Action)
		{
		}

		public override long HelpTopicID => 1133;

		public override IEnumerable<string> MetaKeywords => new[] { StandardMetaKeywords.LoadBalancing };

		/// <summary>
		/// Every call creates a new service. Passing this lets the configuration and report
		/// services reach the task type through ITaskTypeService.
		/// </summary>
		protected override ITaskTypeConfigurationService2 GetConfigurationService() => new ConfigurationService(this.Module, this);

		protected override ITaskTypeValidationService GetValidationService() => new ValidationService(this.Module);

		protected override ITaskTypeConfigurationReportService GetConfigurationReportService() => new ConfigurationReportService(this.Module, this);
	}
}
