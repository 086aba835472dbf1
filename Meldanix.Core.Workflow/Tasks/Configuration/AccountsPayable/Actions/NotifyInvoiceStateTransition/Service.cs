/*
 * Registers the invoice-state-transition notification as a workflow action for workbasket work
 * items in the accounts-payable category. It passes a fixed type ID, a localized name and a help
 * topic to the base class. It creates the configuration, validation and report services on
 * request, each given the shared Module.
 */
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Core.Workflow.Tasks.Configuration.Attributes;
using Meldanix.Core.Workflow.Tasks.Configuration.AccountsPayable.Actions.NotifyInvoiceStateTransition;
using Meldanix.Workflow;
using Meldanix.Workflow.Tasks;
using System;
using Strings = Meldanix.Localization.Strings;

namespace Meldanix.Core.Workflow.Tasks.Configuration.AccountsPayable.Actions.NotifyInvoiceStateTransition
{
    [TaskTypeDontLoad]
    [SupportsWorkItemContentType(WorkItemType.Workbasket)]
    [TaskTypeAccountsPayableCategory]
    internal class Service : ServiceBase
    {
        /// <summary>
        /// A static field, so the name is localized once, when the class is first used.
        /// </summary>
        public static string ActionName = Strings.GetString("STR_RC_AP_NOTIFY_INVOICE_STATE_TRANSITION");
        public const string ActionTypeID = "4A8AF7BC-9683-4136-AD82-7C3F9792C79D";

        /// <summary>
        /// The numeric help topic this action reports to the base class.
        /// </summary>
        public override long HelpTopicID { get => 10132; }

        public Service(ConfigurationModule module)
            : base(module, ActionTypeID, ActionName, TaskType.Action) { }

        protected override ITaskTypeConfigurationService2 GetConfigurationService()
        {
            // Passes this service in as the ITaskTypeService that the configuration service needs.
            return new ConfigurationService(Module, this);
        }

        protected override ITaskTypeValidationService GetValidationService()
        {
            // The validation service takes only the module, not this service.
            return new ValidationService(Module);
        }

        protected override ITaskTypeConfigurationReportService GetConfigurationReportService()
        {
            return new ConfigurationReportService(Module, this);
        }
    }
}
