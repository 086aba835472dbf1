using Meldanix.Workflow.Configuration;
using Meldanix.Workflow.Shared;
using Guard = Meldanix.Workflow.Shared.Guard;
using FenteLor;

namespace Meldanix.Workflow.Tasks.Rules.CheckOwnership
{
    /// <summary>
    /// Configuration for CheckOwnership. -999 on UserID marks that no user is set.
    /// </summary>
    public class TaskConfiguration : TaskConfigurationBase
    {
        private long _lifeCycleID;
        private long _queueID;
        private long _userID;

        /// <summary>
        /// Gets or sets the lifecycle ID
        /// </summary>
        public long LifeCycleID
        {
            get => _lifeCycleID;
            set => SetField(ref _lifeCycleID, value);
        }

        /// <summary>
        /// Gets or sets the queue ID
        /// </summary>
        public long QueueID
        {
            get => _queueID;
            set => SetField(ref _queueID, value);
        }

        /// <summary>
        /// Gets or sets the user ID
        /// </summary>
        public long UserID
        {
            get => _userID;
            set => SetField(ref _userID, value);
        }

        /// <summary>Read the task type specific configuration from the back end server configuration format</summary>
        /// <param name="ctx">Configuration serialization context (if one is available)</param>
        /// <param name="reader">The reader of configuration from the back end data format</param>
        protected override void ReadOverride(ITaskConfigurationSerializationContext ctx, ITaskTypeConfigurationReader reader)
        {
            Guard.VerifyArgumentNotNull(reader, nameof(reader));
            if (reader.TryGetValue("LifeCycleID", out IItemID lifeCycleID))
            {
                LifeCycleID = lifeCycleID.ID;
            }

            if (reader.TryGetValue("QueueID", out IItemID queueID))
            {
                QueueID = queueID.ID;
            }

            if (reader.TryGetValue("UserID", out IItemID userID))
            {
                UserID = userID.ID;
            }
            else
            {
                // With no UserID key, UserID is set to -999 so write leaves the key out again.
                UserID = -999L;
            }
        }

        /// <summary>Write the task type specific configuration to the back end server configuration format</summary>
        /// <param name="ctx">Configuration serialization context (if one is available)</param>
        /// <param name="writer">The writer for configuration in the back end data format</param>
        protected override void WriteOverride(ITaskConfigurationSerializationContext ctx, ITaskTypeConfigurationWriter writer)
        {
            Guard.VerifyArgumentNotNull(writer, nameof(writer));
            // Life cycle and queue are always written, even when their value is 0.
            writer.Set("LifeCycleID", IDType.WFLifeCycle, LifeCycleID);
            writer.Set("QueueID", IDType.WFQueue, QueueID);
            if (UserID != -999)
            {
                writer.Set("UserID", IDType.User, UserID);
            }
        }

        private static class TaskConfigurationConstants
        {
            public const string LifeCycleID = "LifeCycleID";
            public const string QueueID = "QueueID";
            public const string UserID = "UserID";
        }
    }
}
