/*
 * Carries the configured message data type across export and import. Export adds it as an extra
 * item when the stored ID is present and nonzero. Import looks through the ID mappings for an EIS
 * message item type entry with the same old database ID and writes the new ID into the updated
 * configuration. With no matching mapping, the updated configuration is left unchanged.
 */
using Meldanix.Common.Core.Configuration;
using Meldanix.Workflow.Tasks;
using System.Collections.Generic;
using System.Linq;

namespace Meldanix.Core.Workflow.Tasks.Configuration.EISWorkflowMessaging.Actions.SerializeObjectToXmlMessage
{
    internal class ImportExportService : ImportExportServiceBase
    {
        public ImportExportService(ConfigurationModule module) : base(module) { }

        public override IEnumerable<ItemID> GetAdditionalItemsForExport(string dataSourceName, ITaskConfiguration configuration)
        {
            if (configuration.TryGetValue("eismsgitemtypenum", out long messageDataTypeItemID) && messageDataTypeItemID != 0L)
            {
                return (new ItemID(Meldanix.Common.Core.Repository.RepositoryItemType.EISMessageItemType, messageDataTypeItemID)).AsEnumerable();
            }
            else
            {
                return Enumerable.Empty<ItemID>();
            }
        }

        public override void GetUpdatedConfiguration(string dataSourceName, IDictionary<Meldanix.Common.Core.Workflow.Tasks.Services.ImportId, long> mappings, ITaskConfiguration configuration, ITaskConfiguration updatedConfiguration)
        {
            // For example, an old ID of 42 with a mapping entry for message item type 42 to 57
            // sets eismsgitemtypenum to 57. Only the first matching entry is used.
            if (configuration.TryGetValue("eismsgitemtypenum", out long messageDataTypeItemID) && messageDataTypeItemID != 0L)
            {
                // Loop over each mapping
                foreach (KeyValuePair<Meldanix.Common.Core.Workflow.Tasks.Services.ImportId, long> mapping in mappings)
                {
                    // If we found an ImportID which has the same Type and Database ID as the one we are looking for
                    if ((int)mapping.Key.Type == (int)Meldanix.Common.Core.Repository.RepositoryItemType.EISMessageItemType &&
                        mapping.Key.DatabaseId == messageDataTypeItemID)
                    {
                        // Set the updated Configuration property
                        updatedConfiguration.Set("eismsgitemtypenum", mapping.Value);
                        break;
                    }
                }
            }
        }
    }
}
