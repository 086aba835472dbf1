using System.Threading.Tasks;
using Meldanix.Common.Core;
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Repository.Items;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Core.Workflow.Tasks.Configuration.Attributes;
using Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Actions.AssignToUser;
using Meldanix.Workflow.Tasks;
using Meldanix.Workflow.Tasks.Actions.AssignToUser;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Actions.AssignToUser
{
    /// <summary>
    /// Task configuration service for the Assign to User task type
    /// </summary>
    class ConfigurationService : ConfigurationServiceBase<TaskConfiguration>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ConfigurationService"/> class.
        /// </summary>
        /// <param name="module">The module.</param>
        /// <param name="taskTypeService">The task type service.</param>
        public ConfigurationService(
            ConfigurationModule module,
            ITaskTypeService taskTypeService )
            : base( module, taskTypeService )
        {
        }

        /// <summary>
        /// Gets a value indicating whether this service supports property bags.
        /// </summary>
        /// <value><c>true</c> if this service supports property bags, otherwise <c>false</c>.</value>
        public override bool SupportsPropertyBags
        {
            get { return true; }
        }

        /// <summary>
        /// Sets the configuration defaults.
        /// </summary>
        /// <param name="args">The arguments.</param>
        public override void SetDefaultConfiguration( ConfigurationArgs args )
        {
            // New tasks default to CurrentQueueID, the sentinel with ID -1, so they target
            // whichever queue the item is in when the task runs.
            args.Configuration.Set( "QueueID", (IItemID)Service.CurrentQueueID );
            args.Configuration.Set( "RemoveAllAssignments", false ); // Be safe - default false
            // NotConfigured is stored as a long so that the TryGetValue<long> reads elsewhere find
            // it. Validation reports this value as an error until a real type is chosen.
            args.Configuration.Set( "AssignmentType", (long)AssignmentType.NotConfigured );
        }
    }
}
