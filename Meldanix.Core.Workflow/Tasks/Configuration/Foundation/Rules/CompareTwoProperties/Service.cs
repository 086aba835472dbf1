/*
 * Registers the two-property comparison as a rule task type in the property category, supporting
 * all work item types. It supplies the rule's validation, configuration, dependency and report
 * services, each created new on request and bound to the module.
 */
using static Meldanix.Common.Core.WorkflowUtils;
using System;
using Meldanix.Common.Core.Workflow;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Core.Workflow.Tasks.Configuration.Attributes;
using Meldanix.Localization;
using Meldanix.Workflow.Tasks;
using Meldanix.Workflow.Tasks.Rules;
using Meldanix.Workflow.Tasks.Rules.CompareTwoProperties;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Rules.CompareTwoProperties
{
	[TaskTypePropertyCategory]
	[SupportsWorkItemContentType(Meldanix.Workflow.WorkItemType.AllWorkItemTypes)]
	[Meldanix.Workflow.Tasks.TaskTypeOwner(Meldanix.Workflow.Tasks.TaskTypeOwner.AnyRulesDevSupport)]
	internal class Service: ServiceBase
	{
		/// <summary>
		/// RuleTypeID is static and so is initialized before it goes to the base, along with a
		/// localized display name.
		/// </summary>
		public Service(ConfigurationModule module) : base(module, RuleTypeID, Strings.GetString("STR_OS_COMPARE_TWO_PROPERTIES", new object[0]), TaskType.Rule)
		{
		}

		public override long HelpTopicID
		{
			get
			{
				// A fixed help topic ID for this task type.
				return 5057L;
			}
		}

		protected override ITaskTypeValidationService GetValidationService()
		{
			return new ValidationService(Module);
		}

		protected override ITaskTypeConfigurationService2 GetConfigurationService()
		{
			return new ConfigurationService(Module, this);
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
		/// Computed once from the RuleType enum value.
		/// </summary>
		public static readonly Guid RuleTypeID = Meldanix.Common.Core.WorkflowUtils.GetRuleTypeID(RuleType.CompareTwoProperties);
	}
}
