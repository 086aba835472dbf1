/*
 * Registers the purge cache action as a system action type for document work items, owned by the
 * operations center, and marks it obsolete with a localized deprecation message. It supplies a
 * fixed help topic and builds new validation, configuration and report services on each call, each
 * around the shared Module.
 */
using static Meldanix.Common.Core.WorkflowUtils;
namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Actions.PurgeCache
{
	using System;
	using System.Diagnostics.CodeAnalysis;
	using Meldanix.Common.Core;
	using Meldanix.Common.Core.Workflow;
	using Meldanix.Common.Core.Workflow.Tasks;
	using Meldanix.Core.Workflow.Tasks.Configuration.Attributes;
	using Meldanix.Localization;
	using Meldanix.Workflow;
	using Meldanix.Workflow.Tasks;

	//Only deprecated Task Types use this class, thus it should be [Excluded]
	[System.Diagnostics.CodeAnalysis.SuppressMessage("PublicInternal", "PC1000:Reachable API classes (public/interface/protected) cannot have failing tests.", Justification = "Not used by non-deprecated Task Types.")]
	[TaskTypeSystemCategory]
	[SupportsWorkItemContentType(WorkItemType.Document)]
	[TaskTypeOwner(TaskTypeOwner.OperationsCenter)]
	internal class Service : ServiceBase
	{
		/// <summary>
		/// Computed once when the type loads, and the same ID is passed to the base constructor.
		/// </summary>
		public static readonly Guid ActionTypeID = WorkflowUtils.GetActionTypeID(ActionType.PurgeCache);

		public Service(ConfigurationModule module) : base(module, ActionTypeID, Strings.GetString("STR_RC_WFACTION_SYS_PURGE_CACHE"), TaskType.Action)
		{
		}

		public override long HelpTopicID => 1063;

		/// <summary>
		/// Obsolete; existing configurations still load, and the deprecated message is shown.
		/// </summary>
		public override bool IsObsolete => true;

		/// <summary>
		/// Paired with IsObsolete, which returns true, so this message is returned for every
		/// instance.
		/// </summary>
		public override string IsObsoleteMessage => Strings.GetString("STR_OS_ACTIONTYPE_DEPRECATED");

		protected override ITaskTypeValidationService GetValidationService() => new ValidationService(this.Module);

		/// <summary>
		/// Unlike the validation service, the configuration service also gets this service.
		/// </summary>
		protected override ITaskTypeConfigurationService2 GetConfigurationService() => new ConfigurationService(this.Module, this);

		protected override ITaskTypeConfigurationReportService GetConfigurationReportService() => new ConfigurationReportService(this.Module, this);
	}
}
