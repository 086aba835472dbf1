/*
 * Binds the delete-note action to the generic configuration base through its TaskConfiguration
 * type, and changes only the property bag support flag.
 */
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Workflow;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Common.Core.Workflow.Tasks.Services;
using Meldanix.Core.Workflow.Tasks.Configuration.Attributes;
using Meldanix.Localization;
using Meldanix.Workflow;
using Meldanix.Workflow.Tasks;
using Meldanix.Workflow.Tasks.Actions.DeleteNote;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Actions.DeleteNote
{
    class ConfigurationService : Tasks.Configuration.ConfigurationServiceBase<TaskConfiguration>
    {
        public ConfigurationService(ConfigurationModule module, ITaskTypeService taskTypeService) :
            base(module, taskTypeService)
        {
        }

        public override bool SupportsPropertyBags
        {
            // Returns true unconditionally, without looking at the current configuration.
            get { return true; }
        }
    }
}
