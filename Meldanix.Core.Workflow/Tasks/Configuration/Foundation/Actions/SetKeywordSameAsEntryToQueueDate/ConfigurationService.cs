/*
 * Configuration service bound to this task's TaskConfiguration type; it overrides nothing, so
 * property bag support and defaults are whatever ConfigurationServiceBase provides.
 */
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Configuration.Repository;
using Meldanix.Workflow.Tasks;
using Meldanix.Workflow.Tasks.Actions.SetKeywordSameAsEntryToQueueDate;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Actions.SetKeywordSameAsEntryToQueueDate
{
    internal class ConfigurationService : ConfigurationServiceBase<TaskConfiguration>
    {
        public ConfigurationService(ConfigurationModule module, ITaskTypeService taskTypeService)
            : base(module, taskTypeService)
        {
        }
    }
}
