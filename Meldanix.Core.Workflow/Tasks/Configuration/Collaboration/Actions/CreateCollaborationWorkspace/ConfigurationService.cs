/*
 * Configuration service for the create-collaboration-workspace action. Defaults for a new task
 * turn on adding the document to the workspace and all seven inheritance options. These are
 * combined into one long under "InheritanceOptions", the key the report service reads back.
 */
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Workflow.DatabaseFlags;
using Meldanix.Workflow.Tasks;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Collaboration.Actions.CreateCollaborationWorkspace
{
    /// <summary>
    /// <see cref="ITaskTypeConfigurationService2"/> service for Create Collaboration Workspace task type.
    /// </summary>
    internal class ConfigurationService : ConfigurationServiceBase<Configuration>
    {
        public ConfigurationService(ConfigurationModule module, ITaskTypeService taskTypeService)
            : base(module, taskTypeService)
        {
        }

        public override void SetDefaultConfiguration(ConfigurationArgs args)
        {
            // The flags are combined with bitwise OR as ActionFlags values before the single cast
            // to long. The report service later tests each of them in this value on its own.
            long defaultInheritanceOptions = (long)(ActionFlags.CollaborationAddDocumentToWorkspace
                | ActionFlags.InheritanceOptionsNotifications
                | ActionFlags.InheritanceOptionsUsers
                | ActionFlags.InheritanceOptionsDocumentRights
                | ActionFlags.InheritanceOptionsWorkViewRights
                | ActionFlags.InheritanceOptionsThreadRights
                | ActionFlags.InheritanceOptionsMeetingRights
                | ActionFlags.InheritanceOptionsMetaRights);
            args.Configuration.Set("InheritanceOptions", defaultInheritanceOptions);
        }
    }
}
