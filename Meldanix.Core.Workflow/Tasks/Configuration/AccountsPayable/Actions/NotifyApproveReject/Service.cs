/*
 * Registers the approve/reject notification as an action task type in the accounts payable
 * category. The constructor hands the fixed type ID, the localized name and TaskType.Action to
 * ServiceBase. The overrides build the configuration, validation and configuration-report services
 * on request, each bound to Module.
 */
using System;
using Meldanix.Core.Workflow.Tasks.Configuration.Attributes;
using Meldanix.Workflow;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Localization;

namespace Meldanix.Core.Workflow.Tasks.Configuration.AccountsPayable.Actions.NotifyApproveReject
{
    /// <summary>
    /// Sends a request to the Accounts Payable service to approve or reject the invoice.
    /// </summary>
    [SupportsWorkItemContentType(WorkItemType.Standard)]
    [TaskTypeAccountsPayableCategory]
    [TaskTypeDontLoad]
    internal class Service : ServiceBase
    {
        #region Action constants

        /// <summary>
        /// A static field rather than a const because the name is looked up in the localized string
        /// table when the type is initialized.
        /// </summary>
        public static string ActionName = Strings.GetString(FrameworkStringKeys.RC_AP_NOTIFY_APPROVE_REJECT);
        public const string ActionTypeID = "A73BEFD3-3411-4DE2-BCD5-2DA74013D153";      

        #endregion

        #region Constructors

        public Service(ConfigurationModule module)
            : base(module, ActionTypeID, ActionName, TaskType.Action)
        {
        }

        #endregion

        #region ServiceBase overrides

        protected override ITaskTypeConfigurationService2 GetConfigurationService()
        {
            // Passes this service as the task type service, so the configuration service is tied
            // to this task type.
            return new ConfigurationService(Module, taskTypeService: this);
        }

        protected override ITaskTypeValidationService GetValidationService()
        {
            return new ValidationService(Module);
        }

        public override long HelpTopicID => 10134;

        protected override ITaskTypeConfigurationReportService GetConfigurationReportService()
        {
            return new ConfigurationReportService(module: Module, taskTypeService: this);
        }

        #endregion
    }
}
