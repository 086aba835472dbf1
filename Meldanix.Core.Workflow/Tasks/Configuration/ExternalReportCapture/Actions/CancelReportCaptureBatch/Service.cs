/*
 * Registers the cancel external report-capture batch action for document work items under the
 * system category. The constructor passes ServiceBase the fixed type ID, the localized name and
 * TaskType.Action. Each factory override builds a new configuration, validation, dependency,
 * license or configuration report service on every call, and the configuration and report services
 * also receive this instance as their owning task type.
 */
using Meldanix.Common.Core.Repository.Services;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Core.Workflow.Tasks.Configuration.Attributes;
using Meldanix.Localization;
using Meldanix.Workflow;
using Meldanix.Workflow.Tasks;

namespace Meldanix.Core.Workflow.Tasks.Configuration.ExternalReportCapture.Actions.CancelReportCaptureBatch
{

	[SupportsWorkItemContentType(WorkItemType.Document)]
	[TaskTypeSystemCategory]
	internal class Service : ServiceBase
	{
		public const string ActionTypeID = "292F4F24-9A3B-4616-9969-1C3E59275F51";

		public Service(ConfigurationModule module)
			: base(module, ActionTypeID, ActionName, TaskType.Action)
		{
		}

		protected override ITaskTypeConfigurationService2 GetConfigurationService()
		{
			return new ConfigurationService(Module, this);
		}

		protected override ITaskTypeValidationService GetValidationService()
		{
			return new ValidationService(Module);
		}

		protected override ITaskTypeDependencyService GetDependencyService()
		{
			return new DependencyService(Module);
		}

		protected override ITaskTypeLicenseService GetLicenseService()
		{
			return new LicenseService(Module);
		}

		public override long HelpTopicID => 10066;

		protected override ITaskTypeConfigurationReportService GetConfigurationReportService()
		{
			return new ConfigurationReportService(Module, this);
		}

		/// <summary>
		/// Read once at type initialization, so it is ready when the constructor passes it to the
		/// base.
		/// </summary>
		public static string ActionName = Strings.GetString("STR_RC_CANCEL_EXTERNAL_REPORT_CAPTURE_BATCH");
	}
}
