/*
 * Describes a node of the config report tree: its display name and type label, its settings for a
 * given path and options, and its child nodes to descend into.
 */
using Meldanix.Common.Core.Repository.ConfigReport;
using Meldanix.Configuration.Repository.ConfigReport;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace Meldanix.Configuration.Repository.Interfaces
{
    public interface IConfigReportItem
    {
        string DisplayName { get; }

        string ItemType { get; }

        Task<IEnumerable<ConfigReportSetting>> GetSettingItemsAsync(RepositoryPath path, ConfigReportOptions options);

        Task<IEnumerable<IConfigReportItem>> GetChildReportItemsAsync(CancellationToken cancellation);
    }
}
