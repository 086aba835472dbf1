/*
 * Seeds a new send-to-previous-approval-level action with the approval process of its context, so
 * it starts out pointing at the process it is configured in.
 */
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Workflow.Tasks;
using Meldanix.Workflow.Tasks.WAM.Actions.SendItemToPreviousApprovalLevel;

namespace Meldanix.Core.Workflow.Tasks.Configuration.WAM.Actions.SendItemToPreviousApprovalLevel
{
    internal class ConfigurationService
        : ConfigurationServiceBase<TaskConfiguration>
    {
        public ConfigurationService(
            ConfigurationModule module,
            ITaskTypeService taskTypeService )
            : base( module, taskTypeService )
        {
        }

        public override void SetDefaultConfiguration( ConfigurationArgs args )
        {
            // Both a null ID and ItemID.None are skipped, which leaves ProcessID unset; the
            // validation service then reports the missing process.
            if( args.Context.ApprovalProcessID != (ItemID)null 
                && args.Context.ApprovalProcessID != ItemID.None )
            {
                args.Configuration.Set( "ProcessID", args.Context.ApprovalProcessID );
            }
        }
    }
}
