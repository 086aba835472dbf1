/*
 * Toolbar component whose only added setting is a settable docking mode.
 */
using System.ComponentModel;
using Meldanix.WorkView;

namespace Meldanix.Configuration.Repository.Items.Interfaces
{
    public interface IConfigToolbarComponent : IConfigComponent, INotifyPropertyChanged
    {
        ComponentDockingProperty DockingMode { get; set; }
    }
}
