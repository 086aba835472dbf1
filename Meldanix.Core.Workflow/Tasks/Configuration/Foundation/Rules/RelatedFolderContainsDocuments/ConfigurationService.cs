/*
 * Default configuration for the related-folder-contains-documents rule: FolderType starts at
 * ItemID.None. SupportsPropertyBags is not overridden, so the base class decides it.
 */
using Meldanix.Workflow.Tasks;
using Meldanix.Workflow.Tasks.Rules.RelatedFolderContainsDocuments;
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Workflow.Tasks;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Rules.RelatedFolderContainsDocuments;

class ConfigurationService : ConfigurationServiceBase<TaskConfiguration>
{
    public ConfigurationService(ConfigurationModule module, ITaskTypeService taskTypeService)
        : base(module, taskTypeService)
    { }

    public override void SetDefaultConfiguration(ConfigurationArgs args)
    {
        args.Configuration.Set(nameof(TaskConfiguration.FolderType), ItemID.None);
    }
}
