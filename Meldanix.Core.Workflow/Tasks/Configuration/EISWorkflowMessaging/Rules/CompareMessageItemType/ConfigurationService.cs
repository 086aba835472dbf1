/*
 * Supplies the compare rule's default configuration, which stores 0L under
 * Common.MessageItemTypeNum so that a new rule has the key but no chosen message item type.
 */
using Meldanix.Common.Core;
using Meldanix.Common.Core.Workflow;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Workflow.Tasks;

namespace Meldanix.Core.Workflow.Tasks.Configuration.EISWorkflowMessaging.Rules.CompareMessageItemType {

    /// <summary>
    /// An instance of the default configuration service for this workflow item.
    /// </summary>
    internal class ConfigurationService : ConfigurationServiceBase<Configuration>
    {
        public ConfigurationService( ConfigurationModule module, ITaskTypeService taskTypeService ) : base( module, taskTypeService )
        {
        }

        public override void SetDefaultConfiguration( ConfigurationArgs args )
        {
            // The long literal keeps the stored value typed as a long rather than an int.
            args.Configuration.Set( Common.MessageItemTypeNum, 0L );
        }
    }
}
