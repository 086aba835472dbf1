using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Core.Workflow.Tasks.Configuration.Attributes;
using Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Actions.BurnRedactionNotes;
using Meldanix.Localization;
using Meldanix.Workflow;
using Meldanix.Workflow.Tasks;
using System;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Actions.BurnRedactionNotes
{
    /// <summary>
    /// The configuration service for the Burn Redaction Notes action.
    /// </summary>
    [SupportsWorkItemContentType(WorkItemType.Document)]
    [TaskTypeDocumentCategory]
    [TaskTypeOwner(TaskTypeOwner.RedactionConnector)]
    [SuspendedTaskType(SuspendedTaskType.Meldanix_Unity_Workview)]
    class Service : ServiceBase
    {
        /// <summary>
        /// The Study ID of the Burn Redaction Notes action.
        /// </summary>
        public const string ActionTypeID = "31C47777-3F26-4A54-B175-2D896D6095DF";
        /// <summary>
        /// Resolved once, when the type is initialized, so the name comes from the UI culture
        /// current at that moment.
        /// </summary>
        public static string ActionName = Strings.GetString("STR_WFACTION_BURN_REDACTION_NOTES");

        /// <summary>
        /// Initializes a new instance of this <see cref="Service"/>.
        /// </summary>
        /// <param name="module">The module that this service belongs to.</param>
        public Service(ConfigurationModule module)
            : base(module, ActionTypeID, ActionName, TaskType.Action)
        {
        }

        /// <summary>
        /// Gets the ID of the online help topic.
        /// </summary>
        public override long HelpTopicID
        {
            // Fixed help topic number for this action.
            get { return 1137; }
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
    }
}
