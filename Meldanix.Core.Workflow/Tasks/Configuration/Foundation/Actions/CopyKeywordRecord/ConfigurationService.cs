/*
 * Supplies the defaults that a new copy-keyword-record action starts with.
 * SetDefaultConfigurationAsync loads every keyword record type from the repository, keeps those
 * with IsMIKG set, sorts them by display name and takes the first. It then writes that type's ID
 * as both source and destination, and sets SearchCriteria to zero.
 */
using Meldanix.Common.Core.Workflow;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Configuration.Repository;
using Meldanix.Configuration.Repository.Items;
using Meldanix.Workflow.Tasks;
using Meldanix.Workflow.Tasks.Actions.CopyKeywordRecord;
using System.Linq;
using System.Threading.Tasks;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Actions.CopyKeywordRecord
{
    internal class ConfigurationService : ConfigurationServiceBase<TaskConfiguration>
    {
        public ConfigurationService(ConfigurationModule module, ITaskTypeService taskTypeService)
            : base(module, taskTypeService)
        {
        }

        public override bool SupportsPropertyBags => true;

        public override async Task SetDefaultConfigurationAsync(ConfigurationArgs args)
        {
            var repo = ((Repository)args.Repository);
            var item = (await repo.GetAllItemsAsync<KeywordRecordType>(Meldanix.Common.Core.Repository.RepositoryItemType.KeywordRecord))
                .Where(kg => kg.IsMIKG)
                .OrderBy(kg => kg.DisplayName)
                .FirstOrDefault();
            // If no type passes the filter, ItemID.None is stored instead.
            var id = item == null ? Meldanix.Common.Core.Configuration.ItemID.None : item.ID;
            // Source and destination get the same ID, so a fresh action copies within one keyword
            // record type until the user changes one of them.
            args.Configuration.Set("SourceKeyRecordID", id);
            args.Configuration.Set("DestinationKeyRecordID", id);
            args.Configuration.Set("SearchCriteria", 0L);
        }
    }
}
