/*
 * Supplies the default settings for the user-approval-status rule. ProcessID comes from the
 * context's approval process when one is present. Status defaults to Approved. UserFromType
 * defaults to 1, the value the report shows as the current approval process user, so a new rule
 * needs neither a keyword type nor a property name.
 */
using Meldanix.Configuration.Repository;
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Common.Core.Workflow;
using Meldanix.Core.Workflow.Tasks.Configuration.Attributes;
using Meldanix.Workflow.Tasks;
using Meldanix.Workflow.Shared.WAM;

namespace Meldanix.Core.Workflow.Tasks.Configuration.WAM.Rules.CheckUserApprovalStatus
{
    internal class ConfigurationService : ConfigurationServiceBase<Meldanix.Workflow.Tasks.WAM.Rules.CheckUserApprovalStatus.TaskConfiguration>
    {
        public ConfigurationService(ConfigurationModule module, ITaskTypeService taskTypeService)
            : base(module, taskTypeService)
        {
        }

        public override bool SupportsPropertyBags => true;

        public override void SetDefaultConfiguration(ConfigurationArgs args)
        {
            // default to the current approval process
            if (args.Context.ApprovalProcessID != null && args.Context.ApprovalProcessID != ItemID.None)
            {
                // Without a process in the context, the key is left absent, and ValidationService
                // then raises ApprovalProcessNotConfiguredIssue for ProcessID.
                args.Configuration.Set("ProcessID", (IItemID)args.Context.ApprovalProcessID);
            }

            // Default to checking for Approved status
            args.Configuration.Set("Status", (long)ApprovalStatusType.Approved);

            // Default to checking for the approval status from the current approval process user
            args.Configuration.Set("UserFromType", 1L);
        }
    }
}
