/*
 * Supplies the default settings for the item-approval-status rule when it is first configured.
 * ProcessID is taken from the approval process of the configuration context, and only when that
 * context names one. Status is always set to Approved and stored as a long.
 */
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Workflow;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Core.Workflow.Tasks.Configuration.Attributes;
using Meldanix.Workflow.Shared.WAM;
using Meldanix.Workflow.Tasks;

namespace Meldanix.Core.Workflow.Tasks.Configuration.WAM.Rules.CheckItemApprovalStatus
{
    internal class ConfigurationService : ConfigurationServiceBase<Meldanix.Workflow.Tasks.WAM.Rules.CheckItemApprovalStatus.TaskConfiguration>
    {
        public ConfigurationService(ConfigurationModule module, ITaskTypeService taskTypeService)
            : base(module, taskTypeService)
        {
        }

        public override void SetDefaultConfiguration(ConfigurationArgs args)
        {
            // default to the current approval process
            if (args.Context.ApprovalProcessID != null && args.Context.ApprovalProcessID != ItemID.None)
            {
                // This line is skipped when the context's process is null or ItemID.None, so
                // ProcessID stays absent rather than holding an empty ID. The ID is stored through
                // its IItemID type.
                args.Configuration.Set("ProcessID", (IItemID)args.Context.ApprovalProcessID);
            }

            // Default to checking for Approved status
            args.Configuration.Set("Status", (long)ApprovalStatusType.Approved);
        }
    }
}
