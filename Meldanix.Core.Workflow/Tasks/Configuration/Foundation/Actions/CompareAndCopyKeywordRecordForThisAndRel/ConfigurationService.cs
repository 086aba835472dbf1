/*
 * Seeds a new compare-and-copy configuration. It attaches a related-item configuration, stores the
 * default copy mode, and points the source, destination and copy key record settings at one
 * default keyword record type.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.OnBaseStudio;
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Configuration.Repository;
using Meldanix.Configuration.Repository.Items;
using Meldanix.Workflow;
using Meldanix.Workflow.Tasks;
using Meldanix.Workflow.Tasks.Actions.CompareAndCopyKeywordRecordForThisAndRel;
namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Actions.CompareAndCopyKeywordRecordForThisAndRel
{
    class ConfigurationService : ConfigurationServiceBase<TaskConfiguration>
    {
        public ConfigurationService(ConfigurationModule module, ITaskTypeService taskTypeService) : base(module, taskTypeService)
        {
        }

        public override async Task SetDefaultConfigurationAsync(ConfigurationArgs args)
        {
            args.Configuration.RelatedConfiguration = CreateRelatedTaskConfiguration(args);
            args.Configuration.Set("CopyMode", (long)KeyRecordCopyMode.OriginalToRelatedKeyRecord);

            // Picks the MIKG keyword record type whose DisplayName sorts first. For example, MIKG
            // types "Beta" and "Gamma" plus a non-MIKG "Alpha" give "Beta". With no MIKG type,
            // ItemID.None is stored in all three slots.
            var firstMikg = (await (args.Repository as Repository).GetAllItemsAsync<KeywordRecordType>(RepositoryItemType.KeywordRecordType))
                .Where(kg => kg.IsMIKG)
                .OrderBy(kg => kg.DisplayName)
                .FirstOrDefault();
            var id = firstMikg == null ? ItemID.None : firstMikg.ID;

            args.Configuration.Set("SourceKeyRecordID", id);
            args.Configuration.Set("DestinationKeyRecordID", id);
            args.Configuration.Set("CopyModificationKeyRecordID", id);
        }
    }
}
