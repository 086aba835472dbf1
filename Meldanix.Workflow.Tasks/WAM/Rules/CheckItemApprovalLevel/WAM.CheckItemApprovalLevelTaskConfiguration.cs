using System;
using Meldanix.Workflow.Configuration;
using Meldanix.Workflow.Shared;
using Meldanix.Workflow.Tasks;

namespace Meldanix.Workflow.Tasks.WAM.Rules.CheckItemApprovalLevel {
    /// <summary>
    /// Configuration class for Check Item Approval Level task
    /// </summary>
    public class TaskConfiguration : TaskConfigurationBase {
        /// <summary>
        /// These key names must match the stored configuration.
        /// </summary>
        private static class TaskConfigurationConstants {
            public const string ProcessID = "ProcessID";
            public const string LastLevel = "LastLevel";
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
        /// Last level
        /// </summary>
        public bool LastLevel
        {
            get { return _lastLevel; }
            set
            {
                SetField(ref _lastLevel, value);
            }
        }

        private bool _lastLevel;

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

            bool lastLevel;
            // LastLevel stays false when the key is absent.
            if (configuration.TryGetValue(TaskConfigurationConstants.LastLevel, out lastLevel))
            {
                LastLevel = lastLevel;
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

            // A ProcessID of 0 is treated as unset and skipped. LastLevel is always written, so it
            // round-trips even when false.
            if (ProcessID != 0) {
                configuration.Set(TaskConfigurationConstants.ProcessID, ctx.ItemID.Create(IDType.WFApprovalProcess, ProcessID));
            }

            configuration.Set(TaskConfigurationConstants.LastLevel, LastLevel);
        }
    }
}
