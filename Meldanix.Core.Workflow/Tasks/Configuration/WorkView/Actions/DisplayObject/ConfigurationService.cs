/*
 * Binds the Display Object Configuration type to the shared WorkView configuration service base
 * and reports that the action supports property bags. Everything else is inherited from the base
 * class.
 */
using Meldanix.Common;
using Meldanix.Workflow;
using Meldanix.Workflow.Configuration;
using Meldanix.Workflow.Tasks;
using Meldanix.WorkView;
using Meldanix.Common.Core.Workflow.Tasks;


namespace Meldanix.Core.Workflow.Tasks.Configuration.WorkView.Actions.DisplayObject
{
    internal class ConfigurationService : WorkviewConfigurationServiceBase<Configuration>
    {
        public ConfigurationService(ConfigurationModule module, ITaskTypeService taskTypeService)
            : base(module, taskTypeService)
        {
        }

        public override bool SupportsPropertyBags
        {
            get { return true; }
        }

    }
}
