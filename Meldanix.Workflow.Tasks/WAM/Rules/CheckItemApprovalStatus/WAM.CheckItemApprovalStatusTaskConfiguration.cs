using System;
using Meldanix.Workflow.Configuration;
using Meldanix.Workflow.Shared;
using Meldanix.Workflow.Shared.WAM;
using Meldanix.Workflow.Tasks;

namespace Meldanix.Workflow.Tasks.WAM.Rules.CheckItemApprovalStatus {
    /// <summary>
    /// Configuration class for Check Item Approval Status task
    /// </summary>
    public class TaskConfiguration : TaskConfigurationBase {
        /// <summary>
        /// These key names must match the stored configuration.
        /// </summary>
        private static class TaskConfigurationConstants {
            public const string ProcessID = "ProcessID";
            public const string Status = "Status";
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
        /// Status
        /// </summary>
        public ApprovalStatusType Status
        {
            get { return _status; }
            set
            {
                SetField(ref _status, value);
            }
        }

        private ApprovalStatusType _status;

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

            long statusVal;
            if (configuration.TryGetValue(TaskConfigurationConstants.Status, out statusVal))
            {
                // The cast is unchecked, so undefined numeric values pass through as they are.
                Status = (ApprovalStatusType)statusVal;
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

            // ProcessID is saved only when it is non-zero, while Status is always saved, so a
            // round trip keeps Status even when it is 0.
            if (ProcessID != 0) {
                configuration.Set(TaskConfigurationConstants.ProcessID, ctx.ItemID.Create(IDType.WFApprovalProcess, ProcessID));
            }

            configuration.Set(TaskConfigurationConstants.Status, (long)Status);
        }
    }
}
