/*
 * Registers the delete-document action for document work items under the document category, owned
 * by Foundation. Service gives the base class its type ID and localized name. It creates new
 * configuration, validation and report services over its Module, and lists the create-document
 * action as its only related task type.
 */
using System;
using System.Collections.Generic;
using Meldanix.Common.Core;
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Workflow;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Core.Workflow.Tasks.Configuration.Attributes;
using Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Actions.DeleteDocument;
using Meldanix.Localization;
using Meldanix.Workflow.Tasks;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Actions.DeleteDocument
{
	/// <summary>
	/// Registers the delete-document action for documents only, under the document category.
	/// </summary>
	[TaskTypeDocumentCategory]
	[SupportsWorkItemContentType(Meldanix.Workflow.WorkItemType.Document)]
	[TaskTypeOwner(TaskTypeOwner.Foundation)]
	internal class Service : ServiceBase
	{
		/// <summary>
		/// The ID comes from the shared action-type mapping.
		/// </summary>
		public static readonly Guid ActionTypeID = WorkflowUtils.GetActionTypeID(ActionType.DeleteDocument);

		/// <summary>
		/// The ID is a static field, set before any constructor runs, so the base class always
		/// receives it.
		/// </summary>
		public Service(ConfigurationModule module)
			: base(module, ActionTypeID, Strings.GetString("STR_RC_WFACTION_DOC_DELETE_DOCUMENT"), TaskType.Action)
		{
		}

		#region ITaskTypeService implementations

		/// <summary>
		/// The help topic number for this action.
		/// </summary>
		public override long HelpTopicID => 1040;

		/// <summary>
		/// Related configuration is chosen by picking a work item content type from the supported
		/// set.
		/// </summary>
		public override TaskTypeRelatedConfigurationInfo RelatedConfigurationInfo => 
			TaskTypeRelatedConfigurationInfo.Create(TaskTypeRelatedConfigurationInfoMode.SelectWorkItemContentType, SupportedWorkItemContentTypes);

		#endregion //ITaskTypeService implementations

		#region ServiceBase overridden methods

		/// <summary>
		/// Each factory builds a new service instance over the same Module.
		/// </summary>
		protected override ITaskTypeConfigurationService2 GetConfigurationService()
		{
			return new ConfigurationService(Module, this);
		}

		protected override ITaskTypeValidationService GetValidationService()
		{
			return new ValidationService(Module);
		}

		/// <summary>
		/// Links this action to the create-document action type.
		/// </summary>
		protected override IEnumerable<Guid> GetRelatedTaskTypes()
		{
			return WorkflowUtils.GetActionTypeID(ActionType.CreateDocument).AsEnumerable();
		}
		/// <summary>
		/// Passes itself so the report service gets this task type along with the Module.
		/// </summary>
		protected override ITaskTypeConfigurationReportService GetConfigurationReportService()
		{
			return new ConfigurationReportService(Module, this);
		}
		#endregion //ServiceBase overridden methods
	}
}
