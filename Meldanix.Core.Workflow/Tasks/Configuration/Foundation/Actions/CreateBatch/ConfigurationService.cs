/*
 * Seeds a new create-batch configuration with zero default and maximum sizes and no queue.
 */
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Workflow.Tasks.Actions.CreateBatch;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Actions.CreateBatch
{
    internal class ConfigurationService : ConfigurationServiceBase<TaskConfiguration>
    {
        public ConfigurationService(ConfigurationModule module, global::Meldanix.Workflow.Tasks.ITaskTypeService taskTypeService)
            : base(module, taskTypeService)
        {
        }

        public override void SetDefaultConfiguration(ConfigurationArgs args)
        {
            // Both sizes are stored as long to match the long reads in the validation and report
            // services. With 0 and 0, the check that the default must not exceed the maximum
            // passes.
            args.Configuration.Set("DefSize", 0L);
            args.Configuration.Set("MaxSize", 0L);
            args.Configuration.Set("Queue", ItemID.None);
        }
    }
}
