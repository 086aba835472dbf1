using System;
using Meldanix.Common.Core;
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Repository.Services;
using Meldanix.Common.Core.Workflow;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Core.Workflow.Tasks.Configuration.Attributes;
using Meldanix.Workflow;
using Meldanix.Workflow.Configuration;
using Meldanix.Workflow.Tasks;
using Strings = Meldanix.Localization.Strings;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Collaboration.Actions.CreateCollaborationWorkspace
{
    /// <summary>
    /// The Create Collaboration Workspace configuration <see cref="TaskTypeServiceBase"/> is the <see cref="ITaskTypeService"/> component for the task.
    /// </summary>
    /// <seealso cref="Meldanix.Core.Workflow.Tasks.Configuration.Attributes.TaskTypeBrandingMetadataAttribute"/>
    [TaskTypeSystemCategory]
    [SupportsWorkItemContentType(WorkItemType.All)]
    [TaskTypeOwner(TaskTypeOwner.CollaborationRAF)]
    internal class Service : ServiceBase
    {
        /// <summary>
        /// Task type ID for Create Collaboration Workspace action.
        /// </summary>
        public static readonly Guid ActionTypeID = WorkflowUtils.GetActionTypeID(ActionType.CreateCollaborationBoard);

        /// <summary>
        /// The type ID comes from the shared action type table rather than a literal GUID, unlike
        /// the other task types here.
        /// </summary>
        public Service(ConfigurationModule module)
            : base(module, ActionTypeID, Strings.GetString("STR_RC_WFACTION_SYS_CREATE_COLLABORATION_WORKSPACE"), TaskType.Action)
        {
        }

        /// <summary>
        /// The help topic is cast to long because the base property is typed as long.
        /// </summary>
        public override long HelpTopicID => (long)HelpTopicIDs.Action_CreateCollaborationWorkspace;

        /// <summary>
        /// Create a new Create Collaboration Workspace task type <see cref="IConfigurationService"/>.
        /// </summary>
        protected override ITaskTypeConfigurationService2 GetConfigurationService()
        {
            // Each getter builds a new service instance and passes this service so that the
            // configuration and report services can reach the task type.
            return new ConfigurationService(Module, this);
        }

        /// <summary>
        /// Create a new Create Collaboration Workspace task type <see cref="IValidationService"/>.
        /// </summary>
        protected override ITaskTypeValidationService GetValidationService()
        {
            // Validation takes only the module, since it reads nothing but the task configuration.
            return new ValidationService(Module);
        }

        /// <summary>
        /// Create a new Create Collaboration Workspace task type <see cref="ILicenseService"/>.
        /// </summary>
        protected override ITaskTypeLicenseService GetLicenseService()
        {
            return new LicenseService(Module);
        }

        /// <summary>
        /// Create a new Create Collaboration Workspace <see cref="IConfigurationReportService"/>.
        /// </summary>
        protected override ITaskTypeConfigurationReportService GetConfigurationReportService()
        {
            return new ConfigurationReportService(Module, this);
        }
    }
}
