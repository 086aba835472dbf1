/*
 * Registers the this-and-related-document keyword comparison as a rule task type that supports
 * document work items. The base class receives the rule type ID, a localized display name and the
 * rule task type. Each overridden factory builds a new configuration, validation, dependency or
 * report service bound to the same module. This type also describes a related configuration, which
 * matches the ConfigurationService that creates one by default.
 */
using static Meldanix.Common.Core.WorkflowUtils;
using System;
using Meldanix.Common.Core.Workflow;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Core.Workflow.Tasks.Configuration.Attributes;
using Meldanix.Localization;
using Meldanix.Workflow.Tasks;
using Meldanix.Workflow.Tasks.Rules;
using Meldanix.Workflow.Tasks.Rules.CompareKeywordValuesForThisAndRelatedDocument;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Rules.CompareKeywordValuesForThisAndRelatedDocument
{
	[TaskTypeKeywordCategory]
	[SupportsWorkItemContentType(Meldanix.Workflow.WorkItemType.Document)]
	[Meldanix.Workflow.Tasks.TaskTypeOwner(Meldanix.Workflow.Tasks.TaskTypeOwner.AnyRulesDevSupport)]
	internal class Service: ServiceBase
	{
		/// <summary>
		/// RuleTypeID is a static field, so it is initialized before this constructor passes it to
		/// the base.
		/// </summary>
		public Service(ConfigurationModule module) : base(module, RuleTypeID, Strings.GetString("STR_RC_WFRULE_KEY_COMPARE_KW_THIS_AND_RELATED", new object[0]), TaskType.Rule)
		{
		}

		public override long HelpTopicID
		{
			get
			{
				// A fixed help topic ID for this task type.
				return 5014L;
			}
		}

		public override Meldanix.Common.Core.Workflow.Tasks.TaskTypeRelatedConfigurationInfo RelatedConfigurationInfo
		{
			get
			{
				// The related configuration is described in Elements mode and limited to the work
				// item content types this type reports as supported.
				return Meldanix.Common.Core.Workflow.Tasks.TaskTypeRelatedConfigurationInfo.Create(Meldanix.Workflow.Tasks.TaskTypeRelatedConfigurationInfoMode.Elements, SupportedWorkItemContentTypes);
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

		protected override Meldanix.Common.Core.Workflow.Tasks.ITaskTypeDependencyService GetDependencyService()
		{
			return new DependencyService(Module);
		}

		protected override ITaskTypeConfigurationReportService GetConfigurationReportService()
		{
			return new ConfigurationReportService(Module, this);
		}

		/// <summary>
		/// Computed once from the RuleType enum value, so every instance shares the same ID.
		/// </summary>
		public static readonly Guid RuleTypeID = Meldanix.Common.Core.WorkflowUtils.GetRuleTypeID(RuleType.CompareKeywordValuesForThisAndRelatedDocument);
	}
}
