/*
 * Registers the QueueIHEMessage action as a system-category action for document queues only. It
 * wires the configuration, validation, report and license services, each built fresh around the
 * shared Module.
 */
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Workflow;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Core.Workflow.Tasks.Configuration;
using Meldanix.Core.Workflow.Tasks.Configuration.Attributes;
using Meldanix.Configuration.Repository;
using Meldanix.Workflow.Tasks;
using System;
using System.Text;

using Meldanix.Workflow;
using Meldanix.Common.Core.Workflow.Enumerations;
using Meldanix.Configuration.Repository.Items;
using Meldanix.Localization;

#nullable disable


namespace Meldanix.Core.Workflow.Tasks.Configuration.IHE.Actions.QueueIHEMessage
{
    /// <summary>
    /// Document is the only declared content type, so the action is not offered for folder queues.
    /// </summary>
    [SupportsWorkItemContentType(WorkItemType.Document)]
    [TaskTypeSystemCategory]
    internal class Service : ServiceBase
    {
        public const string ActionTypeID = "9D7BD137-8C5B-4EE6-8720-A78C35DBFB1B";
        /// <summary>
        /// Resolved once, at type initialization, from the localized strings.
        /// </summary>
        public static string ActionName = Strings.GetString("STR_WF_QUEUE_IHE_MESSAGE");

        public Service(ConfigurationModule module) : base(module, ActionTypeID, ActionName, TaskType.Action)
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

        protected override ITaskTypeConfigurationReportService GetConfigurationReportService()
        {
            return new ConfigurationReportService(Module, this);
        }

        /// <summary>
        /// The license service makes the action available only when one of the two interoperability
        /// products is licensed.
        /// </summary>
        protected override ITaskTypeLicenseService GetLicenseService()
        {
            return new LicenseService(Module);
        }

        public override long HelpTopicID
        {
            // Fixed help topic number returned for this action.
            get { return 10087; }
        }

    }

}
