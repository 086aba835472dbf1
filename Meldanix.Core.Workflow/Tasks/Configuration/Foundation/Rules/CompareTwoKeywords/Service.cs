/*
 * Registers the two-keyword comparison as a rule task type for both document and Wip work items.
 * It supplies the rule's configuration, validation, dependency and report services, each created
 * new on request and bound to the module. The base receives the rule type ID and a localized
 * display name.
 */
using static Meldanix.Common.Core.WorkflowUtils;
using System;
using Meldanix.Common.Core.Workflow;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Core.Workflow.Tasks.Configuration.Attributes;
using Meldanix.Localization;
using Meldanix.Workflow.Tasks;
using Meldanix.Workflow.Tasks.Rules;
using Meldanix.Workflow.Tasks.Rules.CompareTwoKeywords;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Rules.CompareTwoKeywords
{
	[TaskTypeKeywordCategory]
	[SupportsWorkItemContentType(Meldanix.Workflow.WorkItemType.Document)]
	[SupportsWorkItemContentType(Meldanix.Workflow.WorkItemType.Wip)]
	internal class Service: ServiceBase
	{
		/// <summary>
		/// RuleTypeID is static, so it is already set when this constructor hands it to the base.
		/// </summary>
		public Service(ConfigurationModule module) : base(module, RuleTypeID, Strings.GetString("STR_RC_WFRULE_KEY_COMPARE_TWO_KEYWORDS", new object[0]), TaskType.Rule)
		{
		}

		public override long HelpTopicID
		{
			get
			{
				// A fixed help topic ID for this task type.
				return 5016L;
			}
		}

		protected override ITaskTypeConfigurationService2 GetConfigurationService()
		{
			return new ConfigurationService(Module, this);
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

		/// <summary>
		/// Computed once from the RuleType enum value; the constructor depends on it.
		/// </summary>
		public static readonly Guid RuleTypeID = Meldanix.Common.Core.WorkflowUtils.GetRuleTypeID(RuleType.CompareTwoKeywords);
	}
}
