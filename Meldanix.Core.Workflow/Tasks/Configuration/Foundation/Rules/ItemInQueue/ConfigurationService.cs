/*
 * Sets the starting values of a new queue rule: related items are not used for tasks and no queue
 * is selected. The keys match those the report service reads.
 */
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Configuration.Repository;
using Meldanix.Workflow.Tasks;
using Meldanix.Workflow.Tasks.Rules.ItemInQueue;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Rules.ItemInQueue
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
            // The report service resolves this key into a WFQueue, so it must stay "QueueID".
            args.Configuration.Set("QueueID", ItemID.None);
        }
    }
}
