/*
 * Image button component with a settable Name, which hides the read-only base Name, and a settable
 * data source ID whose type is read-only.
 */
using System.ComponentModel;
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Repository;

namespace Meldanix.Configuration.Repository.Items.Interfaces
{
    public interface IConfigImageButtonComponent : IConfigComponent, INotifyPropertyChanged
    {
        string Name { get; set; }

        ItemID DataSourceID { get; set; }
        RepositoryItemType DataSourceType { get; }
    }
}
