using System.Threading;
using System.Threading.Tasks;
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.OnBaseStudio;
using Meldanix.Common.Core.Repository.Items;
using Meldanix.Common.Core.Workflow.Enumerations;
using Meldanix.Workflow;

namespace Meldanix.Configuration.Repository.Items.Interfaces
{
    /// <summary>
    /// The unified interface for task items stored in both application portfolios and lifecycle task activities.
    /// </summary>
    public interface ITaskItem : ILifeCycleScope, IScope, IRepositoryItem, IWFScope, IApiTaskScope, IScopedUnder
    {
        /// <summary>
        /// Gets the ID for this item.
        /// </summary>
        ItemID ID { get; }

        /// <summary>
        /// Gets the task's name.
        /// </summary>
        string Name { get; }

        /// <summary>
        /// Gets the task's type.
        /// </summary>
        TaskItemType TaskItemType { get; }

        /// <summary>
        /// Gets whether or not this item is disabled.
        /// </summary>
        bool IsDisabled { get; }

        /// <summary>
        /// Gets whether or not this task is a Unity script
        /// </summary>
        bool IsUnity { get; }

        /// <summary>
        /// Asynchronously checks if this task is a Unity script
        /// </summary>
        Task<bool> IsUnityAsync(CancellationToken cancellation);

        /// <summary>
        /// Gets a value indicating whether this task item is referenced in more than one spot on the client/server.
        /// </summary>
        NotifyTaskCompletion<bool> IsUsedInMultipleLocationsAsync { get; }
        
        /// <summary>
        /// The work item type this task acts on.
        /// </summary>
        WorkItemType ContentType { get; }
    }
}
