/*
 * Configuration service for the Begin Keyword Record action. It keeps its settings in a
 * TaskConfiguration and passes the module and task type service straight to the base class; its
 * only change from the base is reporting property-bag support.
 */
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Configuration.Repository;
using Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Actions.BeginKeywordRecord;
using Meldanix.Workflow.Tasks;
using Meldanix.Workflow.Tasks.Actions.BeginKeywordRecord;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Actions.BeginKeywordRecord
{
    /// <summary>
    /// Contains configuration info when executing Begin Keyword Record action.
    /// </summary>
    sealed class ConfigurationService : ConfigurationServiceBase<TaskConfiguration>
    {
        public ConfigurationService(ConfigurationModule module, ITaskTypeService taskTypeService)
            : base(module, taskTypeService)
        {
        }

        /// <summary>
        /// Returning true tells callers that this action's configuration supports property bags.
        /// </summary>
        public override bool SupportsPropertyBags => true;
    }
}
