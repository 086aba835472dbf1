using System.Collections.Generic;
using System.Linq;
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Workflow.Tasks.Services;
using Meldanix.Core.Workflow.Tasks.Configuration.WorkView;
using Meldanix.Workflow.Tasks;
using ID = Meldanix.Common.Core.Configuration.ItemID;

namespace Meldanix.Core.Workflow.Tasks.Configuration.HL7.Actions.UnLinkMPI
{
    /// <summary>
    /// Carries the WorkView attributes named in both attribute settings through export and import,
    /// so they can be remapped to the IDs in the target database.
    /// </summary>
    internal class ImportExportService : WVImportExportServiceBase
    {
        public ImportExportService( ConfigurationModule module )
            : base( module )
        {
        }

        /// <summary>
        /// Retrieves the attribute named configuration items of the configuration.
        /// </summary>
        /// <param name="dataSourceName">The name of the data source this service is being invoked for, or an empty string if the service is not configured to operate on one or more data sources.</param>
        /// <param name="configuration">The configuration.</param>
        /// <returns>
        /// A collection of attribute named configuration items with their import IDs included to allow task type import/export
        /// services to import attribute named configuration items that could not be automatically located and/or corrected.
        /// </returns>
        public override IEnumerable< ID > GetAdditionalItemsForExport( string dataSourceName, ITaskConfiguration configuration )
        {
            var itemIDs = new List< ID >();
            // The same two property names must be handled in GetUpdatedConfiguration. A property
            // exported here but not updated there would keep its source-system IDs after import.
            itemIDs.AddRange( GetWVAttributesFromNamedProperty( configuration, "Attribute" ) );
            itemIDs.AddRange( GetWVAttributesFromNamedProperty( configuration, "AssigningAuthorityAttributeID" ) );

            return itemIDs;
        }

        /// <summary>
        /// Updates the attribute named configuration items in the new configuration. It receives a collection of mappings from the old
        /// import ID to the new resulting database ID for all attribute named configuration items included in the export.
        /// </summary>
        /// <param name="dataSourceName">The name of the data source this service is being invoked for, or an empty string if the service is not configured to operate on one or more data sources.</param>
        /// <param name="mappings">Collection of mappings from the old import ID to the new resulting database ID.</param>
        /// <param name="configuration">The configuration.</param>
        /// <param name="updatedConfiguration">The updated configuration.</param>
        public override void GetUpdatedConfiguration( string dataSourceName, IDictionary< ImportId, long > mappings, ITaskConfiguration configuration, ITaskConfiguration updatedConfiguration )
        {
            // Each named property is remapped from the original configuration into the updated
            // one, using the mappings from import ID to new database ID.
            UpdateWVAttributesFromNamedProperty( mappings, configuration, updatedConfiguration, "Attribute" );
            UpdateWVAttributesFromNamedProperty( mappings, configuration, updatedConfiguration, "AssigningAuthorityAttributeID" );
        }
    }
}
