/*
 * Settings for a filter column: a data address string, data source and value source IDs and types,
 * and flags for read-only, required, create, filter display, drop-down and auto-complete
 * behaviour.
 */
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Repository;

namespace Meldanix.Configuration.Repository.Items.Interfaces
{
    public interface IConfigDataPresenterFilterColumnComponent
    {
        string DataAddress { get; set; }

        RepositoryItemType DataSourceType { get; }
        ItemID DataSourceID { get; set; }
        RepositoryItemType ValueDataSourceType { get; set; }
        ItemID ValueDataSourceID { get; set; }

        bool IsReadOnly { get; set; }
        bool IsRequired { get; set; }
        bool AllowCreate { get; set; }
        bool DisplayAsFilter { get; set; }
        bool ShowAsDropDown { get; set; }
        bool AutoComplete { get; set; }
    }
}
