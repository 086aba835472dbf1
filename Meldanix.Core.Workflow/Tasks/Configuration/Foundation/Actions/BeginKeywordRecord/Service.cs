/*
 * Registers the begin-keyword-record action type. It is a keyword-category action owned by keyword
 * management and supports both document and folder work items. Its ID is computed once from
 * ActionType.BeginKeywordRecord in a static field. Each getter returns a new configuration,
 * validation, dependency or report service. The configuration and report services receive this
 * instance as their task-type service.
 */
using System;
using Meldanix.Common.Core;
using Meldanix.Core.Workflow.Tasks.Configuration.Attributes;
using Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Actions.BeginKeywordRecord;
using Meldanix.Localization;
using Meldanix.Workflow;
using Meldanix.Workflow.Tasks;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Actions.BeginKeywordRecord
{
	[TaskTypeKeywordCategory]
	[SupportsWorkItemContentType(WorkItemType.Document)]
	[SupportsWorkItemContentType(WorkItemType.Folder)]
	[TaskTypeOwner(TaskTypeOwner.KeywordMgmt)]
	class Service : ServiceBase
	{
		public static readonly Guid ActionTypeID = WorkflowUtils.GetActionTypeID(ActionType.BeginKeywordRecord);

		public Service(ConfigurationModule module)
			: base(module, ActionTypeID, Strings.GetString("STR_RC_WFACTION_KEY_BEGIN_KEYWORD_RECORD"), TaskType.Action)
		{
		}

		public override Int64 HelpTopicID { get { return 1055; } }

		protected override Meldanix.Common.Core.Workflow.Tasks.ITaskTypeConfigurationService2 GetConfigurationService()
		{
			return new ConfigurationService(Module, this);
		}

		protected override Meldanix.Common.Core.Workflow.Tasks.ITaskTypeValidationService GetValidationService()
		{
			return new ValidationService(Module);
		}

		protected override Meldanix.Common.Core.Workflow.Tasks.ITaskTypeDependencyService GetDependencyService()
		{
			return new DependencyService(Module);
		}

		protected override Meldanix.Common.Core.Workflow.Tasks.ITaskTypeConfigurationReportService GetConfigurationReportService()
		{
			return new ConfigurationReportService(Module, this);
		}
	}
}
