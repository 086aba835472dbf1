/*
 * Gives a new increment/decrement keyword action its starting values: an amount of 1, stored as a
 * long, the type that validation and the report read back, with increment mode on.
 */
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Workflow.Tasks;
using Meldanix.Workflow.Tasks.Actions.IncrementDecrementKeyword;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Actions.IncrementDecrementKeyword
{
    internal class ConfigurationService : ConfigurationServiceBase<TaskConfiguration>
    {
        public ConfigurationService(ConfigurationModule module, ITaskTypeService taskTypeService)
            : base(module, taskTypeService)
        {
        }

        public override void SetDefaultConfiguration(ConfigurationArgs args)
        {
            args.Configuration.Set("Amount", 1L);
            args.Configuration.Set("Increment", true);
        }
    }
}
