/*
 * Configuration service for the Break Processing action. It keeps settings in a TaskConfiguration
 * and seeds new configurations with a break type.
 */
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Actions.BreakProcessing;
using Meldanix.Workflow.Tasks;
using Meldanix.Workflow.Tasks.Actions.BreakProcessing;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Actions.BreakProcessing
{
    /// <summary>
    /// The configuration service for the Break Workflow Processing System Action.
    /// </summary>
    sealed class ConfigurationService : ConfigurationServiceBase<TaskConfiguration>
    {
        public ConfigurationService(ConfigurationModule module, ITaskTypeService taskTypeService)
            : base(module, taskTypeService)
        {
        }

        public override void SetDefaultConfiguration(ConfigurationArgs args)
        {
            // Stored as a long because the report service reads it back with TryGetValue<long>.
            // New configurations therefore default to breaking the current task list.
            args.Configuration.Set("BreakType", (long)BreakProcessingType.CurrentTaskList);
        }
    }
}
