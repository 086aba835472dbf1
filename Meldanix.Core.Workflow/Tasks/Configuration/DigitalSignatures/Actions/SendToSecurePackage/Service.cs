/*
 * Registers the send-to-secure-package task type. Its attributes mark it as a document action, and
 * the constructor passes the fixed type ID, the localized name and the Action kind to ServiceBase.
 * Each Get method creates a new instance of this action's service on request and passes it Module.
 * The configuration and report services also receive this service as their task type service.
 */
using System;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Workflow;
using Meldanix.Workflow.Tasks;
using Meldanix.Core.Workflow.Tasks.Configuration.Attributes;
using Meldanix.Localization;

namespace Meldanix.Core.Workflow.Tasks.Configuration.DigitalSignatures.Actions.SendToSecurePackage
{
    [TaskTypeDocumentCategory]
	[SupportsWorkItemContentType( WorkItemType.Document )]
	[TaskTypeOwner( TaskTypeOwner.Meldanix )]
	internal class Service : ServiceBase
	{
		public const string ActionTypeID = "6DF330C3-470F-41FF-8CC3-C0A9A931F145";

		public Service( ConfigurationModule module ) : base( module, ActionTypeID, ActionName, TaskType.Action ) { }

		public override long HelpTopicID => 10052;

		protected override ITaskTypeConfigurationService2 GetConfigurationService()
		{
			return new ConfigurationService( Module, this );
		}

		protected override ITaskTypeLicenseService GetLicenseService()
		{
			return new LicenseService( Module );
		}

		protected override ITaskTypeValidationService GetValidationService()
		{
			return new ValidationService( Module );
		}

		protected override ITaskTypeConfigurationReportService GetConfigurationReportService()
		{
			return new ConfigurationReportService( Module, this );
		}

		protected override ITaskTypeDependencyService GetDependencyService()
		{
			return new DependencyService( Module );
		}

		/// <summary>
		/// A static field initialized before first use, so the constructor's base call reads an
		/// already localized name.
		/// </summary>
		public static string ActionName = Strings.GetString( "STR_SENDTOSECUREPACKAGE" );
    }
}
