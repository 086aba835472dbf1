using System.Collections.Generic;
using System.ComponentModel;
using System.Threading;
using System.Threading.Tasks;

namespace Meldanix.Configuration.Repository.Items.Interfaces
{
    /// <summary>
    /// Ordered row collection of a table; TRow must contain cells of type TCell.
    /// </summary>
    public interface IConfigRowCollection<TRow, TCell> : IConfigComponent, INotifyPropertyChanged
        where TRow : IConfigRowComponent<TCell>
        where TCell : IConfigCellComponent
    {
        /// <summary>
        /// Retrieves the row components in this table in the specified order.
        /// </summary>
        /// <param name="cancellation">An object used to propagate cancellation notification.</param>
        /// <returns>The row components in the table.</returns>
        Task<IReadOnlyList<TRow>> GetRowsAsync(CancellationToken cancellation = default);

        /// <summary>
        /// Moves the given row component to a new index. Some changes may be a no-op depending on
        /// the collection implementation.
        /// </summary>
        /// <param name="component">The component to move.</param>
        /// <param name="toIndex">The positional index to move the item to.</param>
        /// <param name="cancellation">An object used to propogate cancellation notification.</param>
        Task MoveRowToIndexAsync(TRow component, int toIndex, CancellationToken cancellation = default);

        /// <summary>
        /// Adds a new row at the end of the row collection.
        /// </summary>
        /// <param name="cancellation">An object used to propagate cancellation notification.</param>
        /// <returns>The row item that was created and added to the row collection.</returns>
        Task<TRow> AddRowAsync(CancellationToken cancellation = default);
    }
}
