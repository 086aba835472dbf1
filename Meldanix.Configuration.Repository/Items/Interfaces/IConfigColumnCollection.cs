using System.Collections.Generic;
using System.ComponentModel;
using System.Threading;
using System.Threading.Tasks;

namespace Meldanix.Configuration.Repository.Items.Interfaces
{
    /// <summary>
    /// Ordered column collection of a table; T is the concrete column type.
    /// </summary>
    public interface IConfigColumnCollection<T> : IConfigComponent, INotifyPropertyChanged
        where T : IConfigColumnComponent
    {
        /// <summary>
        /// Retrieves the column components in this row in the specified order.
        /// </summary>
        /// <param name="cancellation">An object used to propagate cancellation notification.</param>
        /// <returns>The column components in the colum.</returns>
        Task<IReadOnlyList<T>> GetColumnsAsync(CancellationToken cancellation = default);

        /// <summary>
        /// Moves the given column component to a new index. Some changes may be a no-op depending on
        /// the collection implementation.
        /// </summary>
        /// <param name="component">The component to move.</param>
        /// <param name="toIndex">The positional index to move the item to.</param>
        /// <param name="cancellation">An object used to propogate cancellation notification.</param>
        Task MoveColumnToIndexAsync(T component, int toIndex, CancellationToken cancellation = default);

        /// <summary>
        /// Adds a new column at the end of the column collection.
        /// </summary>
        /// <param name="cancellation">An object used to propagate cancellation notification.</param>
        /// <returns>The column item that was created and added to the column collection.</returns>
        Task<T> AddColumnAsync(CancellationToken cancellation = default);
    }
}
