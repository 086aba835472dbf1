/*
 * Registers the data-modification notification as a workflow action for case work items in the
 * accounts-payable category. It gives the base class a fixed type ID, a localized name and a help
 * topic. It also acts as a factory for its configuration, validation and report services, which
 * each receive the shared Module.
 */
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Core.Workflow.Tasks.Configuration.Attributes;
using Meldanix.Core.Workflow.Tasks.Configuration.AccountsPayable.Actions.NotifyDataModification;
using Meldanix.Workflow;
using Meldanix.Workflow.Tasks;
using System;
using Strings = Meldanix.Localization.Strings;

namespace Meldanix.Core.Workflow.Tasks.Configuration.AccountsPayable.Actions.NotifyDataModification
{
    [TaskTypeDontLoad]
    [SupportsWorkItemContentType(WorkItemType.Case)]
    [TaskTypeAccountsPayableCategory]
    internal class Service : ServiceBase
    {
        /// <summary>
        /// A static field initializer, so the localized name is fetched once, when the class is
        /// first used, and is then reused by every instance.
        /// </summary>
        public static string ActionName = Strings.GetString("STR_RC_AP_NOTIFY_DATA_MODIFICATION");
        /// <summary>
        /// The constant GUID text that the constructor hands to the base class as this action
        /// type's identifier.
        /// </summary>
        public const string ActionTypeID = "E894AF82-E89B-40D9-8E11-37852BB4032A";

        public override long HelpTopicID { get => 10136; }

        public Service(ConfigurationModule module)
            : base(module, ActionTypeID, ActionName, TaskType.Action) { }

        protected override ITaskTypeConfigurationService2 GetConfigurationService()
        {
            // Passes this service as the ITaskTypeService that the configuration service's base
            // constructor takes.
            return new ConfigurationService(Module, this);
        }

        protected override ITaskTypeValidationService GetValidationService()
        {
            return new ValidationService(Module);
        }

        protected override ITaskTypeConfigurationReportService GetConfigurationReportService()
        {
            // A new report service is created on each call; it holds no state beyond the module
            // and this service.
            return new ConfigurationReportService(Module, this);
        }
    }
}
