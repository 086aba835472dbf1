/*
 * Configuration service for the copy-keyword-from-related action, typed over TaskConfiguration. It
 * reports property bag support, and a new configuration gets only a related task configuration,
 * which the task type's GetConfigurationFromRelated mode reads.
 */
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Core.Workflow.Tasks.Configuration.Attributes;
using Meldanix.Workflow.Tasks;
using Meldanix.Workflow.Tasks.Actions.CopyKeywordFromRelatedItems;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Actions.CopyKeywordFromRelatedDocument
{
    internal class ConfigurationService : ConfigurationServiceBase<TaskConfiguration>
    {
        public ConfigurationService(ConfigurationModule module, ITaskTypeService taskTypeService)
            : base(module, taskTypeService)
        {
        }

        public override bool SupportsPropertyBags => true;

        public override void SetDefaultConfiguration(ConfigurationArgs args)
        {
            args.Configuration.RelatedConfiguration = CreateRelatedTaskConfiguration(args);
        }
    }
}
