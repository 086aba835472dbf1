/*
 * Sets the default configuration of an approve-or-reject task. The lifecycle and the approval
 * queue are taken from the context when present. Status defaults to Approved and the acting user
 * to the current user. Property bags are reported as supported.
 */
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Workflow.Shared.WAM;
using Meldanix.Workflow.Tasks.WAM.Actions.ApproveRejectItem;

using UserForType = Meldanix.Workflow.WAM.ApprovalUserFromType;

namespace Meldanix.Core.Workflow.Tasks.Configuration.WAM.Actions.ApproveRejectItem
{
    internal class ConfigurationService : ConfigurationServiceBase<global::Meldanix.Workflow.Tasks.WAM.Actions.ApproveRejectItem.TaskConfiguration>
    {
        public ConfigurationService(ConfigurationModule module,
                                    Meldanix.Workflow.Tasks.ITaskTypeService taskTypeService)
            : base(module, taskTypeService)
        {
        }

        public override bool SupportsPropertyBags
        {  
            get { return true; }
        }

        public override void SetDefaultConfiguration(ConfigurationArgs args)
        {
            // Each context ID is copied only when it is a real item, so a null ID or ItemID.None
            // leaves that key unset instead of storing an empty ID.
            if (((ItemID)args.Context.LifeCycleID) != null &&
                args.Context.LifeCycleID != ItemID.None)
            {
                args.Configuration.Set("LifeCycleID", args.Context.LifeCycleID);
            }

            if (((ItemID)args.Context.ApprovalQueueID) != null &&
                args.Context.ApprovalQueueID != ItemID.None)
            {
                args.Configuration.Set("QueueID", args.Context.ApprovalQueueID);
            }
            
            // Enum values are saved as longs; the report service reads Status and UserFromType
            // back as long and casts them.
            args.Configuration.Set("Status", (long)ApprovalStatusType.Approved);
            args.Configuration.Set("UserFromType", (long)UserForType.Current);
        }
    }
}
