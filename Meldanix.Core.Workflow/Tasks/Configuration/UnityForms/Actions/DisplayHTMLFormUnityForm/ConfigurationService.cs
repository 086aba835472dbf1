/*
 * Configuration service for the 'Display HTML Form (UnityForm)' action. It declares support for
 * property bags and seeds a new configuration with an empty form reference and a nonzero flag
 * word.
 */
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Workflow.Tasks;

namespace Meldanix.Core.Workflow.Tasks.Configuration.UnityForms.Actions.DisplayHTMLFormUnityForm
{
    internal class ConfigurationService : ConfigurationServiceBase<Configuration>
    {
        public ConfigurationService(ConfigurationModule module, ITaskTypeService taskTypeService)
            : base(module, taskTypeService)
        {
        }

        public override bool SupportsPropertyBags => true;

        public override void SetDefaultConfiguration(ConfigurationArgs args)
        {
            // The cast selects the IItemID form of Set, which is the type
            // Configuration.ReadOverride asks for when it reads this key back.
            args.Configuration.Set("UnityFormID", (IItemID)Meldanix.Common.Core.Configuration.ItemID.None);
            // The 1L literal makes the default a long, matching the long that Configuration reads.
            // The flag word therefore starts at 1 rather than 0.
            args.Configuration.Set("Flags", 1L);
        }
    }
}
