namespace Meldanix.Core.Workflow.Tasks.Configuration.WAM.Actions.RemoveItemFromApprovalProcess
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
        public const string ActionTypeID = "6D5811F2-B62E-4908-A95B-989EF6B41215";
        /// <summary>
        /// This is a mutable static field resolved once, when the type initializes, so the name
        /// follows the localization in effect at that moment.
        /// </summary>
        public static string ActionName = Strings.GetString("STR_WFACTION_REMOVEITEM_FROMAPPRPROC");

        #endregion

        /// <summary>
        /// Instantiates a new <see cref="Meldanix.Core.Workflow.Tasks.Configuration.WAM.Actions.RemoveItemFromApprovalProcess.Service"/> class.
        /// </summary>
        /// <param name="module">The configuration module.</param>
        public Service(ConfigurationModule module) : base(module, ActionTypeID, ActionName, TaskType.Action) { }

        /// <summary>
        /// Gets the help topic ID for the task type.
        /// </summary>
        public override long HelpTopicID => 1115;

        /// <summary>
        /// Gets the configuration service that manages the Remove Item from Approval Process Version 12.0.0 task type.
        /// </summary>
        /// <returns>An instance of <see cref=“ITaskTypeConfigurationService2”/>.</returns>
        protected override ITaskTypeConfigurationService2 GetConfigurationService()
        {
            // Passing this service lets the configuration service reach task-type information
            // through ITaskTypeService.
            return new ConfigurationService(Module, this);
        }

        /// <summary>
        /// Gets the validation service that validates the configuration of Remove Item from Approval Process Version 12.0.0 task type.
        /// </summary>
        /// <returns>An instance of <see cref=“ITaskTypeValidationService”/>.</returns>
        protected override ITaskTypeValidationService GetValidationService()
        {
            // Each call builds a new validator; the validator keeps no state between calls.
            return new ValidationService(Module);
        }

        /// <summary>
        /// Gets the configuration report service that generates the configuration report of the task type.
        /// </summary>
        /// <returns>An instance of <see cref=“ITaskTypeConfigurationReportService”/>.</returns>
        protected override ITaskTypeConfigurationReportService GetConfigurationReportService()
        {
            // The report service also takes this instance as its ITaskTypeService.
            return new ConfigurationReportService(Module, this);
        }

        /// <summary>
        /// Gets the license service that provides licensing information to the server.
        /// </summary>
        /// <returns>An instance of <see cref=“ITaskTypeLicenseService”/>.</returns>
        protected override ITaskTypeLicenseService GetLicenseService()
        {
            // Licensing follows the approval engine license, which this task type shares with the
            // other approval actions.
            return new WFApprovalEngineLicenseService(Module);
        }
    }
}
