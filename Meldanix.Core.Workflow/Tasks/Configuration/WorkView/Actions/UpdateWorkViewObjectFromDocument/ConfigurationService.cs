/*
 * Sets up the configuration service for the task whose settings Configuration holds: property bags
 * are supported, and a new configuration starts with SaveObjectIDToProperty set to false, so
 * Configuration neither reads nor writes ObjectIDPropertyName until the flag is turned on.
 */
namespace Meldanix.Core.Workflow.Tasks.Configuration.WorkView.Actions.UpdateWorkViewObjectFromDocument
{
    using Meldanix.Common.Core.Workflow.Tasks;
    using Meldanix.Workflow.Tasks;

    internal class ConfigurationService : WorkviewConfigurationServiceBase<Configuration>
    {
        public ConfigurationService(
            ConfigurationModule module,
            ITaskTypeService taskTypeService)
            : base(module, taskTypeService)
        {
        }

        public override bool SupportsPropertyBags => true;

        public override void SetDefaultConfiguration(ConfigurationArgs args)
        {
            // Continue to not store an object ID to a property by default
            args.Configuration.Set("SaveObjectIDToProperty", false);
        }
    }
}
