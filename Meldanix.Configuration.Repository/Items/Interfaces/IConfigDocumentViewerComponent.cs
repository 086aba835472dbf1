/*
 * Document viewer component exposing width, height, label and data address strings, and it also
 * implements IDataAddress.
 */
using System.ComponentModel;
using Meldanix.WorkView.Internal;

namespace Meldanix.Configuration.Repository.Items.Interfaces
{
    public interface IConfigDocumentViewerComponent : IConfigComponent, INotifyPropertyChanged, IDataAddress
    {
        string Width { get; set; }
        string Height { get; set; }
        string Label { get; set; }
        string DataAddress { get; set; }
    }
}
