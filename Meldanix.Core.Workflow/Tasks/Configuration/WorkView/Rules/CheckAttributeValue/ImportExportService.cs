/*
 * Handles import and export of the attribute-check rule through the WorkView base helpers. Export
 * adds the WorkView attributes named in DataAddress to the items carried along. Import rewrites
 * those attribute IDs from the old configuration into updatedConfiguration using the ID mappings.
 * dataSourceName plays no part in either direction.
 */
namespace Meldanix.Core.Workflow.Tasks.Configuration.WorkView.Rules.CheckAttributeValue
{
    using System.Collections.Generic;
    using Meldanix.Common.Core.Configuration;
    using Meldanix.Common.Core.Repository;
    using Meldanix.Common.Core.Workflow.Tasks.Services;
    using Meldanix.Common.WorkView;
    using Meldanix.Workflow.Tasks;

    internal class ImportExportService : WVImportExportServiceBase
    {
        public ImportExportService(ConfigurationModule module)
            : base(module)
        {
        }

        public override IEnumerable<ItemID> GetAdditionalItemsForExport(string dataSourceName, ITaskConfiguration configuration)
        {
            return GetWVAttributesFromDataAddressProperty(configuration);
        }

        public override void GetUpdatedConfiguration(string dataSourceName, System.Collections.Generic.IDictionary<ImportId, long> mappings, ITaskConfiguration configuration, ITaskConfiguration updatedConfiguration)
        {
            UpdateWVAttributesFromDataAddressProperty(mappings, configuration, updatedConfiguration);
        }
    }
}
