/*
 * Supplies defaults for the copy-keyword-records-to-related-document action.
 * SetDefaultConfiguration replaces the configuration's RelatedConfiguration with one built by the
 * base class's CreateRelatedTaskConfiguration, and SupportsPropertyBags is enabled.
 */
using Meldanix.Common.Core.Workflow;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Workflow.Tasks;
using Meldanix.Workflow.Tasks.Actions.CopyKeywordRecordsToRelatedDocument;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Actions.CopyKeywordRecordsToRelatedDocument
{
    internal class ConfigurationService : ConfigurationServiceBase<TaskConfiguration>
    {
        public ConfigurationService(ConfigurationModule module, ITaskTypeService taskTypeService)
            : base(module, taskTypeService)
        {
        }

        public override bool SupportsPropertyBags => true;

        public override void SetDefaultConfiguration(ConfigurationArgs args) => args.Configuration.RelatedConfiguration = this.CreateRelatedTaskConfiguration(args);
    }
}
