/*
 * Supports export and import of a Call REST API task by tracking the keyword types that its path
 * parameters and its request and response headers are mapped to. On export it lists those keyword
 * types so they go out with the task. On import it copies the configuration and points each
 * keyword mapping at the keyword type ID given in the import mappings.
 */
using Meldanix.Common.Core.Configuration;
using System.Collections.Generic;
using System.Linq;
using Meldanix.Workflow.Tasks;
using Meldanix.Common.Core.Workflow.Tasks.Services;
using Meldanix.Common.Core.ChangeControl.Engine;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Localization;
using Meldanix.Common.Core.Repository;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Actions.CallRestAPI
{
    internal class ImportExportService : ImportExportServiceBase
    {
        public ImportExportService( ConfigurationModule module ) : base( module )
        { }

        /// <summary>
        /// Only parameters and headers whose MappingType is Keyword contribute. Path parameters
        /// come first, then request headers, then response headers, and duplicates are kept.
        /// </summary>
        public override IEnumerable<ItemID> GetAdditionalItemsForExport(string dataSourceName, ITaskConfiguration configuration)
        {
            var vmModel = new ConfigurationViewModel(null, configuration);
            var dependentItems = new List<ItemID>();

            //Parse the Path Parameters
            foreach (PathParameterViewModel vmPathParameter in vmModel.PathParameters)
            {
                if (vmPathParameter.MappingType == Meldanix.Workflow.Tasks.Actions.CallRestAPI.MappingType.Keyword)
                {
                    dependentItems.Add( new ItemID(RepositoryItemType.KeywordType, vmPathParameter.KeywordTypeID) );
                }
            }

            dependentItems.AddRange(GetKeywordTypeIdsMappedToHeaders(vmModel.RequestHeaders));
            dependentItems.AddRange(GetKeywordTypeIdsMappedToHeaders(vmModel.ResponseHeaders));

            return dependentItems;
        }

        public override void GetUpdatedConfiguration(string dataSourceName, IDictionary<ImportId, long> mappings, ITaskConfiguration configuration, ITaskConfiguration updatedConfiguration)
        {
            //Copy the existing configuration.
            updatedConfiguration.SetFrom(configuration, System.Linq.Enumerable.Empty<string>());

            // The view model wraps the copy, so the MapToKeyword calls below write into
            // updatedConfiguration and leave the source configuration unchanged. This holds only
            // because SetFrom ran first.
            var vmModel = new ConfigurationViewModel(null, updatedConfiguration);
            //Parse the Path Parameters
            foreach (PathParameterViewModel vmPathParameter in vmModel.PathParameters)
            {
                if (vmPathParameter.MappingType == Meldanix.Workflow.Tasks.Actions.CallRestAPI.MappingType.Keyword)
                {
                    var importId = new ImportId(RepositoryItemType.KeywordType, vmPathParameter.KeywordTypeID);
                    // A keyword type with no entry in mappings keeps its old ID. For example, a
                    // parameter mapped to keyword type 12 is remapped to 57 when mappings holds an
                    // entry for keyword type 12 with value 57. MapToKeyword then writes the path
                    // parameters back to the configuration.
                    if ( mappings.TryGetValue(importId, out var newDBID ) )
                    {
                        vmPathParameter.MapToKeyword(newDBID);
                    }
                }
            }

            UpdateHeaders(vmModel.RequestHeaders, mappings);
            UpdateHeaders(vmModel.ResponseHeaders, mappings);
        }

        /// <summary>
        /// Lazily yields one ItemID per keyword-mapped header; both callers consume it at once
        /// through AddRange.
        /// </summary>
        private static IEnumerable<ItemID> GetKeywordTypeIdsMappedToHeaders(IEnumerable<HeaderViewModel> headers)
        {
            foreach (HeaderViewModel vmHeader in headers)
            {
                if (vmHeader.MappingType == Meldanix.Workflow.Tasks.Actions.CallRestAPI.MappingType.Keyword)
                {
                    yield return new ItemID(RepositoryItemType.KeywordType, vmHeader.KeywordTypeID);
                }
            }
        }

        private static void UpdateHeaders(IEnumerable<HeaderViewModel> headers, IDictionary<ImportId, long> mappings)
        {
            foreach (HeaderViewModel vmHeader in headers)
            {
                if (vmHeader.MappingType == Meldanix.Workflow.Tasks.Actions.CallRestAPI.MappingType.Keyword)
                {
                    var importId = new ImportId(RepositoryItemType.KeywordType, vmHeader.KeywordTypeID);
                    if (mappings.TryGetValue(importId, out var newDBID))
                    {
                        vmHeader.MapToKeyword(newDBID);
                    }
                }
            }
        }
    }
}
