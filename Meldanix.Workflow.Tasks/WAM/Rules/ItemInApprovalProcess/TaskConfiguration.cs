using System;
using Meldanix.Workflow.Configuration;
using Meldanix.Workflow.Shared;
using Meldanix.Workflow.Tasks;

namespace Meldanix.Workflow.Tasks.WAM.Rules.ItemInApprovalProcess {
    /// <summary>
    /// Configuration class for Check If Document In Approval Process task
    /// </summary>
    public class TaskConfiguration : TaskConfigurationBase {
        /// <summary>
        /// This key name is the stored setting name, so renaming it would orphan previously saved
        /// configurations.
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
        /// Check all processes?
        /// </summary>
        public bool InAnyProcess
        {
            get { return _inAnyProcess; }
            set
            {
                SetField(ref _inAnyProcess, value);
            }
        }

        private bool _inAnyProcess;

        /// <summary>
        /// Convert from ITaskConfiguration retrieved from Studio
        /// </summary>
        /// <param name="ctx">Task configuration serialization context</param>
        /// <param name="configuration">Task configuration instance</param>
        protected override void ConvertFromStudioTaskConfigurationOverride(ITaskConfigurationSerializationContext ctx, ITaskConfiguration configuration) {
            Guard.VerifyArgumentNotNull(configuration, "configuration");

            IItemID processID;
            // Both properties come from the same stored item ID. When the key is absent, both keep
            // their current values.
            if (configuration.TryGetValue(TaskConfigurationConstants.ProcessID, out processID)) {
                ProcessID = processID.ID;
                InAnyProcess = processID.IsAny;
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

            // InAnyProcess takes precedence over ProcessID: when it is set, the Any marker is
            // saved and ProcessID is dropped.
            if (InAnyProcess)
            {
                configuration.Set(TaskConfigurationConstants.ProcessID, ctx.ItemID.Any);
            }
            else if (ProcessID != 0)
            {
                configuration.Set(TaskConfigurationConstants.ProcessID, ctx.ItemID.Create(IDType.WFApprovalProcess, ProcessID));
            }

        }
    }
}
