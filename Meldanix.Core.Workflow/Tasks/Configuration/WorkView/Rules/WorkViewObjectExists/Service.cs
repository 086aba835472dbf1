/*
 * Registers the WorkView-object-exists rule as a workflow rule for document work items in the
 * document category. It supplies the rule's configuration, validation, license, configuration
 * report and dependency services, each created on request with the shared Module.
 */
using System;
using Meldanix.Common.Core;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Core.Workflow.Tasks.Configuration.Attributes;
using Meldanix.Localization;
using Meldanix.Workflow;
using Meldanix.Workflow.Tasks;

namespace Meldanix.Core.Workflow.Tasks.Configuration.WorkView.Rules.WorkViewObjectExists
{
	using static WorkviewConfigurationServiceBase<Configuration>;

	[TaskTypeDocumentCategory]
	[SupportsWorkItemContentType(WorkItemType.Document)]
	[TaskTypeOwner(TaskTypeOwner.Solutions)]
	internal class Service
		: ServiceBase
	{
		/// <summary>
		/// The rule type ID is not a literal here; WorkflowUtils looks it up from the RuleType
		/// value once, when the type is initialized.
		/// </summary>
		public static readonly Guid RuleTypeID = WorkflowUtils.GetRuleTypeID(
			RuleType.WVDocumentExistsInWV);

		#region Creation

		public Service(ConfigurationModule module)
			: base(module, RuleTypeID, Strings.GetString("STR_RC_WFRULE_DOC_WORKVIEWOBJ_EXISTS"), Meldanix.Workflow.TaskType.Rule)
		{
		}
		#endregion // Construction

		#region Service Overrides

		public override long HelpTopicID
		{
			get { return 5041; }
		}

		/// <summary>
		/// The configuration and report services also receive this Service as their task type
		/// service.
		/// </summary>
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
		#endregion // Overidden Methods
	}
}
