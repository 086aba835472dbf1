/*
 * Registers the action that splits a message item into child work items. It has a fixed type ID
 * and a localized name, is available in Capture only, applies to document work items, and uses
 * help topic 10102. Each Get method builds a new configuration, report, validation or license
 * service and passes it the shared Module and, where needed, this service as the task type
 * service.
 */
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Integrations;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Core.Workflow.Tasks.Configuration.Attributes;
using Meldanix.Localization;
using Meldanix.Workflow;
using Meldanix.Workflow.Tasks;

namespace Meldanix.Core.Workflow.Tasks.Configuration.EISWorkflowMessaging.Actions.SplitMessageItemintoChildWorkItems
{
    [SupportsWorkItemContentType(WorkItemType.Document)]
    [EISMessagingCategory]
    [TaskTypeOwner(TaskTypeOwner.MeldanixUniversalServices)]
    internal class Service : ServiceBase
    {
        /// <summary>
        /// Looked up once, when the type is initialized, and reused by every instance.
        /// </summary>
        public static readonly string ActionName = Strings.GetString("STR_RC_WF_SPLIT_MESSAGEITEM_CHILDITEM");

        public const string ActionTypeID = @"9B2B879E-8378-4B3C-9351-F69CB47F953D";

        public Service(ConfigurationModule module)
            : base(module, ActionTypeID, ActionName, TaskType.Action)
        { }

        public override TaskTypeAvailableIn AvailableIn => TaskTypeAvailableIn.Capture;

        public override long HelpTopicID => 10102L;

        protected override ITaskTypeConfigurationService2 GetConfigurationService()
        {
            return new ConfigurationService(Module, this);
        }

        protected override ITaskTypeConfigurationReportService GetConfigurationReportService()
        {
            return new ConfigurationReportService(Module, this);
        }

        protected override ITaskTypeValidationService GetValidationService()
        {
            return new ValidationService(Module);
        }

        protected override ITaskTypeLicenseService GetLicenseService()
        {
            return new LicenseService(Module);
        }
    }
}
