/*
 * Configuration service for the copy-keyword-records-from-related-document action; it declares
 * support for property bags and builds its default configuration from a related-task configuration
 * alone.
 */
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Core.Workflow.Tasks.Configuration.Attributes;
using Meldanix.Workflow.Tasks;
using Meldanix.Workflow.Tasks.Actions.CopyKeywordRecordsFromRelatedDocument;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Actions.CopyKeywordRecordsFromRelatedDocument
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
            // Defaults overwrite any existing RelatedConfiguration with one freshly created from
            // the arguments.
            args.Configuration.RelatedConfiguration = CreateRelatedTaskConfiguration(args);
        }
    }
}
