using System.Collections.Generic;
using Meldanix.Workflow;
using Meldanix.Workflow.Tasks;
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Workflow.Tasks.Services;

namespace Meldanix.Core.Workflow.Tasks.Configuration.ShareBase.Actions.CreateShareBaseFolder
{
    /// <summary>
    /// Import and export service for the create-folder action; only the modification keyword value
    /// settings carry repository items that need export or remapping.
    /// </summary>
    class ImportExportService : ImportExportServiceBase
    {
        public ImportExportService(ConfigurationModule module) : base (module)
        {
        }

        #region ImportExportServiceBase members

        /// <summary>
        /// Exports whatever items the modification keyword value settings reference, so an import
        /// target receives them along with this task.
        /// </summary>
        public override IEnumerable<ItemID> GetAdditionalItemsForExport(string dataSourceName, ITaskConfiguration configuration)
        {
            IEnumerable<ItemID> ids = TasksUtils.GetModificationKeywordSettingAdditionalItemsForExport(dataSourceName, KeywordRecordActionsRulesConfigurationHelper.GetModificationKeywordValueSettings(configuration));

            // Re-yielded one by one so the result stays a lazy iterator, like the base contract.
            foreach (ItemID id in ids)
                yield return id;
        }

        /// <summary>
        ///  Used to update the configuration according to the import mappings.
        /// </summary>
        /// <param name="dataSourceName">The data source name.</param>
        /// <param name="mappings">The import mappings.</param>
        /// <param name="configuration">The configuration being imported.</param>
        /// <param name="updatedConfiguration">The configuration the new values will be stored in.</param>
        public override void GetUpdatedConfiguration(string dataSourceName, IDictionary<Meldanix.Common.Core.Workflow.Tasks.Services.ImportId, long> mappings, ITaskConfiguration configuration, ITaskConfiguration updatedConfiguration)
        {
            // Only the modification keyword settings are remapped into updatedConfiguration; no
            // other setting of this action holds an imported ID.
            TasksUtils.GetUpdatedConfigurationForModificationKeywordSetting(dataSourceName, mappings, KeywordRecordActionsRulesConfigurationHelper.GetModificationKeywordValueSettings(configuration), updatedConfiguration);
        }

        #endregion

    }
}
