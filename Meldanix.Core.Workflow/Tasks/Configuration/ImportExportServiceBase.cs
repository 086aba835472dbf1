/*
 * Default import/export service for task types. By default it adds no extra items to an export and
 * leaves the updated configuration untouched on import. UpdateConfiguration is the helper
 * subclasses use to remap one stored item reference to the ID the import assigned.
 */
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Studio.Services;
using Meldanix.Common.Core.Workflow;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Common.Core.Workflow.Tasks.Services;
using Meldanix.Workflow.Tasks;
using System.Collections.Generic;

namespace Meldanix.Core.Workflow.Tasks.Configuration
{
    class ImportExportServiceBase : ITaskTypeImportExportService, IService
    {
        private readonly ConfigurationModule _module;

        public ImportExportServiceBase(ConfigurationModule module)
        {
            this._module = module;
        }

        public ConfigurationModule Module { get { return _module; } }

        public virtual IEnumerable<ItemID> GetAdditionalItemsForExport(string dataSourceName, ITaskConfiguration configuration)
        {
            yield break;
        }

        public virtual void GetUpdatedConfiguration(string dataSourceName, IDictionary<ImportId, long> mappings, ITaskConfiguration configuration, ITaskConfiguration updatedConfiguration)
        {
        }

        /// <summary>
        /// Reads an ItemID under configId and skips ItemID.None. If the mappings hold its type and
        /// database ID, it writes the new long ID under the same key of updatedConfiguration; for
        /// example, KeywordType 25 mapped to 310 stores 310. Unmapped or absent references leave
        /// updatedConfiguration unchanged.
        /// </summary>
        protected void UpdateConfiguration(ITaskConfiguration configuration, IDictionary<ImportId, long> mappings, ITaskConfiguration updatedConfiguration, string configId)
        {
            ItemID itemId;
            if (configuration.TryGetValue(configId, out itemId) && itemId != ItemID.None)
            {
                ImportId id = new ImportId(itemId.Type, itemId.DatabaseID);
                if (mappings.ContainsKey(id))
                {
                    updatedConfiguration.Set(configId, mappings[id]);
                }
            }
        }
    }
}
