/*
 * Writes this action's defaults: a related task configuration from CreateRelatedTaskConfiguration,
 * and an ActiveLifeCycleID of type LifeCycle with DatabaseID 0, which the report service shows as
 * the current life cycle. No RelatedLifeCycleID is written here.
 */
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Workflow.Tasks;
using Meldanix.Workflow.Tasks.Actions.SetRelatedDocumentsPriorityToThisDocumentsPriority;
using Meldanix.Common.Core.Repository;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Actions.SetRelatedDocumentsPriorityToThisDocumentsPriority {
    internal class ConfigurationService
        : ConfigurationServiceBase<TaskConfiguration>
    {

        public ConfigurationService(
            ConfigurationModule module, 
            ITaskTypeService taskTypeService )
            : base( module, taskTypeService )
        {
        }

        public override void SetDefaultConfiguration(ConfigurationArgs args)
        {
            args.Configuration.RelatedConfiguration = CreateRelatedTaskConfiguration( args );
            args.Configuration["ActiveLifeCycleID"] = new ItemID( RepositoryItemType.LifeCycle, 0 );
        }
    }
}
