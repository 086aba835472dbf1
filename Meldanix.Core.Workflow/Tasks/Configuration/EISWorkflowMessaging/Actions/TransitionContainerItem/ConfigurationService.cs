/*
 * Configuration service for the transition-container action, bound to its Configuration type; its
 * only change from the base is that SupportsPropertyBags returns true.
 */
using Meldanix.Common.Core;
using Meldanix.Common.Core.Workflow;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Workflow.Tasks;

namespace Meldanix.Core.Workflow.Tasks.Configuration.EISWorkflowMessaging.Actions.TransitionContainerItem {

    internal class ConfigurationService : ConfigurationServiceBase<Configuration>
    {
        public ConfigurationService( ConfigurationModule module, ITaskTypeService taskTypeService ) : base( module, taskTypeService )
        {
        }

        public override bool SupportsPropertyBags
        {
            get { return true; }
        }
    }
}
