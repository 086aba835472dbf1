/*
 * Registers the updated-approvers notification as a workflow action for workbasket work items in
 * the accounts-payable category. It gives the base class a fixed type ID, a localized name and a
 * help topic. It creates the configuration, validation and report services, each given the shared
 * Module.
 */
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Core.Workflow.Tasks.Configuration.Attributes;
using Meldanix.Workflow;
using Meldanix.Workflow.Tasks;
using System;
using Strings = Meldanix.Localization.Strings;

namespace Meldanix.Core.Workflow.Tasks.Configuration.AccountsPayable.Actions.NotifyUpdatedApprovers
{
    [TaskTypeDontLoad]
    [SupportsWorkItemContentType(WorkItemType.Workbasket)]
    [TaskTypeAccountsPayableCategory]
    internal class Service : ServiceBase
    {
        /// <summary>
        /// A static field, so the localized name is fetched once, when the class is first used.
        /// </summary>
        public static string ActionName = Strings.GetString("STR_RC_AP_NOTIFY_UPDATED_APPROVERS");
        public const string ActionTypeID = "757BDB1F-C5C3-4EF6-872B-01D55822730B";

        /// <summary>
        /// The help topic number this action reports to the base class.
        /// </summary>
        public override long HelpTopicID { get => 10133; }

        public Service(ConfigurationModule module)
            : base(module, ActionTypeID, ActionName, TaskType.Action) { }

        protected override ITaskTypeConfigurationService2 GetConfigurationService()
        {
            // Passes this service as the ITaskTypeService that the configuration service takes.
            return new ConfigurationService(Module, this);
        }

        protected override ITaskTypeValidationService GetValidationService()
        {
            return new ValidationService(Module);
        }

        protected override ITaskTypeConfigurationReportService GetConfigurationReportService()
        {
            return new ConfigurationReportService(Module, this);
        }
    }
}
