/*
 * Seeds the default settings for the replace-approval-user action. Life cycle and queue IDs are
 * copied from the context only when it carries a real ID. The replaced approver defaults to the
 * current user, the replacement to a prompt, and the prompt to users only.
 */
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Workflow.Tasks;
using Meldanix.Workflow.Tasks.WAM.Actions.ReplaceApprovalUser;

namespace Meldanix.Core.Workflow.Tasks.Configuration.WAM.Actions.ReplaceApprovalUser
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
            // A null ID and ItemID.None are both skipped, which leaves the setting absent;
            // ValidationService then reports it as not configured.
            if ((args.Context.LifeCycleID != null) && (args.Context.LifeCycleID != ItemID.None))
            {
                args.Configuration.Set("LifeCycleID", args.Context.LifeCycleID);
            }
            if ((args.Context.ApprovalQueueID != null) && (args.Context.ApprovalQueueID != ItemID.None))
            {
                args.Configuration.Set("QueueID", args.Context.ApprovalQueueID);
            }
            args.Configuration.Set("ApproverType", (long)TaskConfiguration.ApproverTypeEnum.PromptForApprover);
            args.Configuration.Set("ReplacedApproverType", (long)TaskConfiguration.ReplacedApproverTypeEnum.CurrentUser);
            // With these defaults, ApproverType is PromptForApprover, so ValidationService's
            // suspended-type check returns ReplaceApprovalUser for a fresh configuration.
            args.Configuration.Set("PromptUserOnly", true);
        }
    }
}
