using System.Threading;
using System.Threading.Tasks;
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Repository.Items;
using Meldanix.Configuration.Repository.Items.Workflow;

namespace Meldanix.Configuration.Repository.Items.Interfaces
{
    /// <summary>
    /// Scope for workflow items owned by a lifecycle.
    /// </summary>
    public interface ILifeCycleScope : IScope, IWFScope
    {
        /// <summary>
        /// Retrieves the life cycle for the task.
        /// This may perform a lazy load of the life cycle if this is the first time it has been accessed.
        /// Use this if you have a task and you want to easily get its life cycle.
        /// <para>
        ///     If you have a life cycle object ID, than use the <see cref="M:Repository.LifeCycles.GetByID(ItemID)"/> 
        ///     to directly get the life cycle
        /// </para>
        /// </summary>
        WFLifeCycle LifeCycle { get; }

        /// <summary>
        /// Gets the lifecycle that this action or rule belongs to
        /// </summary>
        Task<WFLifeCycle> GetLifeCycleAsync(CancellationToken cancellation = default);

        /// <summary>
        /// The owning <see cref="WFLifeCycle"/> of this <see cref="ILifeCycleScope"/>
        /// </summary>
        ItemID LifeCycleID { get; }

        /// <summary>
        /// Determines whether or not this <see cref="ILifeCycleScope"/> is orphaned.
        /// Orphaned means that the ScopedTo items (<see cref="M:GetScopedToAsync"/>) are invalid or missing.
        /// </summary>
        /// <returns>True if the item is orphaned, otherwise false.</returns>
        Task<bool> IsOrphanedAsync();

        /// <summary>
        /// A tool to locate WorkflowActions.
        /// </summary>
        new Repository Repository { get; }

        /// <summary>
        /// Copies the <see cref="ILifeCycleScope"/> and all its children to a group.
        /// Also copies any value for the ScopedTo <see cref="M:GetScopedToAsync"/>
        /// Also copies any EISWork keys and the associated keyset <see cref="M:CopyKeysAndKeysetsAsync(ItemID, string, Meldanix.Common.Core.Configuration.IdList)"/>
        /// </summary>
        /// <param name="toLifeCycle">The target WFLifeCycle</param>
        /// <param name="context">An object which holds context around copy/paste Repository items.</param>
        /// <returns>The copied <see cref="ILifeCycleScope"/>.</returns>
        Task<ILifeCycleScope> CopyAsync(WFLifeCycle toLifeCycle, CopyContext context);

        /// <summary>
        /// Copies the <see cref="ILifeCycleScope"/> and all its children to a group.
        /// Also copies any value for the ScopedTo <see cref="M:GetScopedToAsync"/>
        /// Also copies any EISWork keys and the associated keyset <see cref="M:CopyKeysAndKeysetsAsync(ItemID, string, Meldanix.Common.Core.Configuration.IdList)"/>
        /// </summary>
        /// <param name="toLifeCycle">The target WFLifeCycle</param>
        /// <param name="name">The name to give to the copied item</param>
        /// <param name="context">An object which holds context around copy/paste Repository items.</param>
        /// <returns>The copied <see cref="ILifeCycleScope"/>.</returns>
        Task<ILifeCycleScope> CopyAsync(WFLifeCycle toLifeCycle, string name, CopyContext context);
    }
}
