/*
 * Holds the settings for a reminder-notification task and converts them to and from the Studio
 * ITaskConfiguration key/value store. The two address options are packed as bits of one long under
 * the Flags key through FlagUtility. The sender address is stored as a string. The lifecycle ID
 * and the queue ID are stored as IItemIDs typed WFLifeCycle and WFQueue. Reading changes a
 * property only when its key is present. Writing always stores Flags, but leaves out a blank
 * address and any ID of zero, so zero and blank act as "not set".
 */
using System;
using Meldanix.Workflow.Configuration;
using Meldanix.Workflow.Shared;
using Meldanix.Workflow.Tasks;

namespace Meldanix.Workflow.Tasks.WAM.Actions.SendReminderNotifications {
    /// <summary>
    /// Configuration class for Notify Approval User task
    /// </summary>
    public class TaskConfiguration : TaskConfigurationBase {
        /// <summary>
        /// These key names are shared by the read and write methods, so renaming one on only one
        /// side would stop saved values from round-tripping.
        /// </summary>
        private static class TaskConfigurationConstants {
            public const string Flags = "Flags";
            public const string SenderAddress = "SenderAddress";
            public const string LifeCycleID = "LifeCycleID";
            public const string QueueID = "QueueID";
        }

        /// <summary>
        /// Default constructor
        /// </summary>
        public TaskConfiguration() { }


        /// <summary>
        /// Whether or not to use the specified sender email address
        /// </summary>
        public bool UseSpecifiedAddress {
            get { return _useSpecifiedAddress; }
            set {
                SetField(ref _useSpecifiedAddress, value);
            }
        }
        private bool _useSpecifiedAddress;

        /// <summary>
        /// Whether or not to use the sender's email address
        /// </summary>
        public bool UseUsersAddress {
            get { return _useUsersAddress; }
            set {
                SetField(ref _useUsersAddress, value);
            }
        }
        private bool _useUsersAddress;

        /// <summary>
        /// Sender email address
        /// </summary>
        public string SenderAddress {
            get { return _senderAddress; }
            set {
                SetField(ref _senderAddress, value);
            }
        }
        private string _senderAddress;

        /// <summary>
        /// LifeCycle ID
        /// </summary>
        public long LifeCycleID {
            get { return _lifeCycleId; }
            set {
                SetField(ref _lifeCycleId, value);
            }
        }
        private long _lifeCycleId;

        /// <summary>
        /// Queue ID
        /// </summary>
        public long QueueID {
            get { return _queueId; }
            set {
                SetField(ref _queueId, value);
            }
        }
        private long _queueId;

        /// <summary>
        /// Convert from ITaskConfiguration retrieved from Studio
        /// </summary>
        /// <param name="ctx">Task configuration serialization context</param>
        /// <param name="configuration">Task configuration instance</param>
        protected override void ConvertFromStudioTaskConfigurationOverride(ITaskConfigurationSerializationContext ctx, ITaskConfiguration configuration) {
            Guard.VerifyArgumentNotNull(configuration, "configuration");

            long flags;
            // A bit that is set turns its option on, but a cleared bit never sets an option to
            // false. For example, flags with only the UsersAddress bit set make UseUsersAddress
            // true and leave UseSpecifiedAddress at its current value.
            if (configuration.TryGetValue(TaskConfigurationConstants.Flags, out flags)) {
                if (FlagUtility.IsFlagSet(flags, SendNotificationFlags.UseSpecifiedAddress)) {
                    UseSpecifiedAddress = true;
                }
                if (FlagUtility.IsFlagSet(flags, SendNotificationFlags.UsersAddress)) {
                    UseUsersAddress = true;
                }
            }

            string senderAddress;
            if (configuration.TryGetValue(TaskConfigurationConstants.SenderAddress, out senderAddress)) {
                SenderAddress = senderAddress;
            }

            IItemID lifeCycleID;
            if (configuration.TryGetValue(TaskConfigurationConstants.LifeCycleID, out lifeCycleID)) {
                // Only the numeric part of the IItemID is kept; the write method attaches the
                // WFLifeCycle type again.
                LifeCycleID = lifeCycleID.ID;
            }

            IItemID queueID;
            if (configuration.TryGetValue(TaskConfigurationConstants.QueueID, out queueID)) {
                QueueID = queueID.ID;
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

            // Flags starts at zero and is always written, even when both options are false, so any
            // configuration saved here carries the Flags key.
            long flags = 0;
            flags = FlagUtility.SetFlag(flags, SendNotificationFlags.UseSpecifiedAddress, UseSpecifiedAddress);
            flags = FlagUtility.SetFlag(flags, SendNotificationFlags.UsersAddress, UseUsersAddress);
            configuration.Set(TaskConfigurationConstants.Flags, flags);

            // A null, empty or whitespace-only address is not saved. On the next read the key is
            // then absent, and SenderAddress keeps its current value.
            if (!string.IsNullOrWhiteSpace(SenderAddress)) {
                configuration.Set(TaskConfigurationConstants.SenderAddress, SenderAddress);
            }

            // A LifeCycleID of zero is taken to mean none was chosen, so the key is left out
            // rather than saved as an ID of zero.
            if (LifeCycleID != 0) {
                configuration.Set(TaskConfigurationConstants.LifeCycleID, ctx.ItemID.Create(IDType.WFLifeCycle, LifeCycleID));
            }

            // The queue follows the same rule: zero is not written, and any other value is wrapped
            // as a WFQueue item ID.
            if (QueueID != 0) {
                configuration.Set(TaskConfigurationConstants.QueueID, ctx.ItemID.Create(IDType.WFQueue, QueueID));
            }

        }
    }
}
