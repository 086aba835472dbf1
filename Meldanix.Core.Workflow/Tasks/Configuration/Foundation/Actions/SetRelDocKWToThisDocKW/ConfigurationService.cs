/*
 * Configuration service for the SetRelItemKWToThisItemKW action. It reports property-bag support,
 * and for a new configuration it only attaches a related task configuration built by the
 * base-class helper.
 */
using Meldanix.Common.Core;
using Meldanix.Common.Core.Workflow;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Workflow.Tasks;
using Meldanix.Workflow.Tasks.Actions.SetRelItemKWToThisItemKW;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Actions.SetRelDocKWToThisDocKW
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
            // Replaces any existing RelatedConfiguration with a fresh one. No keyword-type or
            // property keys are written, so a new task starts with those settings absent.
            args.Configuration.RelatedConfiguration = CreateRelatedTaskConfiguration( args );
        }
    }
}
