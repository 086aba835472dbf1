/*
 * Registers the rebalance-item action type. Its attributes place it in the system category,
 * support every work item content type and set the operations center as owner, and it is tagged
 * with the load-balancing meta keyword. The base class receives the ID derived from
 * ActionType.RebalanceItem and a localized name, and obtains the three task services through the
 * factory overrides.
 */
using static Meldanix.Common.Core.WorkflowUtils;
namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Actions.RebalanceItem
{
	using System;
	using System.Collections.Generic;
	using System.Diagnostics.CodeAnalysis;
	using Meldanix.Common.Core;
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
		/// Sentinel QueueID of type WFQueue with DatabaseID 0, used as the default configuration.
		/// The report tests its DatabaseID, while validation compares against this exact value.
		/// </summary>
		public static readonly ItemID CurrentQueueID = new ItemID(RepositoryItemType.WFQueue, 0);

		public static readonly Guid ActionTypeID = WorkflowUtils.GetActionTypeID(ActionType.RebalanceItem);

		public Service(ConfigurationModule module) : base(module, ActionTypeID, Strings.GetString("STR_RC_WFACTION_SYS_REBALANCE_DOCUMENT"), TaskType.Action)
		{
		}

		public override long HelpTopicID => 1067;

		public override IEnumerable<string> MetaKeywords => new[] { StandardMetaKeywords.LoadBalancing };

		/// <summary>
		/// Each call builds a fresh service. Passing this gives the configuration and report
		/// services their owning task type.
		/// </summary>
		protected override ITaskTypeConfigurationService2 GetConfigurationService() => new ConfigurationService(this.Module, this);

		protected override ITaskTypeValidationService GetValidationService() => new ValidationService(this.Module);

		protected override ITaskTypeConfigurationReportService GetConfigurationReportService() => new ConfigurationReportService(this.Module, this);
	}
}
