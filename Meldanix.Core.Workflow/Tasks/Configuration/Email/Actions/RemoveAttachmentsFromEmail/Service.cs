/*
 * Registers the remove-attachments-from-email action task type in the email category, for document
 * work items, owned by email, with a fixed type GUID and a localized name. The base constructor
 * receives the module, ID, name and TaskType.Action. The overrides build this task's
 * configuration, validation and report services, passing this instance as the task type service
 * where those constructors require it.
 */
using Meldanix.Common.Core.Workflow.Tasks;

using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Configuration;
using Meldanix.Localization;
using Meldanix.Core.Workflow.Tasks.Configuration.Attributes;
using Meldanix.Workflow;
using Meldanix.Workflow.Tasks;
using Meldanix.Core.Workflow.Tasks.Configuration;
using Meldanix.Core.Workflow.Tasks.Configuration.Email.Actions.RemoveAttachmentsFromEmail;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Email.Actions.RemoveAttachmentsFromEmail
{
    [TaskTypeEmailCategory]
    [SupportsWorkItemContentType(WorkItemType.Document)]
    [Meldanix.Workflow.Tasks.TaskTypeOwnerAttribute(Meldanix.Workflow.Tasks.TaskTypeOwner.Email)]
    internal class Service : ServiceBase
    {
        /// <summary>
        /// Resolved once, when the type is initialized, so the name is in whichever language is
        /// current at that moment.
        /// </summary>
        public static readonly string ActionName = Strings.GetString("STR_EML_REMOVE_ATT_FROM_EMAIL");
        public const string ActionTypeID = "9A3A1A42-672B-4B37-8751-7453C6EACE33";
        public Service(ConfigurationModule module)
            :base(module, ActionTypeID, ActionName, TaskType.Action)
        {
        }

        public override long HelpTopicID => 10107;

        protected override ITaskTypeConfigurationService2 GetConfigurationService()
        {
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
