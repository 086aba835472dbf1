using Meldanix.Common.Core.Repository;
using Meldanix.Core.Workflow.Common.Enumerations;
using Meldanix.Core.Workflow.Tasks.Configuration.ValidationIssues;
using Meldanix.Workflow.Tasks.Actions.AssignOwnership;
using Meldanix.Workflow.Tasks;
using Meldanix.Common.Core.Workflow.Tasks;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Actions.AssignOwnership
{
    /// <summary>
    /// The Set Ownership Configuration Service.
    /// </summary>
    internal class ConfigurationService : ConfigurationServiceBase<TaskConfiguration>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ConfigurationService" /> class.
        /// </summary>
        /// <param name="module">The module.</param>
        /// <param name="taskTypeService">The task type service.</param>
        public ConfigurationService(ConfigurationModule module, Meldanix.Workflow.Tasks.ITaskTypeService taskTypeService)
            : base(module, taskTypeService)
        {
        }

        /// <summary>
        /// Gets a value indicating whether this <see cref="ConfigurationService"/> supports property bags.
        /// </summary>
        public override bool SupportsPropertyBags => true;


        /// <summary>
        /// Sets the default configuration.
        /// </summary>
        /// <param name="args">The args.</param>
        public override void SetDefaultConfiguration(ConfigurationArgs args)
        {
            // New actions default to the current-queue marker, whose database ID is -1. Validation
            // accepts it without a lookup, and the report shows it as the current queue.
            args.Configuration.Set("QueueID", Service.CurrentQueueID);
            // This is stored as long because both the report and validation read GetOwnerFrom back
            // as long before casting it to SetOwnershipTo.
            args.Configuration.Set("GetOwnerFrom", (long)SetOwnershipTo.CurrentUser);
        }
    }
}
