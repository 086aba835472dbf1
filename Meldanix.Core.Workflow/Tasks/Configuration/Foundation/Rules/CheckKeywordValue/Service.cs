/*
 * Registers the keyword-value check as a keyword-category rule that applies to both document and
 * keyword record work items. On request it creates fresh configuration, validation and report
 * services bound to the same module. It also declares CheckIfStatement as a related task type, and
 * it offers related configuration by selecting from that related rule.
 */
using Meldanix.Common.Core;
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Workflow;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Core.Workflow.Tasks.Configuration.Attributes;
using Meldanix.Localization;
using System;
using System.Collections.Generic;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Rules.CheckKeywordValue
{
	[TaskTypeKeywordCategory]
	[SupportsWorkItemContentType(global::Meldanix.Workflow.WorkItemType.Document)]
	[SupportsWorkItemContentType(global::Meldanix.Workflow.WorkItemType.KeywordRecord)]
	[global::Meldanix.Workflow.Tasks.TaskTypeOwnerAttribute(Meldanix.Workflow.Tasks.TaskTypeOwner.OnBaseSystem)]
	internal class Service : ServiceBase
	{
		/// <summary>
		/// Derived once from the CheckKeywordValue rule type and shared by every instance.
		/// </summary>
		public static readonly Guid RuleTypeID = WorkflowUtils.GetRuleTypeID(Meldanix.Workflow.Tasks.RuleType.CheckKeywordValue);

		public Service(ConfigurationModule module) : base(module, RuleTypeID, Strings.GetString("STR_RC_WFRULE_KEY_CHECK_KEYVALUE"), TaskType.Rule)
		{
		}

		public override long HelpTopicID => 5011;

		/// <summary>
		/// Related configuration uses selection-from-related mode and reuses the base
		/// SupportedWorkItemContentTypes. The set of work item types offered therefore matches the
		/// set this rule is registered for.
		/// </summary>
		public override TaskTypeRelatedConfigurationInfo RelatedConfigurationInfo
		{
			get
			{
				var supportedWhenActionContentTypes = base.SupportedWorkItemContentTypes;
				return TaskTypeRelatedConfigurationInfo.Create(Meldanix.Workflow.Tasks.TaskTypeRelatedConfigurationInfoMode.SelectionFromRelated, supportedWhenActionContentTypes);
			}
		}

		protected override IEnumerable<Guid> GetRelatedTaskTypes()
		{
			// The related task type is identified by the rule type ID of the CheckIfStatement
			// rule.
			return WorkflowUtils.GetRuleTypeID(Meldanix.Workflow.Tasks.RuleType.CheckIfStatement).AsEnumerable();
		}

		protected override ITaskTypeConfigurationService2 GetConfigurationService()
		{
			return new ConfigurationService(base.Module, this);
		}

		protected override ITaskTypeValidationService GetValidationService()
		{
			return new ValidationService(base.Module);
		}

		protected override ITaskTypeConfigurationReportService GetConfigurationReportService()
		{
			return new ConfigurationReportService(base.Module, this);
		}
	}
}
