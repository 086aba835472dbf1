/*
 * Import and export support for the set-property-from-WorkView task, centred on the WorkView
 * attributes named in its "DataAddress" property. On export, those attributes are listed as extra
 * items to carry along. On import, the base class rewrites the address using the import ID
 * mappings.
 */
using Meldanix.Common;
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Common.Core.Workflow.Tasks.Services;
using Meldanix.Configuration.Repository;
using Meldanix.Core.Workflow.Tasks.Configuration;
using Meldanix.Core.Workflow.Tasks.Configuration.WorkView.Actions.SetPropertyValue;
using Meldanix.Workflow.Tasks;
using System.Collections.Generic;

namespace Meldanix.Core.Workflow.Tasks.Configuration.WorkView.Actions.SetPropertyFromWorkview {
    class ImportExportService : WVImportExportServiceBase
    {
        public ImportExportService(ConfigurationModule module)
            : base(module)
        { }

        public 
        override IEnumerable<ItemID> GetAdditionalItemsForExport(string dataSourceName,  ITaskConfiguration configuration)
        {
            return GetWVAttributesFromDataAddressProperty(configuration);        
     	}
        
        /// <inheritdoc />
        public
        override void GetUpdatedConfiguration(string dataSourceName, IDictionary<ImportId, long> mappings,
            ITaskConfiguration configuration, ITaskConfiguration updatedConfiguration)
        {
            // Reads from the original configuration and writes the remapped address into
            // updatedConfiguration.
            UpdateWVAttributesFromDataAddressProperty(mappings, configuration, updatedConfiguration);
        }
   }
}
