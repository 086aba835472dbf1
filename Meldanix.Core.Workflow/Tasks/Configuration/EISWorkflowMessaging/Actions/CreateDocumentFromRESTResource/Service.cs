/*
 * Registers the create-document-from-REST-resource action as a task type in the EIS messaging
 * category, core-owned and usable with any work item type. The constructor hands ServiceBase the
 * fixed type ID, the localized name and TaskType.Action. Each Get...Service override builds a new
 * helper service around Module on every call, among them the configuration, report and dependency
 * services defined alongside it.
 */
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Integrations;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Core.Workflow.Tasks.Configuration.Attributes;
using Meldanix.Localization;
using Meldanix.Workflow;
using Meldanix.Workflow.Tasks;

using System;

namespace Meldanix.Core.Workflow.Tasks.Configuration.EISWorkflowMessaging.Actions.CreateDocumentFromRESTResource
{
	[EISMessagingCategory]
	[TaskTypeOwner(TaskTypeOwner.Core)]
	[SupportsWorkItemContentType(WorkItemType.Any)]

	class Service
		:ServiceBase
	{
		public static string ActionName = Strings.GetString("STR_RC_CREATE_DOCUMENT_REST_RESOURCE");
		public const string ActionTypeID = "F6BB3106-B4FC-4429-A3B3-61A405FA3708";
		public Service(ConfigurationModule module) : base(module, ActionTypeID, ActionName, TaskType.Action) { }
		protected override ITaskTypeConfigurationService2 GetConfigurationService() { return new ConfigurationService(Module, this); }
		protected override ITaskTypeConfigurationReportService GetConfigurationReportService() { return new ConfigurationReportService(Module, this); }
		protected override ITaskTypeValidationService GetValidationService() { return new ValidationService(Module); }
		protected override ITaskTypeDependencyService GetDependencyService() { return new DependencyService(Module); }
		protected override ITaskTypeLicenseService GetLicenseService() { return new LicenseService(Module); }

		public override Int64 HelpTopicID
		{
			// This fixed help topic number differs from the SOAP action's 10125.
			get { return 10128; }
		}
	}
}
