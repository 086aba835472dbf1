/*
 * Registers the SOAP call action as a task type. The attributes put it in the EIS messaging
 * category, mark it as core-owned and allow any work item type. The constructor passes ServiceBase
 * the fixed type ID, the localized name and TaskType.Action. Each Get...Service override builds a
 * new helper service around Module on every call.
 */
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Integrations;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Core.Workflow.Tasks.Configuration.Attributes;
using Meldanix.Localization;
using Meldanix.Workflow;
using Meldanix.Workflow.Tasks;

using System;

namespace Meldanix.Core.Workflow.Tasks.Configuration.EISWorkflowMessaging.Actions.CallSoapService
{
	[EISMessagingCategory]
	[TaskTypeOwner(TaskTypeOwner.Core)]
	[SupportsWorkItemContentType(WorkItemType.Any)]
	class Service
		:ServiceBase
	{
		public static string ActionName = Strings.GetString("STR_RC_CALL_SOAP_SERVICE"); //Call a Soap Service Operation
		/// <summary>
		/// This fixed string is the action's type identity; a different value makes it a different
		/// task type.
		/// </summary>
		public const string ActionTypeID = "94983A26-0518-46B5-BEA0-51B05F258FAF";
		public Service(ConfigurationModule module) : base(module, ActionTypeID, ActionName, TaskType.Action) { }
		protected override ITaskTypeConfigurationService2 GetConfigurationService() { return new ConfigurationService(Module, this); }
		protected override ITaskTypeConfigurationReportService GetConfigurationReportService() { return new ConfigurationReportService(Module, this); }
		protected override ITaskTypeValidationService GetValidationService() { return new ValidationService(Module); }
		protected override ITaskTypeDependencyService GetDependencyService() { return new DependencyService(Module); }
		protected override ITaskTypeLicenseService GetLicenseService() { return new LicenseService(Module); }

		public override Int64 HelpTopicID
		{
			get { return 10125; }
		}
	}
}
