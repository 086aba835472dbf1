/*
 * Registers the attachment-exists task as an email rule. It supplies its type ID, localized name
 * and help topic, and creates its configuration and report services on request.
 */
using Meldanix.Core.Workflow.Tasks.Configuration.Attributes;
using Meldanix.Workflow;
using Meldanix.Workflow.Tasks;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Localization;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Email.Rules.AttachmentExists
{
    [TaskTypeOwner(TaskTypeOwner.Email)]
    [SupportsWorkItemContentType(WorkItemType.Email)]
    [TaskTypeEmailCategory]
    internal class Service : ServiceBase
    {
        /// <summary>
        /// A static readonly field is resolved once per process, so the name stays in whatever
        /// culture was active when the type was first used.
        /// </summary>
        public static readonly string ActionName = Strings.GetString("STR_EML_ATT_EXISTS");
        /// <summary>
        /// This fixed identifier is passed to the base class as the task type's ID. Changing it
        /// would stop existing configurations from matching this type.
        /// </summary>
        public const string ActionTypeID = "5CE55B59-E314-49BB-92F1-FE86186F8695";

        public Service(ConfigurationModule module)
            : base(module, ActionTypeID, ActionName, TaskType.Rule)
        {
        }

        public override long HelpTopicID => 10108L;

        /// <summary>
        /// The service passes itself in as the ITaskTypeService that the configuration service
        /// needs.
        /// </summary>
        protected override ITaskTypeConfigurationService2 GetConfigurationService()
        {
            return new ConfigurationService(Module, this);
        }

        protected override ITaskTypeConfigurationReportService GetConfigurationReportService()
        {
            return new ConfigurationReportService(Module, this);
        }
    }
}
