namespace Meldanix.Core.Workflow.Tasks.Configuration.WAM.Actions.CustomApprovalLogEntry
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
        public const string ActionTypeID = "B980DA76-863D-4A57-9F55-542E3E93B827";
        /// <summary>
        /// This is resolved once, when the type initializes, and can be reassigned because it is
        /// not readonly.
        /// </summary>
        public static string ActionName = Strings.GetString("STR_WFACTION_CUSTOMAPPRLOGENTRY");

        #endregion

        /// <summary>
        /// Instantiates a new <see cref="Meldanix.Core.Workflow.Tasks.Configuration.WAM.Actions.CustomApprovalLogEntry.Service"/> class.
        /// </summary>
        /// <param name="module">The configuration module.</param>
        public Service(ConfigurationModule module) : base(module, ActionTypeID, ActionName, TaskType.Action) { }

        /// <summary>
        /// Gets the help topic ID for the task type.
        /// </summary>
        public override long HelpTopicID => 1117;

        /// <summary>
        /// Gets the configuration service that manages the Custom Approval Log Entry Version 12.0.0 task type.
        /// </summary>
        /// <returns>An instance of <see cref=“ITaskTypeConfigurationService2”/>.</returns>
        protected override ITaskTypeConfigurationService2 GetConfigurationService()
        {
            // A new configuration service is created on each request, with this instance as the
            // task type service.
            return new ConfigurationService(Module, this);
        }
        /// <summary>
        /// Gets the validation service that validates the configuration of Custom Approval Log Entry Version 12.0.0 task type.
        /// </summary>
        /// <returns>An instance of <see cref=“ITaskTypeValidationService”/>.</returns>
        protected override ITaskTypeValidationService GetValidationService()
        {
            // A new stateless validator is created each time.
            return new ValidationService(Module);
        }

        /// <summary>
        /// Gets the configuration report service that generates the configuration report of the task type.
        /// </summary>
        /// <returns>An instance of <see cref=“ITaskTypeConfigurationReportService”/>.</returns>
        protected override ITaskTypeConfigurationReportService GetConfigurationReportService()
        {
            // The report service receives this instance as well as the module.
            return new ConfigurationReportService(Module, this);
        }

        /// <summary>
        /// Gets the license service that provides licensing information to the server.
        /// </summary>
        /// <returns>An instance of <see cref=“ITaskTypeLicenseService”/>.</returns>
        protected override ITaskTypeLicenseService GetLicenseService()
        {
            // This shares the approval engine license with the other approval actions.
            return new WFApprovalEngineLicenseService(Module);
        }
    }
}
