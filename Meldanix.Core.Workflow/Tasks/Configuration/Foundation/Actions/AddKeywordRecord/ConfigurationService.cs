/*
 * Configuration service for the add-keyword-record action. It is bound to its TaskConfiguration
 * type and supports property bags.
 */
using System.Linq;
using System.Threading.Tasks;

using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Configuration.Repository;
using Meldanix.Configuration.Repository.Items;
using Meldanix.Workflow.Tasks;

using TaskConfig = Meldanix.Workflow.Tasks.Actions.AddKeywordRecord.TaskConfiguration;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Actions.AddKeywordRecord
{
    internal class ConfigurationService : ConfigurationServiceBase<TaskConfig>
    {
        public ConfigurationService(ConfigurationModule module, ITaskTypeService taskTypeService) : base(module, taskTypeService)
        {
        }

        public override bool SupportsPropertyBags => true;

        /// <summary>
        /// Chooses the first keyword record type flagged IsMIKG, ordered by display name. For
        /// example, types named "B" and "A" give "A". If there is no match, ItemID.None is stored,
        /// so the SourceKeyRecordID key is always set.
        /// </summary>
        public override async Task SetDefaultConfigurationAsync(ConfigurationArgs args)
        {
            Repository repository = (Repository)args.Repository;
            KeywordRecordType kgt = (await repository.GetAllItemsAsync<KeywordRecordType>(RepositoryItemType.KeywordRecordType).ConfigureAwait(false))
                .Where(kg => kg.IsMIKG).OrderBy(kg => kg.DisplayName).FirstOrDefault();
            args.Configuration.Set("SourceKeyRecordID", kgt == null ? ItemID.None : kgt.ID);
        }
    }
}
