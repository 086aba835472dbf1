using System.Collections.Generic;
using System.Threading.Tasks;
using Meldanix.Common.Core.Repository.ConfigReport;

namespace Meldanix.Common.Core.Workflow.Tasks
{
    /// <summary>
    /// Gives the settings of a task's configuration for the configuration report.
    /// </summary>
    public interface ITaskTypeConfigurationReportService
    {
        /// <summary>Gets the report settings of the configuration.</summary>
        IEnumerable<ConfigReportSetting> GetSettingItems(ConfigurationArgs args);

        /// <summary>Gets the report settings of the configuration.</summary>
        Task<IEnumerable<ConfigReportSetting>> GetSettingItemsAsync(ConfigurationArgs args);
    }
}
