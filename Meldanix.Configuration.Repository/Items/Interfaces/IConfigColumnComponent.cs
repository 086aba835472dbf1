/*
 * Table column component with width, alignment and background strings. Each of the three style
 * properties after Width pairs with a getter for its WVComboboxStyleDisplayer, and general styles
 * come from IDesignStyleable.
 */
using System.ComponentModel;
using static Meldanix.Configuration.Repository.Items.Helpers.WVStyleDisplayer;

namespace Meldanix.Configuration.Repository.Items.Interfaces
{
    public interface IConfigColumnComponent : IConfigComponent, INotifyPropertyChanged, IDesignStyleable
    {
        string Width { get; set; }

        string TextAlignment { get; set; }
        WVComboboxStyleDisplayer GetTextAlignmentStyleDisplayer();

        string VerticalAlignment { get; set; }
        WVComboboxStyleDisplayer GetVerticalAlignmentStyleDisplayer();

        string BackgroundColor { get; set; }
        WVComboboxStyleDisplayer GetBackgroundColorStyleDisplayer();
    }
}
