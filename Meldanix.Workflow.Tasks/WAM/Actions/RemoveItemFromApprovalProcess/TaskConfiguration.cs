/*
 * Holds which approval process to remove an item from, or a flag for all processes, and converts
 * them to and from a single ProcessID key in a key-value task configuration.
 */
using Meldanix.Workflow.Configuration;
using Meldanix.Workflow.Shared;

namespace Meldanix.Workflow.Tasks.WAM.Actions.RemoveItemFromApprovalProcess
{
    public class TaskConfiguration : TaskConfigurationBase
    {
        private static class TaskConfigurationConstants
        {
            public const string ProcessID = "ProcessID";
        }

        private long _processID;
        private bool _removeFromAllProcesses;

        public long ProcessID
        {
            get => _processID;
            set => SetField(ref _processID, value);
        }
        public bool RemoveFromAllProcesses
        {
            get => _removeFromAllProcesses;
            set => SetField(ref _removeFromAllProcesses, value);
        }

        protected override void ConvertFromStudioTaskConfigurationOverride(ITaskConfigurationSerializationContext ctx, ITaskConfiguration configuration)
        {
            Guard.VerifyArgumentNotNull(configuration, nameof(configuration));
            
            // A missing key leaves both properties unchanged.
            if (configuration.TryGetValue(TaskConfigurationConstants.ProcessID, out IItemID processID))
            {
                // Both values come from one item ID: its number, and whether it is the all marker.
                ProcessID = processID.ID;
                RemoveFromAllProcesses = processID.IsAll;
            }
        }

        protected override void ConvertToStudioTaskConfigurationOverride(ITaskConfigurationSerializationContext ctx, ITaskConfiguration configuration)
        {
            Guard.VerifyArgumentNotNull(ctx, nameof(ctx));
            Guard.VerifyArgumentNotNull(configuration, nameof(configuration));

            // The all marker takes priority over ProcessID. With the flag off and ProcessID at 0,
            // no key is written, so reading back leaves both properties as they were.
            if (RemoveFromAllProcesses)
            {
                configuration.Set(TaskConfigurationConstants.ProcessID, ctx.ItemID.All);
            }
            else if (ProcessID != 0)
            {
                configuration.Set(TaskConfigurationConstants.ProcessID, ctx.ItemID.Create(IDType.WFApprovalProcess, ProcessID));
            }
        }
    }
}
