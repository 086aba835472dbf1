/*
 * Registers the action that saves an EIS message item as a document. Its attributes limit it to
 * EIS work items and the messaging category. Its overrides create a new configuration, report,
 * validation, dependency and license service on each call, and each service is given the module.
 */
using Meldanix.Common.Core.Integrations;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Core.Workflow.Tasks.Configuration.Attributes;
using Meldanix.Workflow;
using Meldanix.Workflow.Tasks;

namespace Meldanix.Core.Workflow.Tasks.Configuration.EISWorkflowMessaging.Actions.SaveAsDocument
{
	[SupportsWorkItemContentType( WorkItemType.EIS )]
	[EISMessagingCategoryAttribute]
	[TaskTypeOwner( TaskTypeOwner.EIS )]
	internal class Service : ServiceBase
	{
		public const string ActionTypeID = "B63BD6C3-B3B0-4D80-B158-A6920EC0F8A7";
		public static string ActionName = Meldanix.Localization.Strings.GetString( "STR_RC_SAVE_MESSAGE_ITEM_AS_DOCUMENT" );
		public Service( ConfigurationModule module ) : base( module, ActionTypeID, ActionName, TaskType.Action ) { }

		public override long HelpTopicID => 10100;

		/// <summary>
		/// The configuration and report services also receive this instance as their task type
		/// service, unlike the validation, dependency and license services, which get only the
		/// module.
		/// </summary>
		protected override ITaskTypeConfigurationService2 GetConfigurationService( ) => new ConfigurationService( Module, this );

		protected override ITaskTypeConfigurationReportService GetConfigurationReportService() => new ConfigurationReportService( Module, this );

		protected override ITaskTypeValidationService GetValidationService() => new ValidationService( Module );

		protected override ITaskTypeDependencyService GetDependencyService() => new DependencyService( Module );

		protected override ITaskTypeLicenseService GetLicenseService() => new LicenseService( Module );
	}
}
