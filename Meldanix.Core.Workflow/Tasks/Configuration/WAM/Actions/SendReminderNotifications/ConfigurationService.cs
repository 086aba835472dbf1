/*
 * Fills in defaults for a new send-reminder-notifications action from its context. It copies the
 * lifecycle and approval queue when the context has real IDs, and sets a flag that selects the
 * distribution service's default sender address.
 */
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Workflow.Tasks;
using Meldanix.Workflow.Tasks.WAM.Actions.SendReminderNotifications;

namespace Meldanix.Core.Workflow.Tasks.Configuration.WAM.Actions.SendReminderNotifications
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
            // Each ID is copied only if it is neither null nor ItemID.None. An absent context
            // value leaves its key unset for validation to report.
            if( args.Context.LifeCycleID != (ItemID)null 
                && args.Context.LifeCycleID != ItemID.None )
            {
                args.Configuration.Set( "LifeCycleID", args.Context.LifeCycleID );
            }

            if( args.Context.ApprovalQueueID != (ItemID)null
                && args.Context.ApprovalQueueID != ItemID.None )
            {
                args.Configuration.Set( "QueueID", args.Context.ApprovalQueueID );
            }

            // Set unconditionally, whether or not either ID above was copied.
            args.Configuration.Set( "IsDistributionServiceDefAddressUsed", true );
        }
    }
}
