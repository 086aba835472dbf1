/*
 * Configuration service for set-property-value. It turns on property-bag support and starts a new
 * task with no entity field selected.
 */
using Meldanix.Workflow.Tasks;
using Meldanix.Common.Core.Workflow.Tasks;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Entity.Actions.SetPropertyValue
{
    internal class ConfigurationService<Tconfig> : EntityConfigurationServiceBase<Tconfig> where Tconfig : Configuration
    {
        public ConfigurationService(ConfigurationModule module, ITaskTypeService taskTypeService)
            : base(module, taskTypeService)
        {
        }

        public override bool SupportsPropertyBags => true;

        public override void SetDefaultConfiguration(ConfigurationArgs args)
        {
            // Starting with an empty string means a new task fails validation until a field is
            // chosen. PropertyName gets no default here.
            args.Configuration.Set("EntityFieldName", string.Empty);
        }
    }
}
