/*
 * Registers the push-document-into-cache action type, which is limited to document work items and
 * is marked obsolete with a localized message. The base class receives the action ID derived from
 * ActionType.PushDocumentIntoCache and a localized name. It obtains the configuration, validation
 * and report services through the protected factory overrides. The PushDocumentIntoCachePro action
 * is listed as the single related task type.
 */
using static Meldanix.Common.Core.WorkflowUtils;
namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Actions.PushDocumentIntoCache
{
	using System;
	using System.Collections.Generic;
	using Meldanix.Common.Core;
	using Meldanix.Common.Core.Configuration;
	using Meldanix.Common.Core.Repository;
	using Meldanix.Common.Core.Workflow;
	using Meldanix.Common.Core.Workflow.Tasks;
	using Meldanix.Core.Workflow.Tasks.Configuration.Attributes;
	using Meldanix.Localization;
	using Meldanix.Workflow;
	using Meldanix.Workflow.Tasks;

	//Only deprecated Task Types use this class, thus it should be [Excluded]
	[System.Diagnostics.CodeAnalysis.SuppressMessage("PublicInternal", "PC1000:Reachable API classes (public/interface/protected) cannot have failing tests.", Justification = "Not used by non-deprecated Task Types.")]
	[TaskTypeDocumentCategory]
	[SupportsWorkItemContentType(WorkItemType.Document)]
	internal class Service : ServiceBase
	{
		/// <summary>
		/// Computed once when the type is first used. It is shared by the constructor and by any
		/// code that identifies this action by ID.
		/// </summary>
		public static readonly Guid ActionTypeID = WorkflowUtils.GetActionTypeID(ActionType.PushDocumentIntoCache);

		public Service(ConfigurationModule module) : base(module, ActionTypeID, Strings.GetString("STR_RC_WFACTION_DOC_PUSH_DOCUMENT_INTO_CACHE"), TaskType.Action)
		{
		}

		public override long HelpTopicID => 1065;

		/// <summary>
		/// Combines the RelatedTaskTypeSetForModel mode with the content types taken from
		/// SupportsWorkItemContentType, which here is Document only.
		/// </summary>
		public override TaskTypeRelatedConfigurationInfo RelatedConfigurationInfo => TaskTypeRelatedConfigurationInfo.Create(TaskTypeRelatedConfigurationInfoMode.RelatedTaskTypeSetForModel, this.SupportedWorkItemContentTypes);

		public override bool IsObsolete => true;

		public override string IsObsoleteMessage => Strings.GetString("STR_OS_ACTIONTYPE_DEPRECATED");

		/// <summary>
		/// Each factory call builds a new service instance. Passing this gives the configuration
		/// and report services access to the owning task type through ITaskTypeService.
		/// </summary>
		protected override ITaskTypeConfigurationService2 GetConfigurationService() => new ConfigurationService(this.Module, this);

		protected override ITaskTypeValidationService GetValidationService() => new ValidationService(this.Module);

		protected override ITaskTypeConfigurationReportService GetConfigurationReportService() => new ConfigurationReportService(this.Module, this);

		/// <summary>
		/// Returns a one-element sequence holding the ID of the pro variant.
		/// </summary>
		protected override IEnumerable<Guid> GetRelatedTaskTypes() => EnumerableUtils.AsEnumerable(WorkflowUtils.GetActionTypeID(ActionType.PushDocumentIntoCachePro));
	}
}
