/*
 * Extends the data presenter with toggles for row numbers, select-all, editing, filter auto-load,
 * saving before adding, user overrides, filtering, retrieving all results, printing, new window,
 * full screen and export. Its filter columns load asynchronously as an indexed read-only list.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Threading;
using System.Threading.Tasks;
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Repository;
using Meldanix.WorkView;

namespace Meldanix.Configuration.Repository.Items.Interfaces
{
    public interface IConfigDataPresenterFilterComponent : IConfigDataPresenterComponent, IConfigComponent, INotifyPropertyChanged
    {
        bool ShowRowNumbers { get; set; }
        bool AllowSelectAll { get; set; }
        bool EditModeOnByDefault { get; set; }
        bool AutoLoadFilter { get; set; }
        bool AutoSaveCurrentObjectBeforeAddingNewObject { get; set; }
        bool AllowUserOverrides { get; set; }
        bool AllowToggleFiltering { get; set; }
        bool AllowRetrieveAllResults { get; set; }
        bool AllowPrint { get; set; }
        bool AllowOpenInNewWindow { get; set; }
        bool AllowFullScreen { get; set; }
        bool AllowExportToExcel { get; set; }
        bool AllowEdit { get; set; }

        /// <summary>
        /// These redeclare the same-named members of IConfigDataPresenterComponent and hide them;
        /// one public property of matching type in an implementing class satisfies both.
        /// </summary>
        RepositoryItemType DataSourceType { get; }
        ItemID DataSourceID { get; set; }
        RepositoryItemType ValueDataSourceType { get; set; }
        ItemID ValueDataSourceID { get; set; }

        Task<IReadOnlyList<IConfigDataPresenterFilterColumnComponent>> GetFilterColumnsAsync(CancellationToken cancellation = default);
    }
}
