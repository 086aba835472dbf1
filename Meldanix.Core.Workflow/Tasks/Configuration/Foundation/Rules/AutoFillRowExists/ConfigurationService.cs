using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Core.Workflow.Tasks.Configuration;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Rules.AutoFillRowExists
{
    /// <summary>
    /// This configuration service adds no defaults, so new rules start with the base configuration.
    /// </summary>
    internal class ConfigurationService : ConfigurationServiceBase<Meldanix.Workflow.Tasks.Rules.AutoFillRowExists.TaskConfiguration>
    {
        public ConfigurationService(
            ConfigurationModule module,
            Meldanix.Workflow.Tasks.ITaskTypeService taskTypeService)
            : base(module, taskTypeService)
        {
        }
    }
}
