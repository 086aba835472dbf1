/*
 * Table component that is generic over its row, column and cell types. It exposes size, alignment,
 * background and border strings plus table behaviors, and it hands out its column and row
 * collections asynchronously. Those collections handle ordering and adding.
 */
using System.ComponentModel;
using System.Threading;
using System.Threading.Tasks;
using static Meldanix.Configuration.Repository.Items.Helpers.WVStyleDisplayer;
using Meldanix.WorkView;

namespace Meldanix.Configuration.Repository.Items.Interfaces
{
    /// <summary>
    /// The constraints tie TRow to IConfigRowComponent of the same TCell, so the rows and the row
    /// collection agree on a single cell type.
    /// </summary>
    public interface IConfigTableComponent<TRow, TColumn, TCell> : IConfigComponent, INotifyPropertyChanged, ICSSClass, IDesignStyleable
        where TRow : IConfigRowComponent<TCell>
        where TColumn : IConfigColumnComponent
        where TCell : IConfigCellComponent
    {
        string Width { get; set; }
        string Height { get; set; }

        string TextAlignment { get; set; }
        WVComboboxStyleDisplayer GetTextAlignmentStyleDisplayer();

        string BackgroundColor { get; set; }

        string BorderWidth { get; set; }
        string BorderColor { get; set; }
        string BorderStyle { get; set; }

        ComponentTableBehaviors Behaviors { get; set; }

        Task<IConfigColumnCollection<TColumn>> GetColumnCollectionAsync(CancellationToken cancellation = default);
        Task<IConfigRowCollection<TRow, TCell>> GetRowCollectionAsync(CancellationToken cancellation = default);
    }
}
