/*
 * Holds an approval process ID and a custom log text for a custom log entry action, and converts
 * them to and from a key-value task configuration; on read, missing keys leave the properties
 * unchanged.
 */
using Meldanix.Workflow.Configuration;
using Meldanix.Workflow.Shared;

namespace Meldanix.Workflow.Tasks.WAM.Actions.CustomApprovalLogEntry
{
    public class TaskConfiguration : TaskConfigurationBase
    {
        private static class TaskConfigurationConstants
        {
            public const string ProcessID = "ProcessID";
            public const string CustomLogText = "CustomLogText";
        }

        private long _prpcessID;
        private string _customLogText;

        public long ProcessID
        {
            get => _prpcessID;
            set => SetField(ref _prpcessID, value);
        }
        public string CustomLogText
        {
            get => _customLogText;
            set => SetField(ref _customLogText, value);
        }

        protected override void ConvertFromStudioTaskConfigurationOverride(ITaskConfigurationSerializationContext ctx, ITaskConfiguration configuration)
        {
            Guard.VerifyArgumentNotNull(configuration, nameof(configuration));
            
            // Only the item number is kept; the approval-process ID type is restored on write.
            if (configuration.TryGetValue(TaskConfigurationConstants.ProcessID, out IItemID processID)) {
                ProcessID = processID.ID;
            }
            if(configuration.TryGetValue(TaskConfigurationConstants.CustomLogText, out string customLogText)) {
                CustomLogText = customLogText;
            }
        }

        protected override void ConvertToStudioTaskConfigurationOverride(ITaskConfigurationSerializationContext ctx, ITaskConfiguration configuration)
        {
            Guard.VerifyArgumentNotNull(ctx, nameof(ctx));
            Guard.VerifyArgumentNotNull(configuration, nameof(configuration));

            // 0 stands for no process and omits the key, so a fresh instance reading it back keeps
            // ProcessID at 0.
            if (ProcessID != 0)
            {
                configuration.Set(TaskConfigurationConstants.ProcessID, ctx.ItemID.Create(IDType.WFApprovalProcess, ProcessID));
            }
            // Null, empty or whitespace-only text is not written; for example "  " is dropped, and
            // reading back leaves CustomLogText as it was.
            if(!string.IsNullOrWhiteSpace(CustomLogText))
            {
                configuration.Set(TaskConfigurationConstants.CustomLogText, CustomLogText);
            }
        }
    }
}
