/*
 * Supplies the configuration service for the form-display action, typed to Configuration and
 * reporting property-bag support. New configurations start with no user form and an empty
 * DisplayItems array.
 */
using Meldanix.Common.Core;
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Workflow.Tasks;

using Meldanix.Workflow.Tasks;

namespace Meldanix.Core.Workflow.Tasks.Configuration.EForms.Actions.DisplayHTMLForm
{
internal class ConfigurationService
    : ConfigurationServiceBase<Configuration>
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
            args.Configuration.Set("UserFormID", ItemID.None);
            args.Configuration.Set("DisplayItems", new IItemIDOrNameWrapper[0]);
        }
    }
}
