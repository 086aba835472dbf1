/*
 * Registers the autofill keyword set workflow action for documents as a keyword-category task
 * owned by keyword management and tied to the autofill suspended task type. The constructor passes
 * the resolved action ID and localized name to the base, and the overridden factory methods create
 * the configuration, validation and report services, giving the configuration and report services
 * this instance.
 */
using System;
using Meldanix.Core.Workflow.Tasks.Configuration.Attributes;
using Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Actions.AutofillKeywordSet;
using Meldanix.Workflow;
using Meldanix.Workflow.Tasks;
using Meldanix.Common.Core;
using Meldanix.Common.Core.Workflow;
using Meldanix.Localization;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Actions.AutofillKeywordSet
{
	[TaskTypeKeywordCategory]
	[SupportsWorkItemContentType(WorkItemType.Document)]
	[SuspendedTaskType(SuspendedTaskType.Autofill)]
    [TaskTypeOwner(TaskTypeOwner.KeywordMgmt)]
	class Service : ServiceBase
	{
		/// <summary>
		/// Resolved once when the type is initialized, so every instance shares the same ID.
		/// </summary>
		public static readonly Guid ActionTypeID = WorkflowUtils.GetActionTypeID(ActionType.AutofillKeywordSet);

		public Service(ConfigurationModule module)
			: base(module, ActionTypeID, Strings.GetString("STR_RC_WFACTION_KEY_AUTOFILL_KEYWORD_SET"), TaskType.Action)
		{
		}

		public override Int64 HelpTopicID { get { return 1006; } }

		protected override Meldanix.Common.Core.Workflow.Tasks.ITaskTypeConfigurationService2 GetConfigurationService()
		{
			return new ConfigurationService(Module, this);
		}

		protected override Meldanix.Common.Core.Workflow.Tasks.ITaskTypeValidationService GetValidationService()
		{
			return new ValidationService(Module);
		}

		protected override Meldanix.Common.Core.Workflow.Tasks.ITaskTypeConfigurationReportService GetConfigurationReportService()
		{
			return new ConfigurationReportService(Module, this);
		}
	}
}
