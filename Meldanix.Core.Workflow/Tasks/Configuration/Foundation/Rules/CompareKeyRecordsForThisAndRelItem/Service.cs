/*
 * Registers the keyword-record comparison as a rule task type that supports only document content,
 * and supplies its configuration, validation, dependency and report services. Its ID is a fixed
 * string constant handed to the base, not a value derived from RuleType. Each factory call creates
 * a new service over the shared Module. The configuration and report services also receive this
 * instance as their ITaskTypeService.
 */
using Meldanix.Common.Core.Workflow;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Core.Workflow.Tasks.Configuration.Attributes;
using Meldanix.Core.Workflow.Tasks.Configuration.Foundation;
using Meldanix.Localization;
using Meldanix.Workflow;
using Meldanix.Workflow.Tasks;
using System;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Rules.CompareKeyRecordsForThisAndRelItem
{
	/// <summary>
	/// Compares keyword record values between an item and related items.
	///</summary>
	[TaskTypeKeywordCategory]
	[SupportsWorkItemContentType( WorkItemType.Document )]
	[TaskTypeOwner( TaskTypeOwner.Foundation )]
	internal class Service : ServiceBase
	{
		public const String RuleTypeID = "50E0F73C-E3C8-4C48-990A-6D9E48548706";

		public Service( ConfigurationModule module )
			: base( module, RuleTypeID, Strings.GetString( "STR_WF_RULE_COMPARE_KEYRECORD_FOR_THIS_AND_REL" ), TaskType.Rule )
		{
		}

		public override Int64 HelpTopicID {
			get { return 5151; }
		}

		public override TaskTypeRelatedConfigurationInfo RelatedConfigurationInfo {
			// Uses Switchable mode, applied to the content types this service reports as
			// supported.
			get { return TaskTypeRelatedConfigurationInfo.Create( TaskTypeRelatedConfigurationInfoMode.Switchable, this.SupportedWorkItemContentTypes ); }
		}

		protected override ITaskTypeConfigurationService2 GetConfigurationService()
		{
			return new ConfigurationService( this.Module, this );
		}

		protected override ITaskTypeValidationService GetValidationService()
		{
			return new ValidationService( this.Module );
		}

		protected override ITaskTypeDependencyService GetDependencyService()
		{
			return new DependencyService( this.Module );
		}

		protected override ITaskTypeConfigurationReportService GetConfigurationReportService()
		{
			return new ConfigurationReportService( this.Module, this );
		}
	}
}
