/*
 * Declares the create-discussion-thread action as a task type. The constructor gives the base its
 * fixed ID, localized name and action kind, and each Get...Service override builds a new helper
 * bound to the same module. The validation helper built here is the one in this namespace, and it
 * is what reports the CreateDiscussionThread suspension named in the class attributes.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Core.Workflow.Tasks.Configuration.Attributes;
using Meldanix.Types;
using Meldanix.Workflow;
using Meldanix.Workflow.Tasks;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Collaboration.Actions.CreateDiscussionThread
{
    /// <summary>
    /// Offered only for new workflow-action work items; the edit-post flag can suspend it as
    /// CreateDiscussionThread.
    /// </summary>
    [TaskTypeDocumentCategory]
    [SupportsWorkItemContentType(WorkItemType.WorkflowActionNew)]
    [TaskTypeOwner(TaskTypeOwner.Collaboration)]
    [SuspendedTaskType(SuspendedTaskType.CreateDiscussionThread)]
    internal class Service : ServiceBase
    {
        /// <summary>
        /// Looked up once, when the type is initialized, so the name follows the localization in
        /// effect at that moment.
        /// </summary>
        public static readonly string ACTION_NAME = Meldanix.Localization.Strings.GetString("STR_COLLAB_CREATE_DISCUSSION_THREAD");

        /// <summary>
        /// Task Type ID
        /// </summary>
        public const string ActionTypeID = "9C01DB4B-DBF0-46EB-8A70-431AF9D3122A";

        public Service(ConfigurationModule module) : base(module, ActionTypeID, ACTION_NAME, TaskType.Action)
        {
        }

        protected override Meldanix.Common.Core.Workflow.Tasks.ITaskTypeConfigurationService2 GetConfigurationService()
        {
            // Passes this instance as well as the module, because the configuration and report
            // services take the owning task type service.
            return new ConfigurationService(Module, this);
        }

        protected override Meldanix.Common.Core.Workflow.Tasks.ITaskTypeDependencyService GetDependencyService()
        {
            return new DependencyService(Module);
        }

        protected override Meldanix.Common.Core.Workflow.Tasks.ITaskTypeValidationService GetValidationService()
        {
            return new ValidationService(Module);
        }

        protected override Meldanix.Common.Core.Workflow.Tasks.ITaskTypeLicenseService GetLicenseService()
        {
            return new LicenseService(Module);
        }

        protected override Meldanix.Common.Core.Workflow.Tasks.ITaskTypeConfigurationReportService
            GetConfigurationReportService()
        {
            return new ConfigurationReportService(Module, this);
        }

        public override long HelpTopicID => 10030;
    }
}
