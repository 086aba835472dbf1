using System.Collections.Generic;
using Meldanix.Common.Core.Configuration;
using Meldanix.Workflow.Tasks;

namespace Meldanix.Common.Core.Workflow.Tasks.Services
{
    /// <summary>
    /// Exports and imports the items a task's configuration refers to.
    /// </summary>
    public interface ITaskTypeImportExportService
    {
        /// <summary>Gets the items to export with the task.</summary>
        IEnumerable<ItemID> GetAdditionalItemsForExport(string dataSourceName, ITaskConfiguration configuration);

        /// <summary>Writes into updatedConfiguration the configuration with the imported items' IDs.</summary>
        void GetUpdatedConfiguration(string dataSourceName, IDictionary<ImportId, long> mappings, ITaskConfiguration configuration, ITaskConfiguration updatedConfiguration);
    }
}
