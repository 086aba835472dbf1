/*
 * Sets up a new keyword-record rule configuration and declares that the rule supports property
 * bags. The default keyword record type is the first candidate by display name among types with
 * IsMIKG set, and the search criteria value starts at zero.
 */
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Configuration.Repository;
using Meldanix.Configuration.Repository.Items;
using Meldanix.Workflow.Tasks.Rules.KeywordRecordExists;
using System.Linq;
using System.Threading.Tasks;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Rules.KeywordRecordExists
{
  internal class ConfigurationService : ConfigurationServiceBase<TaskConfiguration>
  {
    public ConfigurationService(ConfigurationModule module, Meldanix.Workflow.Tasks.ITaskTypeService taskTypeService)
      : base(module, taskTypeService)
    {
    }

    public override bool SupportsPropertyBags
    {
      get { return true; }
    }

    public async override Task SetDefaultConfigurationAsync(ConfigurationArgs args)
    {
      var repo = args.Repository as Meldanix.Configuration.Repository.Repository;
      // Only keyword record types whose IsMIKG flag is true are candidates for the default.
      var allKeyRecords = (await repo.GetAllItemsAsync<KeywordRecordType>(RepositoryItemType.KeywordRecordType)).Where(kg => kg.IsMIKG);

      // Ordering by DisplayName makes the choice repeatable; with no candidates, ItemID.None is
      // stored instead.
      var firstItem = allKeyRecords.OrderBy(kg => kg.DisplayName).FirstOrDefault();
      args.Configuration.Set("SearchKeyRecordID", firstItem == null ? ItemID.None : firstItem.ID);
      // The literal is a long (0L), so the stored search criteria value has that type.
      args.Configuration.Set("SearchCriteria", 0L);
    }
  }
}
