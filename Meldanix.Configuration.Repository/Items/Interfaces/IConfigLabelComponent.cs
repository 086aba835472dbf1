/*
 * Exposes a static text label's size, text, alignment and background colour as string properties,
 * plus one editor getter for alignment.
 */
using System.ComponentModel;
using static Meldanix.Configuration.Repository.Items.Helpers.WVStyleDisplayer;
using Meldanix.WorkView;

namespace Meldanix.Configuration.Repository.Items.Interfaces
{
    /// <summary>
    /// A static text label with alignment and colour.
    /// </summary>
    public interface IConfigLabelComponent : IConfigComponent, INotifyPropertyChanged, ICSSClass, IDesignStyleable
    {
        string Width { get; set; }
        string Height { get; set; }
        string Label { get; set; }
        string TextAlignment { get; set; }
        string BackgroundColor { get; set; }

        /// <summary>
        /// Returns the combobox editor for the TextAlignment property.
        /// </summary>
        WVComboboxStyleDisplayer GetTextAlignmentStyleDisplayer();
    }
}
