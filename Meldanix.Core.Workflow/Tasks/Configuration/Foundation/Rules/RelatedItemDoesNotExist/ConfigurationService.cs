/*
 * Default configuration for the related-item-does-not-exist rule, which only attaches a
 * related-item configuration built by the base class's CreateRelatedTaskConfiguration.
 */
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Workflow.Tasks;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Rules.RelatedItemDoesNotExist;

class ConfigurationService : ConfigurationServiceBase<Meldanix.Workflow.Tasks.Rules.RelatedItemDoesNotExist.TaskConfiguration>
{
    public ConfigurationService(ConfigurationModule module, ITaskTypeService taskTypeService)
        : base(module, taskTypeService)
    { }

    public override void SetDefaultConfiguration(ConfigurationArgs args)
    {
        // Assigns a newly created configuration, replacing any related configuration already set
        // on args.Configuration.
        args.Configuration.RelatedConfiguration = this.CreateRelatedTaskConfiguration(args);
    }
}
