using System.Collections.Generic;
using System.ComponentModel;
using System.Threading;
using System.Threading.Tasks;
using static Meldanix.Configuration.Repository.Items.Helpers.WVStyleDisplayer;

namespace Meldanix.Configuration.Repository.Items.Interfaces
{
    /// <summary>
    /// A table row holding cells of type T in positional order.
    /// </summary>
    public interface IConfigRowComponent<T> : IConfigComponent, INotifyPropertyChanged, IDesignStyleable
        where T : IConfigCellComponent
    {
        string Height { get; set; }

        string TextAlignment { get; set; }
        WVComboboxStyleDisplayer GetTextAlignmentStyleDisplayer();

        string VerticalAlignment { get; set; }
        WVComboboxStyleDisplayer GetVerticalAlignmentStyleDisplayer();

        string BackgroundColor { get; set; }
        WVComboboxStyleDisplayer GetBackgroundColorStyleDisplayer();

        /// <summary>
        /// Retrieves the cell component at the given index.
        /// </summary>
        /// <param name="index">The index of the cell component to retrieve.</param>
        /// <param name="cancellation">An object used to propagate cancellation notification.</param>
        /// <returns>The cell component at the provided index.</returns>
        Task<T> GetCellAtIndexAsync(int index, CancellationToken cancellation = default);

        /// <summary>
        /// Moves the given cell component to a new index. Some changes may be a no-op depending on
        /// the row implementation.
        /// </summary>
        /// <param name="component">The component to move.</param>
        /// <param name="toIndex">The positional index to move the item to.</param>
        /// <param name="cancellation">An object used to propogate cancellation notification.</param>
        Task MoveCellToIndexAsync(T component, int toIndex, CancellationToken cancellation);

        /// <summary>
        /// Retrieves the cell components in this row in the specified order.
        /// </summary>
        /// <param name="cancellation">An object used to propagate cancellation notification.</param>
        /// <returns>The cell components in the row.</returns>
        Task<IReadOnlyList<T>> GetCellsAsync(CancellationToken cancellation = default);
    }
}
