/*
 * Provides the configuration service for the create-object action, enabling property bags and
 * seeding new configurations with both flags turned off.
 */
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Workflow.Tasks;

namespace Meldanix.Core.Workflow.Tasks.Configuration.WorkView.Actions.CreateWorkViewObjectFromDocument
{
    internal class ConfigurationService : WorkviewConfigurationServiceBase<Configuration>
    {
        public ConfigurationService(ConfigurationModule module, ITaskTypeService taskTypeService) : base(module, taskTypeService)
        {
        }

        /// <inheritdoc />
        public override bool SupportsPropertyBags => true;

        /// <inheritdoc />
        public override void SetDefaultConfiguration(ConfigurationArgs args)
        {
            // Only the two flags get defaults; no associations or property name are written.
            args.Configuration.Set("IsWVObjectDisplayed", false);
            args.Configuration.Set("SaveObjectIDToProperty", false);
        }
    }
}
