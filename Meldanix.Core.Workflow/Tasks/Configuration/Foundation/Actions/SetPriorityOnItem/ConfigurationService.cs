/*
 * Supplies the configuration handling for the set-priority action on its TaskConfiguration type.
 * It turns on property bag support and gives each new configuration a life cycle ID of database ID
 * 0.
 */
namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Actions.SetPriorityOnItem
{
    using Meldanix.Common.Core.Configuration;
    using Meldanix.Common.Core.Repository;
    using Meldanix.Common.Core.Workflow.Tasks;
    using Meldanix.Workflow.Tasks;
    using Meldanix.Workflow.Tasks.Actions.SetPriorityOnItem;

    class ConfigurationService : ConfigurationServiceBase<TaskConfiguration>
    {
        public ConfigurationService(ConfigurationModule module, ITaskTypeService taskTypeService)
            : base(module, taskTypeService)
        {
        }

        public override bool SupportsPropertyBags => true;

        /// <summary>
        /// Database ID 0 is the value the report service shows as the current life cycle, so a new
        /// action starts out pointed at it.
        /// </summary>
        public override void SetDefaultConfiguration(ConfigurationArgs args)
        {
            // Set default Life Cycle ID
            args.Configuration.Set("LifeCycleID", new ItemID(RepositoryItemType.LifeCycle, 0));
        }
    }
}
