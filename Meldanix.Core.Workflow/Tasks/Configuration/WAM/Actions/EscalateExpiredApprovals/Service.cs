namespace Meldanix.Core.Workflow.Tasks.Configuration.WAM.Actions.EscalateExpiredApprovals
{
    using Meldanix.Common.Core.Workflow.Tasks;
    using Configuration.Attributes;
    using Meldanix.Workflow;
    using Meldanix.Workflow.Tasks;
    using Localization;
    using System;

    /// <summary>
    /// The service that manages the task type Version 12.0.0
    /// </summary>
    [TaskTypeApprovalsCategory]
    [SupportsWorkItemContentType(WorkItemType.WorkItem)]
    [TaskTypeOwner(TaskTypeOwner.Approvals)]
    internal class Service : ServiceBase
    {
        #region Constants and Fields

        /// <summary>
        /// The action type ID of the task type.
        /// </summary>
        public const string ActionTypeID = "86AA663F-1B8A-4E5F-ADD0-7C4A6B40C47A";
        /// <summary>
        /// This is resolved once, when the type initializes, like the other actions' names.
        /// </summary>
        public static string ActionName = Strings.GetString("STR_WFACTION_ESCALATE_EXPIRED_APPRS");

        #endregion

        /// <summary>
        /// Instantiates a new <see cref="Meldanix.Core.Workflow.Tasks.Configuration.WAM.Actions.EscalateExpiredApprovals.Service"/> class.
        /// </summary>
        /// <param name="module">The configuration module.</param>
        public Service(ConfigurationModule module) : base(module, ActionTypeID, ActionName, TaskType.Action) { }

        /// <summary>
        /// Gets the help topic ID for the task type.
        /// </summary>
        public override long HelpTopicID => 1135;

        /// <summary>
        /// Gets the configuration service that manages the Escalate Expired Approvals Version 12.0.0 task type.
        /// </summary>
        /// <returns>An instance of <see cref=“ITaskTypeConfigurationService2”/>.</returns>
        protected override ITaskTypeConfigurationService2 GetConfigurationService()
        {
            // A new configuration service is created on each request and shares this instance as
            // the task type service.
            return new ConfigurationService(Module, this);
        }

        /// <summary>
        /// Gets the validation service that validates the configuration of Escalate Expired Approvals Version 12.0.0 task type.
        /// </summary>
        /// <returns>An instance of <see cref=“ITaskTypeValidationService”/>.</returns>
        protected override ITaskTypeValidationService GetValidationService()
        {
            // The validator is stateless, so a fresh instance per call is sufficient.
            return new ValidationService(Module);
        }

        /// <summary>
        /// Gets the configuration report service that generates the configuration report of the task type.
        /// </summary>
        /// <returns>An instance of <see cref=“ITaskTypeConfigurationReportService”/>.</returns>
        protected override ITaskTypeConfigurationReportService GetConfigurationReportService()
        {
            // The report service needs this instance as well as the module.
            return new ConfigurationReportService(Module, this);
        }

        /// <summary>
        /// Gets the license service that provides licensing information to the server.
        /// </summary>
        /// <returns>An instance of <see cref=“ITaskTypeLicenseService”/>.</returns>
        protected override ITaskTypeLicenseService GetLicenseService()
        {
            // This uses the same approval engine license as the other approval actions.
            return new WFApprovalEngineLicenseService(Module);
        }
    }
}
