/*
 * Stores an approval process ID, an approval status, a real-name option and a target property name
 * for a task, and maps them to and from Studio ITaskConfiguration keys. Reading copies each key
 * that is present into its property, and Status falls back to Approved when its key is missing.
 * Writing always saves Status and UseRealName. It saves ProcessID only when it is non-zero and
 * PropertyName only when it is not blank.
 */
using System;
using Meldanix.Workflow.Configuration;
using Meldanix.Workflow.Shared;
using Meldanix.Workflow.Shared.WAM;
using Meldanix.Workflow.Tasks;

namespace Meldanix.Workflow.Tasks.WAM.Actions.SetPropertyToApprovalUsers {
    /// <summary>
    /// Configuration class for Set User Names Into Keyword task
    /// </summary>
    public class TaskConfiguration : TaskConfigurationBase {
        /// <summary>
        /// These key names must match between ConvertFrom and ConvertTo, or a saved value will not
        /// be found on the next read.
        /// </summary>
        private static class TaskConfigurationConstants {
            public const string ProcessID = "ProcessID";
            public const string Status = "Status";
            public const string UseRealName = "UseRealName";
            public const string PropertyName = "PropertyName";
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
        /// Use real name
        /// </summary>
        public bool UseRealName {
            get { return _useRealName; }
            set {
                SetField(ref _useRealName, value);
            }
        }
        private bool _useRealName;

        /// <summary>
        /// Property Name
        /// </summary>
        public string PropertyName {
            get { return _propertyName; }
            set {
                SetField(ref _propertyName, value);
            }
        }
        private string _propertyName;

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

            string propertyName;
            if (configuration.TryGetValue(TaskConfigurationConstants.PropertyName, out propertyName)) {
                PropertyName = propertyName;
            }

            long statusVal;
            // Status is kept as a long and cast back to the enum, the reverse of the (long) cast
            // in the write method.
            if (configuration.TryGetValue(TaskConfigurationConstants.Status, out statusVal))
            {
                Status = (ApprovalStatusType)statusVal;
            }
            else // Default behavior when not set
            {
                // Unlike the other keys here, a missing Status does not keep the current value; it
                // forces Approved.
                Status = ApprovalStatusType.Approved;
            }

            bool useRealName;
            if (configuration.TryGetValue(TaskConfigurationConstants.UseRealName, out useRealName))
            {
                 // If the key is absent, UseRealName is left unchanged, which is false on a new
                 // instance.
                 UseRealName = useRealName;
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

            if (ProcessID != 0) {
                // A non-zero ID is saved as a WFApprovalProcess item ID. Zero means no process and
                // is left out.
                configuration.Set(TaskConfigurationConstants.ProcessID, ctx.ItemID.Create(IDType.WFApprovalProcess, ProcessID));
            }

            // A null or whitespace name is not saved, so on the next read PropertyName keeps its
            // current value.
            if (!string.IsNullOrWhiteSpace(PropertyName)) {
                configuration.Set(TaskConfigurationConstants.PropertyName, PropertyName);
            }

            // Both keys are written every time, so a configuration saved by this method always has
            // a Status, and the Approved fallback applies only to configurations that lack the
            // key.
            configuration.Set(TaskConfigurationConstants.Status, (long)Status);
            configuration.Set(TaskConfigurationConstants.UseRealName, UseRealName);       
        }
    }
}
