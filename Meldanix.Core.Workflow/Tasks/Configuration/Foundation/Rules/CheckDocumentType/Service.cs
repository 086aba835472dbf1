/*
 * Registers the document-type check as a rule task type that applies to document work items. On
 * request it creates a fresh validation, configuration, dependency or report service, each bound
 * to the same module. The configuration and report services also receive this instance as their
 * task type service.
 */
using Meldanix.Common.Core;
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Workflow;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Core.Workflow.Tasks.Configuration.Attributes;
using Meldanix.Localization;
using System;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Rules.CheckDocumentType
{
	[TaskTypeDocumentCategory]
	[SupportsWorkItemContentType(global::Meldanix.Workflow.WorkItemType.Document)]
	[global::Meldanix.Workflow.Tasks.TaskTypeOwnerAttribute(Meldanix.Workflow.Tasks.TaskTypeOwner.OnBaseSystem)]
	internal class Service : ServiceBase
	{
		/// <summary>
		/// Derived once from the CheckDocType rule type and passed to the base constructor, so
		/// every instance registers under the same ID.
		/// </summary>
		public static readonly Guid RuleTypeID = WorkflowUtils.GetRuleTypeID(Meldanix.Workflow.Tasks.RuleType.CheckDocType);

		public Service(ConfigurationModule module) : base(module, RuleTypeID, Strings.GetString("STR_RC_WFRULE_DOC_CHECK_DOCUMENT_TYPE"), TaskType.Rule)
		{
		}

		public override long HelpTopicID => 5009;

		protected override ITaskTypeValidationService GetValidationService()
		{
			return new ValidationService(base.Module);
		}

		protected override ITaskTypeConfigurationService2 GetConfigurationService()
		{
			return new ConfigurationService(base.Module, this);
		}

		protected override ITaskTypeDependencyService GetDependencyService()
		{
			return new DependencyService(base.Module);
		}

		protected override ITaskTypeConfigurationReportService GetConfigurationReportService()
		{
			return new ConfigurationReportService(base.Module, this);
		}
	}
}
