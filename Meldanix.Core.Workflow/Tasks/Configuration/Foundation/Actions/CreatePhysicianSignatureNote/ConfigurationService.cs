/*
 * Sets defaults for a create physician signature note action by placing both note location
 * coordinates at 0. The note type is not defaulted, so a freshly defaulted configuration fails
 * validation until a note type is chosen.
 */
namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Actions.CreatePhysicianSignatureNote
{
    using Meldanix.Common.Core.Workflow.Tasks;
    using Meldanix.Workflow.Tasks;
    using Meldanix.Workflow.Tasks.Actions.CreatePhysicianSignatureNote;

    internal class ConfigurationService : ConfigurationServiceBase<TaskConfiguration>
    {
        public ConfigurationService(ConfigurationModule module, ITaskTypeService taskTypeService) : base(module, taskTypeService) { }

        public override void SetDefaultConfiguration(ConfigurationArgs args)
        {
            args.Configuration.Set(TaskConfiguration.NoteLocationHorzPropertyKey, 0L);
            args.Configuration.Set(TaskConfiguration.NoteLocationVertPropertyKey, 0L);
        }
    }
}
