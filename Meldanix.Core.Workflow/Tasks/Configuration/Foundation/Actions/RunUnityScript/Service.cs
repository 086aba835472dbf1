/*
 * Registers the unity script workflow action as a system-category action for documents, folders,
 * annotations, document revisions and document pages. It supplies the action's configuration,
 * validation, license, report and dependency services, each created from the shared configuration
 * module. Suspended tasks of this type await client rules, which the validation service reports
 * only for client workflow scripts.
 */
using System;
using System.Collections.Generic;
using Meldanix.Common.Core;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Core.Workflow.Tasks.Configuration.Attributes;
using Meldanix.Localization;
using Meldanix.Workflow;
using Meldanix.Workflow.Tasks;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Actions.RunUnityScript
{
	[TaskTypeSystemCategory]
	[SupportsWorkItemContentType(WorkItemType.Document)]
	[SupportsWorkItemContentType(WorkItemType.Folder)]
	[SupportsWorkItemContentType(WorkItemType.Annotation)]
	[SupportsWorkItemContentType(WorkItemType.DocumentRevision)]
	[SupportsWorkItemContentType(WorkItemType.DocumentPage)]
	[SuspendedTaskType(SuspendedTaskType.AwaitingClientRules)]
	[TaskTypeOwner(TaskTypeOwner.Foundation)]
	internal class Service : ServiceBase
	{
		public static readonly Guid ActionTypeID = WorkflowUtils.GetActionTypeID(ActionType.RunUnityScript);

		public Service(ConfigurationModule module)
			: base(module, ActionTypeID, Strings.GetString("STR_RC_WFACTION_SYS_RUN_UNITY_SCRIPT"), TaskType.Action)
		{
		}

		public override long HelpTopicID => 1080;

		/// <summary>
		/// Describes related configuration in the with-props-handler mode for the content types the
		/// base class reports as supported.
		/// </summary>
		public override TaskTypeRelatedConfigurationInfo RelatedConfigurationInfo
		{
			get { return TaskTypeRelatedConfigurationInfo.Create(TaskTypeRelatedConfigurationInfoMode.WithPropsHandler, SupportedWorkItemContentTypes); }
		}

		protected override ITaskTypeConfigurationService2 GetConfigurationService()
		{
			return new ConfigurationService(Module, this);
		}

		protected override ITaskTypeValidationService GetValidationService()
		{
			return new ValidationService(Module);
		}

		protected override ITaskTypeLicenseService GetLicenseService()
		{
			return new LicenseService(Module);
		}

		protected override ITaskTypeConfigurationReportService GetConfigurationReportService()
		{
			return new ConfigurationReportService(Module, this);
		}

		protected override ITaskTypeDependencyService GetDependencyService()
		{
			return new DependencyService(Module);
		}

		/// <summary>
		/// The report-generation action is the single related task type; Configuration also reads
		/// that type, and for it forces Refresh off.
		/// </summary>
		protected override IEnumerable<Guid> GetRelatedTaskTypes()
		{
			return WorkflowUtils.GetActionTypeID(ActionType.GenerateReportComputed).AsEnumerable();
		}
	}
}
