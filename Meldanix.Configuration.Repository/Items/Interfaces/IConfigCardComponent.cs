/*
 * Card component with width, height and label strings. Styling, a CSS class and change
 * notification come from inherited interfaces.
 */
using System.ComponentModel;
using Meldanix.WorkView;

namespace Meldanix.Configuration.Repository.Items.Interfaces
{
    public interface IConfigCardComponent : IConfigComponent, INotifyPropertyChanged, IDesignStyleable, ICSSClass
    {
        string Width { get; set; }
        string Height { get; set; }
        string Label { get; set; }
    }
}
