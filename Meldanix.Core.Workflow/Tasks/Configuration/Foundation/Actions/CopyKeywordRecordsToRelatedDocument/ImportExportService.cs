/*
 * Connects the copy-keyword-records-to-related-document action to export and import in the same
 * way as the copy-keyword-record action. Both methods turn the stored configuration into a typed
 * TaskConfiguration and use only its search criteria and keyword value settings. The keyword
 * record type and destination settings are neither added as extra export items nor rewritten here.
 */
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Workflow;
using Meldanix.Common.Core.Workflow.Tasks.Services;
using Meldanix.Workflow.Tasks;
using Meldanix.Workflow.Tasks.Actions.CopyKeywordRecordsToRelatedDocument;
using System.Collections.Generic;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Actions.CopyKeywordRecordsToRelatedDocument
{
    internal class ImportExportService : ImportExportServiceBase
    {
        public ImportExportService(ConfigurationModule module) : base(module)
        {
        }

        public override IEnumerable<ItemID> GetAdditionalItemsForExport(string dataSourceName, ITaskConfiguration configuration)
        {
            var taskConfiguration = new TaskConfiguration();
            taskConfiguration.ConvertFromStudioTaskConfiguration(TaskConfigurationSerializationContext.Instance, configuration);

            return TasksUtils.GetSearchCriteriaAdditionalItemsForExport(dataSourceName, taskConfiguration.SearchCriteria, taskConfiguration.KeywordValueSettings);
        }

        /// <summary>
        /// Fills updatedConfiguration through TasksUtils with the search criteria values rewritten
        /// using mappings. The incoming configuration is only read.
        /// </summary>
        public override void GetUpdatedConfiguration(string dataSourceName, IDictionary<ImportId, long> mappings, ITaskConfiguration configuration, ITaskConfiguration updatedConfiguration)
        {
            var taskConfiguration = new TaskConfiguration();
            taskConfiguration.ConvertFromStudioTaskConfiguration(TaskConfigurationSerializationContext.Instance, configuration);

            TasksUtils.GetUpdatedConfigurationForSearchCriteria(dataSourceName, mappings, taskConfiguration.SearchCriteria, taskConfiguration.KeywordValueSettings, updatedConfiguration);
        }
    }
}
