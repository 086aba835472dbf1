/*
 * Supplies the keyword-record task's default settings and declares support for property bags. The
 * default keyword record is the IsMIKG type whose DisplayName sorts first. For example, with
 * qualifying types "B" and "A", "A" is chosen. If none qualify, ItemID.None is stored.
 */
using System.Linq;
using System.Threading.Tasks;
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Workflow;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Configuration.Repository;
using Meldanix.Configuration.Repository.Items;
using Meldanix.Workflow.Tasks;
using Meldanix.Workflow.Tasks.Actions.SetPropertyValueFromKeywordRecord;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Actions.SetPropertyValueFromKeywordRecord
{
  internal class ConfigurationService : ConfigurationServiceBase<TaskConfiguration>
  {
    public ConfigurationService(ConfigurationModule module, ITaskTypeService taskTypeService) : base(module, taskTypeService)
    {
    }

    public override bool SupportsPropertyBags => true;

    public override async Task SetDefaultConfigurationAsync(ConfigurationArgs args)
    {
      Meldanix.Configuration.Repository.Repository repository = (Meldanix.Configuration.Repository.Repository)args.Repository;
      // Ordering by DisplayName makes the choice the same on every run when several types qualify.
      KeywordRecordType keywordRecordType = (await repository.GetAllItemsAsync<KeywordRecordType>(RepositoryItemType.KeywordRecord)).
        Where(kg => kg.IsMIKG).OrderBy(kg => kg.DisplayName).FirstOrDefault();
      args.Configuration.Set("SearchKeyRecordID",
        keywordRecordType == null ? ItemID.None : keywordRecordType.ID);
      // Search criteria start at zero, stored as a long.
      args.Configuration.Set("SearchCriteria", 0L);
    }
  }
}
