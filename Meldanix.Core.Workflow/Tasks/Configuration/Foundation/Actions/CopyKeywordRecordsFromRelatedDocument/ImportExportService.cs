/*
 * Handles export and import of the copy-from-related action's configuration. Both methods
 * deserialize the stored configuration into a TaskConfiguration and pass its search criteria and
 * keyword value settings to TasksUtils helpers. The items gathered for export and the IDs remapped
 * on import therefore come from the same part of the configuration.
 */
using System.Collections.Generic;
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Common.Core.Workflow.Tasks.Services;
using Meldanix.Core.Workflow.Tasks.Configuration.Attributes;
using Meldanix.Workflow.Tasks;
using Meldanix.Workflow.Tasks.Actions.CopyKeywordRecordsFromRelatedDocument;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Actions.CopyKeywordRecordsFromRelatedDocument
{
    internal class ImportExportService : ImportExportServiceBase
    {
        public ImportExportService(ConfigurationModule module)
            : base(module)
        {
        }

        /// <summary>
        /// Export pulls in only the items the search criteria reference.
        /// </summary>
        public override IEnumerable<ItemID> GetAdditionalItemsForExport(string dataSourceName, ITaskConfiguration configuration)
        {
            TaskConfiguration config = new();
            config.ConvertFromStudioTaskConfiguration(Meldanix.Common.Core.Workflow.TaskConfigurationSerializationContext.Instance, configuration);

            // dataSourceName is passed through unchanged; the helper decides which referenced
            // items to return.
            return TasksUtils.GetSearchCriteriaAdditionalItemsForExport(dataSourceName, config.SearchCriteria, config.KeywordValueSettings);
        }

        /// <summary>
        /// On import only the search criteria are remapped through mappings; this method updates no
        /// other part of updatedConfiguration.
        /// </summary>
        public override void GetUpdatedConfiguration(string dataSourceName, IDictionary<ImportId, long> mappings, ITaskConfiguration configuration, ITaskConfiguration updatedConfiguration)
        {
            TaskConfiguration config = new();
            config.ConvertFromStudioTaskConfiguration(Meldanix.Common.Core.Workflow.TaskConfigurationSerializationContext.Instance, configuration);

            // The criteria are read from the original configuration, while the helper writes
            // remapped IDs into updatedConfiguration using the ImportId-to-long mappings.
            TasksUtils.GetUpdatedConfigurationForSearchCriteria(dataSourceName, mappings, config.SearchCriteria, config.KeywordValueSettings, updatedConfiguration);
        }
    }
}
