/*
 * Gives the item-in-approval-process rule its only default: ProcessID becomes the context's
 * approval process. The setting is left absent when the context process is null or ItemID.None.
 */
using Meldanix.Common.Core.Workflow;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Core.Workflow.Tasks.Configuration.Attributes;
using Meldanix.Workflow.Tasks;

namespace Meldanix.Core.Workflow.Tasks.Configuration.WAM.Rules.ItemInApprovalProcess
{
    internal class ConfigurationService : ConfigurationServiceBase<Meldanix.Workflow.Tasks.WAM.Rules.ItemInApprovalProcess.TaskConfiguration>
    {
        public ConfigurationService(ConfigurationModule module, ITaskTypeService taskTypeService)
            : base(module, taskTypeService)
        {
        }

        public override void SetDefaultConfiguration(ConfigurationArgs args)
        {
            // default to the current approval process
            if (args.Context.ApprovalProcessID != null && args.Context.ApprovalProcessID != Meldanix.Common.Core.Configuration.ItemID.None)
            {
                // When this is skipped, ValidationService reports the rule as having no approval
                // process configured.
                args.Configuration.Set("ProcessID", (IItemID)args.Context.ApprovalProcessID);
            }
        }
    }
}
