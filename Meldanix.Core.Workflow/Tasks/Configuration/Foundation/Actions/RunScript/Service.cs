/*
 * Registers the run-script workflow action as a document-only action in the document category
 * whose suspended tasks await asynchronous results. It hands out the configuration, validation and
 * report services for the action, each built on the same configuration module.
 */
using System;
using System.Collections.Generic;
using Meldanix.Common.Core;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Core.Workflow.Tasks.Configuration.Attributes;
using Meldanix.Localization;
using Meldanix.Workflow;
using Meldanix.Workflow.Tasks;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Actions.RunScript
{
	[TaskTypeDocumentCategory]
	[SupportsWorkItemContentType(WorkItemType.Document)]
	[SuspendedTaskType(SuspendedTaskType.AsynchronousResults)]
	[TaskTypeOwner(TaskTypeOwner.Foundation)]
	internal class Service : ServiceBase
	{
		/// <summary>
		/// Identifier derived from the RunScript action type; the constructor passes it to the
		/// base, so this service is keyed by it.
		/// </summary>
		public static readonly Guid ActionTypeID = WorkflowUtils.GetActionTypeID(ActionType.RunScript);

		public Service(ConfigurationModule module)
			: base(module, ActionTypeID, Strings.GetString("STR_RC_WFACTION_SYS_RUN_SCRIPT"), TaskType.Action)
		{
		}

		public override long HelpTopicID => 1079;

		protected override ITaskTypeConfigurationService2 GetConfigurationService()
		{
			return new ConfigurationService(Module, this);
		}

		protected override ITaskTypeValidationService GetValidationService()
		{
			return new ValidationService(Module);
		}

		/// <summary>
		/// Names the client execute-script action as the only related task type.
		/// </summary>
		protected override IEnumerable<Guid> GetRelatedTaskTypes()
		{
			yield return WorkflowUtils.GetActionTypeID(ActionType.ClientExecuteScript);
		}

		protected override ITaskTypeConfigurationReportService GetConfigurationReportService()
		{
			return new ConfigurationReportService(Module, this);
		}
	}
}
