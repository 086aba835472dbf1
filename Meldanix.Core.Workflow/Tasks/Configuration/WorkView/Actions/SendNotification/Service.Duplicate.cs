/*
 * Holds part of the send-notification action type: its registration attributes, its fixed ID and
 * localized name, and the factory overrides for its helper services. The configuration and report
 * helpers receive this service along with the module, while the validation and license helpers
 * receive only the module. All the factories build a new helper on each call.
 */
using System.Threading.Tasks;
using Meldanix.Common.Diagnostics;
using Meldanix.Common.Core.Auth;
using Meldanix.Common.Core.Concurrency;
using Meldanix.Core.Workflow.Tasks.Configuration.Attributes;
using Meldanix.Core.Workflow.Tasks.Configuration.WorkView.Actions.SendNotification;
using Meldanix.Localization;
using Meldanix.Types.Workflow;
using Meldanix.Workflow.Tasks;
using Meldanix.Workflow;

namespace Meldanix.Core.Workflow.Tasks.Configuration.WorkView.Actions.SendNotification {

	[SupportsWorkItemContentType(WorkItemType.Any)]
	[TaskTypeWorkViewCategoryAttribute]
	[TaskTypeOwner(TaskTypeOwner.WorkView)]
	partial class Service : ServiceBase {

		/// <summary>
		/// Send `Notification` action type identifier.
		/// </summary>
		public const string ActionTypeID = "6D07A4CF-9B87-45B3-87D0-93C5B11209B1";

		readonly static string ActionName = Strings.GetString("STR_WV_WFACTION_SENDNOTIFICATION");

		/// <summary>
		/// Readonly, so it is assigned only in the constructor and then kept for the life of the
		/// service.
		/// </summary>
		readonly Meldanix.Core.Workflow.Tasks.Configuration.WorkView.Actions.SendNotification.IValidationMessages ValidationMessages;

		public Service(ConfigurationModule module) : base(module, ActionTypeID, ActionName, TaskType.Action) {
			// Created once here so that every configuration service built by this instance, and
			// GetConfigurationMessagesAsync, hand out the same messages object.
			this.ValidationMessages = new Meldanix.Workflow.Tasks.WorkviewValidationMessages();;
		}

		public override long HelpTopicID
		{
			get {
				return 10005L;
			}
		}

        protected override Meldanix.Common.Core.Workflow.Tasks.ITaskTypeConfigurationService2 GetConfigurationService()
        {
            return new ConfigurationService(Module, this, this.ValidationMessages);
        }

		protected override Meldanix.Common.Core.Workflow.Tasks.ITaskTypeValidationService GetValidationService()
		{
			return new ValidationService(Module);
		}


        protected override Meldanix.Common.Core.Workflow.Tasks.ITaskTypeLicenseService GetLicenseService()
		{
			return new LicenseService(Module);
		}

		protected override Meldanix.Common.Core.Workflow.Tasks.ITaskTypeConfigurationReportService GetConfigurationReportService()
        {
            return new ConfigurationReportService(Module, this);
		}


		/// <summary>
		/// Gets the configuration messages objects for the service.
		/// </summary>
		/// <returns>Configuration messages; may be `null`.</returns>
        public override async Task<Meldanix.Common.Core.Workflow.Tasks.IConfigurationMessages> GetConfigurationMessagesAsync()
        {
            // Nothing is awaited, so the task completes synchronously with the stored field.
            return this.ValidationMessages;
        }

    }

}
