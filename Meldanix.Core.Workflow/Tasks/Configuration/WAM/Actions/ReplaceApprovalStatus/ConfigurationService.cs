/*
 * Seeds the default settings for the replace-approval-status action. Life cycle and queue IDs are
 * copied from the context only when it carries a real ID. User type, source status and target
 * status are always set to fixed starting values.
 */
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Workflow.Shared.WAM;
using Meldanix.Workflow.Tasks;
using Meldanix.Workflow.Tasks.WAM.Actions.ReplaceApprovalStatus;

namespace Meldanix.Core.Workflow.Tasks.Configuration.WAM.Actions.ReplaceApprovalStatus
{
    internal class ConfigurationService : ConfigurationServiceBase<TaskConfiguration>
    {
        public ConfigurationService(ConfigurationModule module, ITaskTypeService taskTypeService)
            : base(module, taskTypeService)
        {
        }

        public override void SetDefaultConfiguration(ConfigurationArgs args)
        {
            // Both a null ID and ItemID.None are skipped, so the setting stays absent rather than
            // being stored as an empty ID.
            if ((args.Context.LifeCycleID != null) && (args.Context.LifeCycleID != ItemID.None))
            {
                args.Configuration.Set("LifeCycleID", args.Context.LifeCycleID);
            }
            if ((args.Context.ApprovalQueueID != null) && (args.Context.ApprovalQueueID != ItemID.None))
            {
                args.Configuration.Set("QueueID", args.Context.ApprovalQueueID);
            }
            // Enum-backed settings are stored as long values, so the enum is cast before Set.
            args.Configuration.Set("UserType", (long)UserTypeEnum.CurrentUser);
            args.Configuration.Set("FromStatus", -1L);
            args.Configuration.Set("ToStatus", (long)StatusEnum.Pending);
        }
    }
}
