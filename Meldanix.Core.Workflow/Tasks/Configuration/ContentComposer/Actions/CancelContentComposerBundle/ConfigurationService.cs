/*
 * Supplies the configuration service for the bundle-cancel action, with property-bag support and
 * defaults of no profile and an empty bundle property name.
 */
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Configuration.Repository;
using Meldanix.Workflow.Tasks;

namespace Meldanix.Core.Workflow.Tasks.Configuration.ContentComposer.Actions.CancelContentComposerBundle
{
    internal class ConfigurationService : ConfigurationServiceBase<Configuration>
    {
        public ConfigurationService(ConfigurationModule module, ITaskTypeService taskTypeService) : base(module, taskTypeService)
        {
        }

        public override bool SupportsPropertyBags => true;

        public override void SetDefaultConfiguration(ConfigurationArgs args)
        {
            // With these defaults, validation reports both settings as not configured until they
            // are filled in.
            args.Configuration.Set(PropertyNamesBase.CCProfileID, Meldanix.Common.Core.Configuration.ItemID.None);
            args.Configuration.Set(PropertyNames.BundleIdPropertyName, string.Empty);
        }
    }
}
