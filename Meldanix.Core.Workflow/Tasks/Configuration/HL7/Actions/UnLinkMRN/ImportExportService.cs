using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Workflow.Tasks.Services;
using Meldanix.Core.Workflow.Tasks.Configuration.WorkView;
using Meldanix.Workflow.Tasks;
using System;
using System.Collections.Generic;

#nullable disable

namespace Meldanix.Core.Workflow.Tasks.Configuration.HL7.Actions.UnLinkMRN
{
    /// <summary>
    /// Exports the WorkView attributes as extra items and remaps their IDs on import.
    /// </summary>
    internal class ImportExportService : WVImportExportServiceBase
    {
        public ImportExportService(ConfigurationModule module) : base(module)
        {
        }

        public override IEnumerable<ItemID> GetAdditionalItemsForExport(string dataSourceName, ITaskConfiguration configuration)
        {
            var additionalIDs = new List<ItemID>();

            // Export ItemIDs of Attribute used is MRNAttribute is configured
            additionalIDs.AddRange(GetWVAttributesFromNamedProperty(configuration, "MedicalRecordNumberAttributeID"));

            // Export ItemIDs of Attribute used if AssigningAuthorityAttribute is configured
            additionalIDs.AddRange(GetWVAttributesFromNamedProperty(configuration, "AssigningAuthorityAttributeID"));

            return additionalIDs;
        }

        /// <summary>
        /// Both properties must be remapped, or imported actions would keep IDs from the source
        /// system.
        /// </summary>
        public override void GetUpdatedConfiguration(string dataSourceName, IDictionary<ImportId, long> mappings, ITaskConfiguration configuration, ITaskConfiguration updatedConfiguration)
        {
            // Map old WV attribute item IDs to new IDs
            UpdateWVAttributesFromNamedProperty(mappings, configuration, updatedConfiguration, "MedicalRecordNumberAttributeID");

            // Map old WV attribute item IDs to new IDs
            UpdateWVAttributesFromNamedProperty(mappings, configuration, updatedConfiguration, "AssigningAuthorityAttributeID");
        }
    }
}
