/*
 * Sets the starting configuration for the increment/decrement property value action, under the
 * keys that the report and validation services read back.
 */
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Workflow.Tasks;
using Meldanix.Workflow.Tasks.Actions.IncrementDecrementPropertyValue;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Actions.IncrementDecrementPropertyValue
{
    internal class ConfigurationService : ConfigurationServiceBase<TaskConfiguration>
    {
        public ConfigurationService(ConfigurationModule module, ITaskTypeService taskTypeService)
            : base(module, taskTypeService)
        {
        }

        public override bool SupportsPropertyBags => true;

        /// <summary>
        /// The defaults add 1 each run; the setting is stored as DecrementValue, not Increment.
        /// </summary>
        public override void SetDefaultConfiguration(ConfigurationArgs args)
        {
            // An amount of 1 keeps a new action clear of the warning validation raises for a
            // missing or zero amount.
            args.Configuration.Set("Amount", 1L);
            args.Configuration.Set("DecrementValue", false);
        }
    }
}
