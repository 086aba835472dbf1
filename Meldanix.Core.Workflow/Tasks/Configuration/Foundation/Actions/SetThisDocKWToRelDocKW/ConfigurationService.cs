/*
 * Configuration service for the SetThisItemKWToRelItemKW action. It declares property-bag support,
 * and its default configuration is only a related task configuration created by the base class.
 */
using Meldanix.Common.Core;
using Meldanix.Common.Core.Workflow;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Workflow.Tasks;
using Meldanix.Workflow.Tasks.Actions.SetThisItemKWToRelItemKW;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Actions.SetThisDocKWToRelDocKW
{
    class ConfigurationService : ConfigurationServiceBase<TaskConfiguration>
    {
        #region public

        public ConfigurationService( ConfigurationModule module, ITaskTypeService taskTypeService ) 
            : base( module, taskTypeService )
        {
        }

        public override bool SupportsPropertyBags { get { return true; } }
        #endregion

        public override void SetDefaultConfiguration( ConfigurationArgs args )
        {
            // Overwrites RelatedConfiguration on the new configuration. The keyword type and
            // property name stay unset until the user configures them, which is why
            // ValidationService reports an issue for a fresh task.
            args.Configuration.RelatedConfiguration = CreateRelatedTaskConfiguration( args );
        }
    }
}
