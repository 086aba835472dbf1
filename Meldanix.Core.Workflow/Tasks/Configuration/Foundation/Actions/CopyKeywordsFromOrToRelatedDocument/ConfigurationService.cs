/*
 * Gives the copy-keywords-from-or-to-related-document action its default configuration by setting
 * RelatedConfiguration to the object that the base class's CreateRelatedTaskConfiguration builds
 * from args. Unlike the keyword-records variant, it does not override SupportsPropertyBags.
 */
using Meldanix.Common.Core.Workflow;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Workflow.Tasks;
using Meldanix.Workflow.Tasks.Actions.CopyKeywordsFromOrToRelatedItems;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Actions.CopyKeywordsFromOrToRelatedDocument
{
    internal class ConfigurationService : ConfigurationServiceBase<TaskConfiguration>
    {
        public ConfigurationService(ConfigurationModule module, ITaskTypeService taskTypeService)
          : base(module, taskTypeService)
        {
        }

        public override void SetDefaultConfiguration(ConfigurationArgs args) => args.Configuration.RelatedConfiguration = this.CreateRelatedTaskConfiguration(args);
    }
}
