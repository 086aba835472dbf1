/*
 * Keeps the keyword types referenced by an export action's index field mapping consistent across
 * configuration export and import. The mapping is stored as three parallel arrays (field types,
 * values and orders) that must all be present and of equal length; otherwise both methods do
 * nothing. On export, the service lists the keyword types to carry along. On import, it rewrites
 * their IDs using the mapping from old to new IDs.
 */
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Workflow.Tasks.Services;
using Meldanix.Configuration.Repository;
using Meldanix.Workflow;
using Meldanix.Workflow.Tasks;
using Meldanix.Workflow.Tasks.Actions.ExportToNetworkLocation;
using System.Collections.Generic;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Actions.ExportToNetworkLocation
{
  internal class ImportExportService : ImportExportServiceBase
  {
    public ImportExportService( ConfigurationModule module ) : base( module ) { }

    public override IEnumerable<ItemID> GetAdditionalItemsForExport( string dataSourceName, ITaskConfiguration configuration )
    {
      var result = new List<ItemID>();

      if ( configuration.TryGetValue( TaskConfiguration.TaskConfigurationConstants.FieldOrderTypes, out long[] fieldOrderTypes ) &&
        configuration.TryGetValue( TaskConfiguration.TaskConfigurationConstants.FieldOrderValues, out string[] fieldOrderValues ) &&
        configuration.TryGetValue( TaskConfiguration.TaskConfigurationConstants.FieldOrder, out long[] fieldOrders ) )
      {
        // Equal lengths are required because index i is read from every array; with unequal
        // lengths the returned list stays empty.
        if ( fieldOrderTypes.Length != fieldOrderValues.Length || fieldOrderValues.Length != fieldOrders.Length )
        {
          // this means we have an error in the configuration - this should have already been caught in validation
          return result;
        }
        // Only Keyword entries whose value parses as a positive long are followed; for example,
        // types [Keyword, Constant] with values ["42", "abc"] look up only keyword type 42.
        for ( long i = 0; i < fieldOrderTypes.Length; i++ )
        {
          // we only care about keywords
          if ( fieldOrderTypes[ i ] == (long)FieldType.Keyword && long.TryParse( fieldOrderValues[ i ], out var keywordTypeId ) && keywordTypeId > 0 )
          {
            var keywordType = Meldanix.Common.Core.Keywords.KeywordType.FromID( dataSourceName, keywordTypeId );
            // A keyword type that FromID cannot find is left out, and a keyword type listed twice
            // in the mapping is added twice, since the list is not de-duplicated.
            if ( keywordType != null )
            {
              // we add the export ID here because we just exported this keyword as well
              ItemID keywordTypeItemID = new ItemID( RepositoryItemType.KeywordType, keywordType.ID );
              result.Add( keywordTypeItemID );
            }
          }
        }
      }

      return result;
    }

    /// <summary>
    /// Uses the same entry filter as export and looks up each keyword type ID in mappings under an
    /// ImportId of kind KeywordType; for example, value "42" with a mapping 42 → 97 becomes "97",
    /// while IDs without a mapping keep their value.
    /// </summary>
    public override void GetUpdatedConfiguration( string dataSourceName, IDictionary<ImportId, long> mappings, ITaskConfiguration configuration, ITaskConfiguration updatedConfiguration )
    {
      if ( configuration.TryGetValue( TaskConfiguration.TaskConfigurationConstants.FieldOrderTypes, out long[] fieldOrderTypes ) &&
        configuration.TryGetValue( TaskConfiguration.TaskConfigurationConstants.FieldOrderValues, out string[] fieldOrderValues ) &&
        configuration.TryGetValue( TaskConfiguration.TaskConfigurationConstants.FieldOrder, out long[] fieldOrders ) )
      {
        if ( fieldOrderTypes.Length != fieldOrderValues.Length || fieldOrderValues.Length != fieldOrders.Length )
        {
          // this means we have an error in the configuration - this should have already been caught in validation
          return;
        }

        bool wasUpdated = false;
        for ( long i = 0; i < fieldOrderTypes.Length; i++ )
        {
          if ( fieldOrderTypes[ i ] == (long)FieldType.Keyword && long.TryParse( fieldOrderValues[ i ], out var keywordTypeId ) && keywordTypeId > 0 )
          {
            var importId = new ImportId( RepositoryItemType.KeywordType, keywordTypeId );
            if ( mappings.TryGetValue( importId, out long newKeywordTypeId ) )
            {
              // we have had our keyword updated - lets update the export
              wasUpdated = true;
              fieldOrderValues[ i ] = newKeywordTypeId.ToString();
            }
          }
        }
        // The values array is written to updatedConfiguration only when at least one entry was
        // remapped, so a configuration with no matching IDs leaves updatedConfiguration untouched.
        if ( wasUpdated )
        {
          updatedConfiguration[ TaskConfiguration.TaskConfigurationConstants.FieldOrderValues ] = fieldOrderValues;
        }
      }
    }
  }
}
