/*
 * Registers the delete-keyword action type and hands out its helper services. The attributes place
 * it in the keyword category, allow document and folder work items and mark it as a foundation
 * type. The action type ID comes from the shared action-type lookup. Each Get*Service override
 * builds a new service over the same module, and the configuration and report services also
 * receive this instance as their task type service.
 */
using System;
using System.Collections.Generic;
using Meldanix.Common.Core;
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Workflow;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Core.Workflow.Tasks.Configuration.Attributes;
using Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Actions.DeleteKeyword;
using Meldanix.Localization;
using Meldanix.Workflow.Tasks;
using Meldanix.Workflow.Tasks.Actions.DeleteKeyword;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Actions.DeleteKeyword
{
	[TaskTypeKeywordCategory]
	[SupportsWorkItemContentType(Meldanix.Workflow.WorkItemType.Document)]
	[SupportsWorkItemContentType(Meldanix.Workflow.WorkItemType.Folder)]
	[TaskTypeOwner(TaskTypeOwner.Foundation)]
	internal class Service : ServiceBase
	{
		public static readonly System.Guid ActionTypeID = WorkflowUtils.GetActionTypeID(ActionType.DeleteKeyword);

		public Service(ConfigurationModule module)
			: base(module, ActionTypeID, Strings.GetString("STR_RC_WFACTION_KEY_DELETE_KEYWORD"), TaskType.Action)
		{
		}

		#region ITaskTypeService implementations

		public override long HelpTopicID => 1039;

		/// <summary>
		/// Related configuration is selected by work item content type, using the content types
		/// this service supports.
		/// </summary>
		public override TaskTypeRelatedConfigurationInfo RelatedConfigurationInfo => 
			TaskTypeRelatedConfigurationInfo.Create(Meldanix.Workflow.Tasks.TaskTypeRelatedConfigurationInfoMode.SelectWorkItemContentType, SupportedWorkItemContentTypes);

		#endregion //ITaskTypeService implementations

		#region ServiceBase overridden methods

		protected override ITaskTypeConfigurationService2 GetConfigurationService()
		{
			return new ConfigurationService(Module, this);
		}

		/// <summary>
		/// Links this action to the database-contents-changed action type, wrapping that single ID
		/// as a sequence.
		/// </summary>
		protected override IEnumerable<Guid> GetRelatedTaskTypes()
		{
			return WorkflowUtils.GetActionTypeID(ActionType.DBContentsChanged).AsEnumerable();
		}

		protected override ITaskTypeValidationService GetValidationService()
		{
			return new ValidationService(Module);
		}

		protected override ITaskTypeDependencyService GetDependencyService()
		{
			return new DependencyService(Module);
		}

		protected override ITaskTypeConfigurationReportService GetConfigurationReportService()
		{
			return new ConfigurationReportService(Module, this);
		}
		#endregion //ServiceBase overridden methods
	}
}
