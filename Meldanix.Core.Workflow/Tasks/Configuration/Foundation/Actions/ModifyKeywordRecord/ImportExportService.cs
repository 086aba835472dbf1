/*
 * Supports export and import of a modify keyword record action. For export, it lists the extra
 * repository items the action refers to: first those from the search criteria, then those from the
 * modification settings. For import, it rewrites the configuration through the ID mappings, again
 * covering the search criteria first and the modification settings second. Both paths first
 * convert the raw configuration into a typed TaskConfiguration.
 */
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Common.Core.Workflow.Tasks.Services;
using Meldanix.Configuration.Repository.Items;
using Meldanix.Workflow.Tasks;
using Meldanix.Workflow.Tasks.Actions.ModifyKeywordRecord;
using System.Collections.Generic;
using System.Linq;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Actions.ModifyKeywordRecord
{
    internal class ImportExportService : ImportExportServiceBase
    {
        public ImportExportService(ConfigurationModule module)
            : base(module)
        {
        }

        /// <summary>
        /// This is an iterator, so the conversion and the helper calls run only when the caller
        /// enumerates the result.
        /// </summary>
        public override IEnumerable<ItemID> GetAdditionalItemsForExport(
            string dataSourceName,
            ITaskConfiguration configuration)
        {
            TaskConfiguration config = new TaskConfiguration();
            config.ConvertFromStudioTaskConfiguration(Meldanix.Common.Core.Workflow.TaskConfigurationSerializationContext.Instance, configuration);

            // This sequence is walked once by the loop and then scanned again by Contains for
            // every modification item.
            var keyTypeIDs = TasksUtils.GetSearchCriteriaAdditionalItemsForExport(dataSourceName, config.SearchCriteria, config.KeywordValueSettings);
            foreach (var itemID in keyTypeIDs)
            {
                yield return itemID;
            }

            var modificationKeyTypeIDs = TasksUtils.GetModificationKeywordSettingAdditionalItemsForExport(dataSourceName, config.ModificationKeywordValueSettings);
            foreach (var itemID in modificationKeyTypeIDs)
            {
                // Duplicates are removed only against the search criteria items. For example,
                // search items A, B and modification items B, C yield A, B, C. A repeat within the
                // modification items themselves is yielded each time it appears.
                if (!keyTypeIDs.Contains(itemID))
                {
                    yield return itemID;
                }
            }
        }

        /// <summary>
        /// The source configuration is only read. Both helpers write their remapped values into
        /// updatedConfiguration, search criteria first and modification settings second.
        /// </summary>
        public override void GetUpdatedConfiguration(
            string dataSourceName,
            IDictionary<ImportId, long> mappings,
            ITaskConfiguration configuration,
            ITaskConfiguration updatedConfiguration)
        {
            TaskConfiguration config = new TaskConfiguration();
            config.ConvertFromStudioTaskConfiguration(Meldanix.Common.Core.Workflow.TaskConfigurationSerializationContext.Instance, configuration);

            TasksUtils.GetUpdatedConfigurationForSearchCriteria(dataSourceName, mappings, config.SearchCriteria, config.KeywordValueSettings, updatedConfiguration);
            TasksUtils.GetUpdatedConfigurationForModificationKeywordSetting(dataSourceName, mappings, config.ModificationKeywordValueSettings, updatedConfiguration);
        }
    }
}
