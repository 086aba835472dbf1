/*
 * Sets defaults for a new modify keyword record action. It picks the first keyword record type
 * flagged IsMIKG, taken in display-name order, and sets SearchCriteria to 0.
 */
using Meldanix.Configuration.Repository.Items;
using Meldanix.Workflow.Tasks;
using Meldanix.Workflow.Tasks.Actions.ModifyKeywordRecord;
using System.Linq;
using System.Threading.Tasks;
using Config = Meldanix.Configuration.Repository;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Actions.ModifyKeywordRecord
{
    internal class ConfigurationService : ConfigurationServiceBase<TaskConfiguration>
    {
        public ConfigurationService(ConfigurationModule module, ITaskTypeService taskTypeService)
            : base(module, taskTypeService)
        {
        }

        public override bool SupportsPropertyBags => true;

        public override async Task SetDefaultConfigurationAsync(Meldanix.Common.Core.Workflow.Tasks.ConfigurationArgs args)
        {
            var repo = (Config.Repository)args.Repository;
            var krts = await repo.GetAllItemsAsync<KeywordRecordType>(Meldanix.Common.Core.Repository.RepositoryItemType.KeywordRecordType);
            // Ordering by display name makes the pick stable. For example, with matches named
            // "Beta" and "Alpha", "Alpha" is chosen. With no matches, krt is null.
            var krt = krts.Where(kg => kg.IsMIKG).OrderBy(kg => kg.DisplayName).FirstOrDefault();

            // The cast gives both operands of ?? a common type. When no record type matched,
            // ItemID.None is stored instead.
            args.Configuration.Set("SearchKeyRecordID", (IItemID)krt?.ID ?? Meldanix.Common.Core.Configuration.ItemID.None);
            args.Configuration.Set("SearchCriteria", 0L);
        }
    }
}
