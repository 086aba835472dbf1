/*
 * Sets the default configuration of an assign-first-approvers task: the approval process from the
 * context when present, prompt as the approver source, and the users-only prompt flag turned on.
 */
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Workflow.Shared.WAM;
using Meldanix.Workflow.Tasks.WAM.Actions.AssignFirstApprovers;

namespace Meldanix.Core.Workflow.Tasks.Configuration.WAM.Actions.AssignFirstApprovers
{
    internal class ConfigurationService : ConfigurationServiceBase<global::Meldanix.Workflow.Tasks.WAM.Actions.AssignFirstApprovers.TaskConfiguration>
    {
        public ConfigurationService(ConfigurationModule module,
                                    Meldanix.Workflow.Tasks.ITaskTypeService taskTypeService)
            : base(module, taskTypeService)
        {
        }

        public override void SetDefaultConfiguration(ConfigurationArgs args)
        {
            // A null ID or ItemID.None leaves ProcessID unset, which the validation service then
            // reports as an unconfigured approval process.
            if (((ItemID)args.Context.ApprovalProcessID) != null &&
                args.Context.ApprovalProcessID != ItemID.None)
            {
                args.Configuration.Set("ProcessID", args.Context.ApprovalProcessID);
            }
            args.Configuration.Set("ApproverType", (long)ApproverSourceType.Prompt);
            args.Configuration.Set("PromptUsersOnly", true);
        }
    }
}
