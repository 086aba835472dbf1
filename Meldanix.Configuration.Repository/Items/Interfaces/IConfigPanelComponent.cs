/*
 * Exposes a panel container's size, text alignment and background colour as string properties,
 * plus an alignment editor getter.
 */
using System.ComponentModel;
using static Meldanix.Configuration.Repository.Items.Helpers.WVStyleDisplayer;
using Meldanix.WorkView;

namespace Meldanix.Configuration.Repository.Items.Interfaces
{
    /// <summary>
    /// A panel container with alignment and colour styles.
    /// </summary>
    public interface IConfigPanelComponent : IConfigComponent, INotifyPropertyChanged, ICSSClass, IDesignStyleable
    {
        /// <summary>
        /// Sizes are plain strings, and this interface fixes no format for them.
        /// </summary>
        string Width { get; set; }
        string Height { get; set; }
        string TextAlignment { get; set; }
        string BackgroundColor { get; set; }

        WVComboboxStyleDisplayer GetTextAlignmentStyleDisplayer();
    }
}
