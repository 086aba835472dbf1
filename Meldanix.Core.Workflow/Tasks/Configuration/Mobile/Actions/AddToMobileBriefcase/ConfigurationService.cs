/*
 * Supplies the add-to-mobile-briefcase default configuration and declares that the action supports
 * property bags. A new configuration therefore starts with the keyword user source.
 */
namespace Meldanix.Core.Workflow.Tasks.Configuration.Mobile.Actions.AddToMobileBriefcase
{
    using Meldanix.Common.Core.Repository;
    using Meldanix.Common.Core.Workflow.Tasks;
    using Meldanix.Core.Workflow.Common.Enumerations;
    using Meldanix.Workflow;
    using Meldanix.Workflow.Tasks;
    internal class ConfigurationService : ConfigurationServiceBase<Configuration>
    {
        public ConfigurationService(ConfigurationModule module, ITaskTypeService taskTypeService) : 
                base(module, taskTypeService)
        {
        }

        public override void SetDefaultConfiguration(ConfigurationArgs args)
        {
            // The value is stored as a long because the validation and report services read
            // UserSource back through a long out parameter and then cast it to MobileUserSource.
            args.Configuration.Set("UserSource", (long)MobileUserSource.Keyword);
        }

        public override bool SupportsPropertyBags => true;
    }
}
