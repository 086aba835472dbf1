/*
 * Folder data presenter with size, label and background strings, resize and label-visibility
 * flags, and a settable data source ID whose type is read-only. Styles and a CSS class come from
 * inherited interfaces.
 */
using System.ComponentModel;
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Repository;
using Meldanix.WorkView;

namespace Meldanix.Configuration.Repository.Items.Interfaces
{
    public interface IConfigDataPresenterFolderComponent : IConfigComponent, INotifyPropertyChanged, IDesignStyleable, ICSSClass
    {
        string Width { get; set; }
        string Height { get; set; }
        string Label { get; set; }
        string BackgroundColor { get; set; }
        bool Resizable { get; set; }
        bool ShowLabel { get; set; }

        RepositoryItemType DataSourceType { get; }
        ItemID DataSourceID { get; set; }
    }
}
