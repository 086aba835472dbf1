/*
 * Registers the DLL exit call as a rule task type in the system category for all work item types,
 * and marks it obsolete. It supplies validation, configuration and report services. It overrides
 * no dependency-service factory, so that part keeps the base behavior.
 */
using static Meldanix.Common.Core.WorkflowUtils;
using System;
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Workflow;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Common.Diagnostics;
using Meldanix.Common.Framework;
using Meldanix.Configuration;
using Meldanix.Configuration.Repository.Items;
using Meldanix.Core.Workflow.Tasks.Configuration.Attributes;
using Meldanix.Core.Workflow.Tasks.Configuration.ValidationIssues;
using Meldanix.Localization;
using Meldanix.Types;
using Meldanix.Workflow.Tasks;
using Meldanix.Workflow.Tasks.Rules;
using Meldanix.Workflow.Tasks.Rules.DLLExitCall;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Rules.DLLExitCall
{
	[TaskTypeSystemCategory]
	[SupportsWorkItemContentType(Meldanix.Workflow.WorkItemType.AllWorkItemTypes)]
	[Meldanix.Workflow.Tasks.TaskTypeOwner(Meldanix.Workflow.Tasks.TaskTypeOwner.AnyRulesDevSupport)]
	internal class Service: ServiceBase
	{
		/// <summary>
		/// The static RuleTypeID, a localized display name and the rule task type are passed to the
		/// base.
		/// </summary>
		public Service(ConfigurationModule module): base(module, RuleTypeID, Strings.GetString("STR_RC_WFRULE_SYS_DLL_EXIT_CALL", new object[0]), TaskType.Rule)
		{
		}

		public override bool IsObsolete
		{
			get
			{
				// Always true for this type. What callers do with obsolete types is decided
				// outside this class.
				return true;
			}
		}

		public override long HelpTopicID
		{
			get
			{
				// A fixed help topic ID for this task type.
				return 5017L;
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

		protected override ITaskTypeConfigurationReportService GetConfigurationReportService()
		{
			return new ConfigurationReportService(Module, this);
		}

		/// <summary>
		/// Computed once from RuleType.DLLExitCall, before any instance is built.
		/// </summary>
		public static readonly Guid RuleTypeID = Meldanix.Common.Core.WorkflowUtils.GetRuleTypeID(RuleType.DLLExitCall);
	}
}
