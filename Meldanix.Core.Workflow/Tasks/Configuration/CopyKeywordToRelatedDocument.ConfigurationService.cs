using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Configuration.Repository.Items;
using Meldanix.Types;
using Meldanix.Workflow;
using Meldanix.Workflow.Tasks.Actions;
using Meldanix.Workflow.Tasks.Actions.CopyKeywordToRelatedItems;
using Meldanix.Workflow.Tasks;

namespace Meldanix.Core.Workflow.Tasks.Configuration.
    Foundation.Actions.CopyKeywordToRelatedDocument
{
    /// <summary>
    /// Implements an <see cref="ITaskTypeConfigurationService2"/> for the
    /// Copy Keyword To Related Document action.
    /// </summary>
    internal class ConfigurationService : ConfigurationServiceBase
        <TaskConfiguration>
    {
        /// <summary>
        /// Initializes a new <see cref="ConfigurationService" />.
        /// </summary>
        /// <param name="module"></param>
        /// <param name="taskTypeService"></param>
        public ConfigurationService(ConfigurationModule module,
            ITaskTypeService taskTypeService)
            : base(module, taskTypeService)
        {
        }

        /// <inheritdoc />
        public override bool SupportsPropertyBags => true;

        /// <inheritdoc />
        public override void SetDefaultConfiguration(ConfigurationArgs args)
        {
            // Defaults only set the related-item configuration. It is built by the base class from
            // these arguments and replaces any existing value.
            args.Configuration.RelatedConfiguration =
                CreateRelatedTaskConfiguration(args);
        }
    }
}
