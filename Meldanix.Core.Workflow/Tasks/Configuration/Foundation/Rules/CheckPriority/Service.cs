/*
 * Registers the priority-check rule as a task type and hands out its validation, configuration and
 * report services. The rule ID is derived once from a RuleType value and passed to the base
 * together with the localized display name and TaskType.Rule. Each factory method builds a new
 * service around the shared Module. The configuration and report services also receive this
 * instance as their ITaskTypeService.
 */
using System;
using System.Collections.Generic;
using Meldanix.Common.Core;
using Meldanix.Common.Core.Workflow;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Core.Workflow.Tasks.Configuration.Attributes;
using Meldanix.Core.Workflow.Tasks.Configuration.Foundation;
using Meldanix.Localization;
using Meldanix.Workflow;
using Meldanix.Workflow.Tasks;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Rules.CheckPriority
{
	/// <summary>
	/// This Task to check whether the priority on a item is specified value.
	///</summary>
	[TaskTypeSystemCategory]
	[SupportsWorkItemContentType( WorkItemType.All )]
	[TaskTypeOwner( TaskTypeOwner.Foundation )]
	internal class Service : ServiceBase
	{
		public static readonly Guid RuleTypeID = WorkflowUtils.GetRuleTypeID( RuleType.CheckPriorityOnDocumentRefactored );

		public Service( ConfigurationModule module )
			: base( module, RuleTypeID, Strings.GetString( "STR_RC_WFRULE_DOC_CHECK_PRIORITY_ON_DOC" ), TaskType.Rule )
		{
		}

		public override Int64 HelpTopicID {
			get { return 5013; }
		}

		public override TaskTypeRelatedConfigurationInfo RelatedConfigurationInfo {
			// Uses Mirrored mode, applied to the content types this service reports as supported.
			get { return TaskTypeRelatedConfigurationInfo.Create( TaskTypeRelatedConfigurationInfoMode.Mirrored, this.SupportedWorkItemContentTypes ); }
		}

		protected override IEnumerable<Guid> GetRelatedTaskTypes()
		{
			// Returns a one-item sequence holding the ID derived from
			// RuleType.CheckPriorityOnWorkViewObjectRefactored.
			return EnumerableUtils.AsEnumerable( WorkflowUtils.GetRuleTypeID( RuleType.CheckPriorityOnWorkViewObjectRefactored ) );
		}

		protected override ITaskTypeValidationService GetValidationService()
		{
			return new ValidationService( this.Module );
		}

		protected override ITaskTypeConfigurationService2 GetConfigurationService()
		{
			return new ConfigurationService( this.Module, this );
		}

		protected override ITaskTypeConfigurationReportService GetConfigurationReportService()
		{
			return new ConfigurationReportService( this.Module, this );
		}
	}
}
