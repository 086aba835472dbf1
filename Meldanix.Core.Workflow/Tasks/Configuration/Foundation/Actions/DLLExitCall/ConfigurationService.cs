/*
 * Provides the DLLExitCall action's configuration service by reusing ConfigurationServiceBase with
 * TaskConfiguration, and adds no behavior of its own.
 */
using Meldanix.Workflow.Tasks;
using Meldanix.Workflow.Tasks.Actions.DLLExitCall;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Actions.DLLExitCall
{
    internal class ConfigurationService : ConfigurationServiceBase<TaskConfiguration>
    {
        public ConfigurationService(ConfigurationModule module, ITaskTypeService taskTypeService)
          : base(module, taskTypeService)
        {
        }
    }
}
