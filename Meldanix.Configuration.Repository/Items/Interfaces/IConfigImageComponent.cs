/*
 * Image component with width and height strings and a resource ID. A CSS class and design styles
 * come from inherited interfaces.
 */
using System.ComponentModel;
using Meldanix.Common.Core.Configuration;
using Meldanix.WorkView;

namespace Meldanix.Configuration.Repository.Items.Interfaces
{
    public interface IConfigImageComponent : IConfigComponent, INotifyPropertyChanged, ICSSClass, IDesignStyleable
    {
        string Width { get; set; }
        string Height { get; set; }
        ItemID ResourceID { get; set; }
    }
}
