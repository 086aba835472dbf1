/*
 * Handles import and export for the add-keyword-record action. Each method converts the raw
 * configuration into TaskConfig and hands its modification keyword value settings to TasksUtils.
 * On export it adds the extra items those settings reference. On import it rewrites the settings
 * into the updated configuration using the ID mappings.
 */
using System.Collections.Generic;

using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Workflow;
using Meldanix.Common.Core.Workflow.Tasks.Services;
using Meldanix.Workflow.Tasks;

using TaskConfig = Meldanix.Workflow.Tasks.Actions.AddKeywordRecord.TaskConfiguration;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Actions.AddKeywordRecord
{
    internal class ImportExportService : ImportExportServiceBase
    {
        public ImportExportService(ConfigurationModule module)
            : base(module)
        {
        }

        /// <summary>
        /// Written as an iterator, so the conversion and the TasksUtils call run only when the
        /// caller enumerates the result.
        /// </summary>
        public override IEnumerable<ItemID> GetAdditionalItemsForExport(string dataSourceName, ITaskConfiguration configuration)
        {
            TaskConfig config = new TaskConfig();
            config.ConvertFromStudioTaskConfiguration(TaskConfigurationSerializationContext.Instance, configuration);

            IEnumerable<ItemID> additionalItems = TasksUtils.GetModificationKeywordSettingAdditionalItemsForExport(dataSourceName, config.ModificationKeywordValueSettings);
            foreach (ItemID additionalItem in additionalItems)
            {
                yield return additionalItem;
            }
        }

        /// <summary>
        /// Reads from configuration and writes the remapped settings into updatedConfiguration,
        /// using the mappings from imported IDs to new values.
        /// </summary>
        public override void GetUpdatedConfiguration(string dataSourceName, IDictionary<ImportId, long> mappings, ITaskConfiguration configuration, ITaskConfiguration updatedConfiguration)
        {
            TaskConfig config = new TaskConfig();
            config.ConvertFromStudioTaskConfiguration(TaskConfigurationSerializationContext.Instance, configuration);

            TasksUtils.GetUpdatedConfigurationForModificationKeywordSetting(dataSourceName, mappings, config.ModificationKeywordValueSettings, updatedConfiguration);
        }
    }
}
