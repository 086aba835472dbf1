using System;
using Meldanix.Workflow.Configuration;
using Meldanix.Workflow.Shared;
using Meldanix.Workflow.Tasks;

namespace Meldanix.Workflow.Tasks.WAM.Actions.SendItemToPreviousApprovalLevel {
    /// <summary>
    /// Configuration class for Send Item To Previous Approval Level task
    /// </summary>
    public class TaskConfiguration : TaskConfigurationBase {
        /// <summary>
        /// This key name must match the stored configuration.
        /// </summary>
        private static class TaskConfigurationConstants {
            public const string ProcessID = "ProcessID";
        }

        /// <summary>
        /// Default constructor
        /// </summary>
        public TaskConfiguration() { }

        /// <summary>
        /// Process ID
        /// </summary>
        public long ProcessID {
            get { return _processID; }
            set {
                SetField(ref _processID, value);
            }
        }
        private long _processID;

        /// <summary>
        /// Convert from ITaskConfiguration retrieved from Studio
        /// </summary>
        /// <param name="ctx">Task configuration serialization context</param>
        /// <param name="configuration">Task configuration instance</param>
        protected override void ConvertFromStudioTaskConfigurationOverride(ITaskConfigurationSerializationContext ctx, ITaskConfiguration configuration) {
            Guard.VerifyArgumentNotNull(configuration, "configuration");

            IItemID processID;
            if (configuration.TryGetValue(TaskConfigurationConstants.ProcessID, out processID)) {
                ProcessID = processID.ID;
            }
        }

        /// <summary>
        /// Convert to ITaskConfiguration that will be saved in Studio
        /// </summary>
        /// <param name="ctx">Task configuration serialization context</param>
        /// <param name="configuration">Task configuration instance</param>
        protected override void ConvertToStudioTaskConfigurationOverride(ITaskConfigurationSerializationContext ctx, ITaskConfiguration configuration) {
            Guard.VerifyArgumentNotNull(ctx, "ctx");
            Guard.VerifyArgumentNotNull(configuration, "configuration");

            // A ProcessID of 0 is treated as unset and not saved, so it reloads as 0.
            if (ProcessID != 0) {
                configuration.Set(TaskConfigurationConstants.ProcessID, ctx.ItemID.Create(IDType.WFApprovalProcess, ProcessID));
            }
        }
    }
}
