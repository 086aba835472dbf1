/*
 * Sets the starting values of a new workflow rule: related items are not used for tasks, and both
 * anywhere-in-workflow and exclude-current-queue are off. No "QueueIds" value is set, so a new
 * rule starts in queue-list mode.
 */
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Configuration.Repository;
using Meldanix.Workflow.Tasks;
using Meldanix.Workflow.Tasks.Rules.ItemInWorkflow;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Rules.ItemInWorkflow
{
    internal class ConfigurationService : ConfigurationServiceBase<TaskConfiguration>
    {
        public ConfigurationService(
                ConfigurationModule module,
                ITaskTypeService taskTypeService)
            : base(module, taskTypeService)
        {
        }

        public override void SetDefaultConfiguration(ConfigurationArgs args)
        {
            args.Configuration.Set("UseRelDocsForTasks", false);
            args.Configuration.Set("AnywhereInWF", false);
            args.Configuration.Set("ExcludeCurrentQueue", false);
        }
    }
}
