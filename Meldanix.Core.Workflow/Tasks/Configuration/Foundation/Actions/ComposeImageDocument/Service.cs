/*
 * Declares the Compose Image Document action as a document task type owned by ImageOps. It passes
 * a fixed identity, a localized display name and the Action kind to ServiceBase, reports help
 * topic 1014, and flags itself obsolete with a localized message. It builds the configuration,
 * validation and report services from the module it was given.
 */
using static Meldanix.Common.Core.WorkflowUtils;
using System;
using System.Text;
using System.Windows;
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Workflow;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Localization;
using Meldanix.Workflow;
using Meldanix.Workflow.Tasks;
using Meldanix.Workflow.Tasks.Actions;
using Meldanix.Core.Workflow.Tasks.Configuration.Attributes;
namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Actions.ComposeImageDocument
{
    /// <summary>
    /// Represents the Compose Image Document workflow action.
    /// </summary>
    [TaskTypeDocumentCategory]
    [SupportsWorkItemContentType(WorkItemType.Document)]
    [TaskTypeOwner(TaskTypeOwner.ImageOps)]
    class Service : ServiceBase
    {
        /// <summary>
        /// The identifier of this task type.
        /// </summary>
        public static readonly Guid ActionTypeID = Meldanix.Common.Core.WorkflowUtils.GetActionTypeID(ActionType.ComposeImageDocument);

        /// <summary>
        /// The name is looked up each time an instance is built, while ActionTypeID is computed
        /// once for the type.
        /// </summary>
        public Service(ConfigurationModule module) : base(module, ActionTypeID, Strings.GetString("STR_RC_WFACTION_SYS_COMPOSE_IMAGE_DOCUMENT"), TaskType.Action)
        {
        }

        public override long HelpTopicID
        {
            // Fixed help topic number for this action.
            get { return 1014L; }
        }

        /// <summary>
        /// Marked obsolete, so the studio can flag the action with the message below.
        /// </summary>
        public override Boolean IsObsolete
        {
            get { return true; }
        }

        public override String IsObsoleteMessage
        {
            get { return Strings.GetString("STR_COMPOSE_IMAGE_DEPRECATED"); }
        }

        protected override ITaskTypeConfigurationService2 GetConfigurationService()
        {
            // The configuration and report services also receive this instance so they can reach
            // the task type they serve; the validation service gets only the module.
            return new ConfigurationService(this.Module, this);
        }

        protected override ITaskTypeValidationService GetValidationService()
        {
            return new ValidationService(this.Module);
        }

        protected override ITaskTypeConfigurationReportService GetConfigurationReportService()
        {
            return new ConfigurationReportService(this.Module, this);
        }
    }
}
