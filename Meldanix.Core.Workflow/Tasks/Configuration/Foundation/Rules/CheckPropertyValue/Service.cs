/*
 * Registers the property-value check as a rule task type and supplies its validation,
 * configuration, dependency and report services. The rule ID comes from a RuleType value through
 * WorkflowUtils and is passed to the base with the localized name and TaskType.Rule. Each factory
 * call builds a new service over the shared Module. The configuration and report services also get
 * this instance as their ITaskTypeService, and DependencyService exposes the configured property
 * name.
 */
using Meldanix.Common.Core;
using Meldanix.Common.Core.Workflow;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Core.Workflow.Tasks.Configuration.Attributes;
using Meldanix.Core.Workflow.Tasks.Configuration.Foundation;
using Meldanix.Localization;
using Meldanix.Workflow;
using Meldanix.Workflow.Tasks;
using Meldanix.Workflow.Tasks.Rules.CheckPropertyValue;
using System;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Rules.CheckPropertyValue
{
	/// <summary>
	/// Checks a configured property value on an item against configured values.
	///</summary>
	[TaskTypePropertyCategory]
	[SupportsWorkItemContentType( WorkItemType.All )]
	[TaskTypeOwner( TaskTypeOwner.Foundation )]
	internal class Service : ServiceBase
	{
		public static readonly Guid RuleTypeID = WorkflowUtils.GetRuleTypeID( RuleType.CheckPropertyValueOnDocumentRefactored );

		public Service( ConfigurationModule module )
			: base( module, RuleTypeID, Strings.GetString( "STR_OS_CHECK_PROP_VALUE" ), TaskType.Rule )
		{
		}

		public override Int64 HelpTopicID {
			get { return 5015; }
		}

		protected override ITaskTypeValidationService GetValidationService()
		{
			return new ValidationService( this.Module );
		}

		protected override ITaskTypeConfigurationService2 GetConfigurationService()
		{
			return new ConfigurationService( this.Module, this );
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
