/*
 * Registers the action that creates a message item from document content. Its attributes limit it
 * to document work items and place it in the EIS messaging category. Its overrides create the
 * configuration, report, validation and license services that act on its settings.
 */
using Meldanix.Common.Core.Integrations;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Core.Workflow.Tasks.Configuration.Attributes;
using Meldanix.Workflow;
using Meldanix.Workflow.Tasks;

namespace Meldanix.Core.Workflow.Tasks.Configuration.EISWorkflowMessaging.Actions.CreateMessageItemFromDocumentContent
{
	[SupportsWorkItemContentType( WorkItemType.Document )]
	[EISMessagingCategoryAttribute]
	[TaskTypeOwner( TaskTypeOwner.EIS )]
	internal class Service : ServiceBase
	{
		public const string ActionTypeID = "81414358-88A7-457A-BAEE-4DCD43AA31D5";
		public Service( ConfigurationModule module ) : base( module, ActionTypeID, ActionName, TaskType.Action ) { }
		/// <summary>
		/// Static fields are initialized before any instance constructor runs, so the localized
		/// name is ready when the constructor passes it to the base, even though it is declared
		/// after the constructor.
		/// </summary>
		public static string ActionName =
			Meldanix.Localization.Strings.GetString( "STR_RC_CREATE_MSGITEM_FROM_DOC_CONTENT" );

		public override long HelpTopicID => 10127;

		protected override ITaskTypeConfigurationService2 GetConfigurationService()
			=> new ConfigurationService( Module, this );

		protected override ITaskTypeConfigurationReportService GetConfigurationReportService()
			=> new ConfigurationReportService( Module, this );

		protected override ITaskTypeValidationService GetValidationService() => new ValidationService( Module );

		protected override ITaskTypeLicenseService GetLicenseService() => new LicenseService( Module );
	}
}
