/*
 * Seeds a new promote disk group action with default values written straight into the raw
 * configuration.
 */
using Meldanix.Common.Core.Workflow;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Workflow.Tasks;
using Meldanix.Workflow.Tasks.Actions.PromoteDiskGroup;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Actions.PromoteDiskGroup
{
    class ConfigurationService : ConfigurationServiceBase<TaskConfiguration>
    {
        public ConfigurationService(ConfigurationModule module, ITaskTypeService taskTypeService) 
            : base(module, taskTypeService)
        {
        }

        public override void SetDefaultConfiguration(ConfigurationArgs args)
        {
            args.Configuration.Set("KeyContainsDiskGroupID", false);
            // Stored as a long, the form in which the validator and report service read it back.
            // Because Specific is the default, validation reports a missing disk group until one
            // is chosen.
            args.Configuration.Set("PromoteOption", (long)TaskConfiguration.DiskGroupPromotingOption.Specific);
        }
    }
}
