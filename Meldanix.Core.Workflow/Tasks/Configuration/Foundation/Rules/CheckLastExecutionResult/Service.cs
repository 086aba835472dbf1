/*
 * Registers the last-execution-result check as a system-category rule for all work item types. On
 * request it creates fresh validation, configuration and report services bound to the same module.
 */
using Meldanix.Common.Core;
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Workflow;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Core.Workflow.Tasks.Configuration.Attributes;
using Meldanix.Localization;
using System;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Rules.CheckLastExecutionResult
{
	[TaskTypeSystemCategory]
	[SupportsWorkItemContentType(global::Meldanix.Workflow.WorkItemType.All)]
	[global::Meldanix.Workflow.Tasks.TaskTypeOwnerAttribute(Meldanix.Workflow.Tasks.TaskTypeOwner.OnBaseSystem)]
	internal class Service : ServiceBase
	{
		/// <summary>
		/// Derived once from the CheckLastExecutionResult rule type and passed to the base
		/// constructor for every instance.
		/// </summary>
		public static readonly Guid RuleTypeID = WorkflowUtils.GetRuleTypeID(Meldanix.Workflow.Tasks.RuleType.CheckLastExecutionResult);

		public Service(ConfigurationModule module) : base(module, RuleTypeID, Strings.GetString("STR_RC_WFRULE_SYS_CHECK_LAST_EXECUTION_RESULT"), TaskType.Rule)
		{
		}

		public override long HelpTopicID => 5012;

		protected override ITaskTypeValidationService GetValidationService()
		{
			return new ValidationService(base.Module);
		}

		protected override ITaskTypeConfigurationService2 GetConfigurationService()
		{
			return new ConfigurationService(base.Module, this);
		}

		protected override ITaskTypeConfigurationReportService GetConfigurationReportService()
		{
			return new ConfigurationReportService(base.Module, this);
		}
	}
}
