/*
 * Declares the cancel-content-composer-bundle action as a task type with a fixed ID, a localized
 * name and the action kind, and supplies the helper services the base class asks for. Each
 * override builds a new helper bound to the module, and the configuration and report helpers also
 * receive this task type service. The configuration, validation and report helpers created here
 * are the ones in this namespace.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Workflow.Tasks;
using Meldanix.Configuration.Repository.Items;
using Meldanix.Core.Workflow.Tasks.Configuration.Attributes;
using Meldanix.Types;
using Meldanix.Workflow;
using Meldanix.Localization;

namespace Meldanix.Core.Workflow.Tasks.Configuration.ContentComposer.Actions.CancelContentComposerBundle
{
    /// <summary>
    /// Available for new, pending and archived workflow-action work items.
    /// </summary>
    [TaskTypeSystemCategory]
    [TaskTypeOwner(TaskTypeOwner.Unity)]
    [SupportsWorkItemContentType(WorkItemType.WorkflowActionNew)]
    [SupportsWorkItemContentType(WorkItemType.WorkflowActionPending)]
    [SupportsWorkItemContentType(WorkItemType.WorkflowActionArchived)]
    internal class Service : ServiceBase
    {
        /// <summary>
        /// Task Type ID
        /// </summary>
        public const string ActionTypeID = "933BAE36-69E1-4643-91A3-A58F90F7B5DC";

        /// <summary>
        /// Resolved once, when the type is first used, from the localized strings.
        /// </summary>
        public static string ActionName = Strings.GetString("STR_OS_CCM_CANCEL_COMPOSER_BUNDLE");

        /// <summary>
        /// ActionName is a mutable static field, so the name passed to the base is whatever it
        /// holds when this constructor runs.
        /// </summary>
        public Service(ConfigurationModule module)
            : base(module, ActionTypeID, ActionName, TaskType.Action)
        {
        }

        public override long HelpTopicID => 1151;

        protected override Meldanix.Common.Core.Workflow.Tasks.ITaskTypeConfigurationService2 GetConfigurationService() => new ConfigurationService(Module, this);

        /// <summary>
        /// The validation built here rejects any property bag scope other than persisted variables,
        /// so this action passes validation only with that scope.
        /// </summary>
        protected override Meldanix.Common.Core.Workflow.Tasks.ITaskTypeValidationService GetValidationService() => new ValidationService(Module);

        protected override Meldanix.Common.Core.Workflow.Tasks.ITaskTypeLicenseService GetLicenseService() => new LicenseService(Module);

        protected override Meldanix.Common.Core.Workflow.Tasks.ITaskTypeConfigurationReportService GetConfigurationReportService() => new ConfigurationReportService(Module, this);

        protected override Meldanix.Common.Core.Workflow.Tasks.ITaskTypeDependencyService GetDependencyService() => new DependencyService(Module);
    }
}
