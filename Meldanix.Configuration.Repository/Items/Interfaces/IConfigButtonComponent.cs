/*
 * Button component with width, height and label strings and a data source whose ID is settable but
 * whose type is read-only. Tree access, styles, a CSS class and script events come from inherited
 * interfaces.
 */
using System.ComponentModel;
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Repository;
using Meldanix.WorkView;

namespace Meldanix.Configuration.Repository.Items.Interfaces
{
    public interface IConfigButtonComponent : IConfigComponent, INotifyPropertyChanged, IDesignStyleable, ICSSClass, IScriptEventSource
    {
        string Width { get; set; }
        string Height { get; set; }
        string Label { get; set; }

        RepositoryItemType DataSourceType { get; }
        ItemID DataSourceID { get; set; }
    }
}
