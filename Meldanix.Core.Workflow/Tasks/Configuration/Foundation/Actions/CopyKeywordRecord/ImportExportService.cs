/*
 * Connects the copy-keyword-record action to configuration export and import. Both methods turn
 * the stored configuration into a typed TaskConfiguration and pass only its search criteria and
 * keyword value settings to TasksUtils. The extra exported items and the values rewritten on
 * import therefore come from the search criteria alone. Source, destination and mappings are not
 * touched here.
 */
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Workflow;
using Meldanix.Common.Core.Workflow.Tasks.Services;
using Meldanix.Workflow.Tasks;
using Meldanix.Workflow.Tasks.Actions.CopyKeywordRecord;
using System.Collections.Generic;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Actions.CopyKeywordRecord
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
        /// Returns nothing and writes its results into updatedConfiguration. The original
        /// configuration is only read, and the mappings keyed by ImportId go to TasksUtils
        /// unchanged.
        /// </summary>
        public override void GetUpdatedConfiguration(string dataSourceName, IDictionary<ImportId, long> mappings, ITaskConfiguration configuration, ITaskConfiguration updatedConfiguration)
        {
            var taskConfiguration = new TaskConfiguration();
            taskConfiguration.ConvertFromStudioTaskConfiguration(TaskConfigurationSerializationContext.Instance, configuration);

            TasksUtils.GetUpdatedConfigurationForSearchCriteria(dataSourceName, mappings, taskConfiguration.SearchCriteria, taskConfiguration.KeywordValueSettings, updatedConfiguration);
        }
    }
}
