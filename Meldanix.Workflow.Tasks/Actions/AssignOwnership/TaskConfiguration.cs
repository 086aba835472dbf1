using Meldanix.Workflow.Configuration;
using Meldanix.Workflow.Shared;

namespace Meldanix.Workflow.Tasks.Actions.AssignOwnership
{
    /// <summary>
    /// The configuration for a "Assign ownership" task type.
    /// </summary>
    public class TaskConfiguration : TaskConfigurationBase
    {
        /// <summary>
        /// Task configuration constants.
        /// </summary>
        private static class TaskConfigurationConstants
        {
            /// <summary>
            /// Only the Studio key names are listed; reading and writing use the same literals,
            /// including "GetOwnerFrom" for SetOwnershipTo.
            /// </summary>
            public const string QueueID = "QueueID";
            public const string GetOwnerFrom = "GetOwnerFrom";
            public const string UserID = "UserID";
            public const string OtherQueueID = "OtherQueueID";
            public const string KeywordTypeID = "KeywordTypeID";
            public const string PropertyName = "PropertyName";
        }
        
        /// <summary>
        /// Indicates who will be assigned ownership.
        /// </summary>
        public enum SetOwnershipToEnum : long
        {
            /// <summary>
            /// The selected user.
            /// </summary>
            SelectedUser,
            /// <summary>
            /// A property value.
            /// </summary>
            Property,
            /// <summary>
            /// A keyword value.
            /// </summary>
            Keyword,
            /// <summary>
            /// The current user.
            /// </summary>
            CurrentUser,
            /// <summary>
            /// The owner of the item in a specified queue.
            /// </summary>
            OwnerInSpecQueue,
            // The names the assign ownership action reads these choices under.
            SpecificUser = SelectedUser,
            WorkItemProperty = Property,
            WorkItemKeyword = Keyword,
            AnotherQueue = OwnerInSpecQueue,
        }

        private SetOwnershipToEnum _setOwnershipTo;
        private long _queueID;
        private long _userID;
        private long _otherQueueID;
        private long _keywordTypeID;
        private string _propertyName;

        /// <summary>
        /// Constructor.
        /// </summary>
        public TaskConfiguration()
        {
        }

        /// <summary>
        /// Gets or sets the SetOwnershipTo enum which indicates who will be assigned ownership.
        /// </summary>
        public SetOwnershipToEnum SetOwnershipTo
        {
            get => _setOwnershipTo;
            set => SetField(ref _setOwnershipTo, value);
        }

        /// <summary>
        /// Gets or sets the queue ID.
        /// </summary>
        public long QueueID
        {
            get => _queueID;
            set => SetField(ref _queueID, value);
        }

        /// <summary>
        /// Gets or sets the ID of the user that will be assigned ownership.
        /// </summary>
        public long UserID
        {
            get => _userID;
            set => SetField(ref _userID, value);
        }

        /// <summary>
        /// Gets or sets the ID of the user in the specified queue that will be assigned ownership.
        /// </summary>
        public long OtherQueueID
        {
            get => _otherQueueID;
            set => SetField(ref _otherQueueID, value);
        }

        /// <summary>
        /// Gets or sets the ID of the keyword that will be assigned ownership.
        /// </summary>
        public long KeywordTypeID
        {
            get => _keywordTypeID;
            set => SetField(ref _keywordTypeID, value);
        }

        /// <summary>
        /// Gets or sets the name of the property that will be assigned ownership.
        /// </summary>
        public string PropertyName
        {
            get => _propertyName;
            set => SetField(ref _propertyName, value);
        }

        /// <summary>
        /// Reads the configuration from the task reader.
        /// </summary>
        /// <param name="ctx">The serialization context.</param>
        /// <param name="reader">The reader.</param>
        protected override void ReadOverride(
            ITaskConfigurationSerializationContext ctx,
            ITaskTypeConfigurationReader reader)
        {
            Guard.VerifyArgumentNotNull(reader, nameof(reader));

            // A missing key leaves SetOwnershipTo at its current value, which is SelectedUser (0)
            // on a new instance.
            if (reader.TryGetValue("GetOwnerFrom", out long getOwnerFrom))
            {
                SetOwnershipTo = (SetOwnershipToEnum)getOwnerFrom;
            }

            if (reader.TryGetValue("QueueID", out IItemID queueID))
            {
                QueueID = queueID.ID;
            }

            // Only the setting that belongs to the chosen source is read; the others keep their
            // earlier values. CurrentUser needs nothing beyond the queue.
            switch(SetOwnershipTo)
            {
                case SetOwnershipToEnum.Property:
                    if (reader.TryGetValue("PropertyName", out string propertyName))
                    {
                        PropertyName = propertyName;
                    }
                    break;

                case SetOwnershipToEnum.Keyword:
                    if (reader.TryGetValue("KeywordTypeID",out IItemID keywordTypeID))
                    {
                        KeywordTypeID = keywordTypeID.ID;
                    }
                    break;

                case SetOwnershipToEnum.SelectedUser:
                    if (reader.TryGetValue("UserID", out IItemID userID))
                    {
                        UserID = userID.ID;
                    }
                    break;

                case SetOwnershipToEnum.OwnerInSpecQueue:
                    if (reader.TryGetValue("OtherQueueID", out IItemID otherQueueID))
                    {
                        OtherQueueID = otherQueueID.ID;
                    }
                    break;
            }
        }

        /// <summary>
        /// Writes the configuration to the task writer.
        /// </summary>
        /// <param name="ctx">The serialization context.</param>
        /// <param name="writer">The writer.</param>
        protected override void WriteOverride(
            ITaskConfigurationSerializationContext ctx,
            ITaskTypeConfigurationWriter writer)
        {
            Guard.VerifyArgumentNotNull(writer, nameof(writer));
            
            // Every branch writes the source and the queue; each then adds only the setting that
            // belongs to it.
            switch(SetOwnershipTo)
            {
                case SetOwnershipToEnum.Property:
                    writer.Set("GetOwnerFrom", (long)SetOwnershipTo);

                    writer.Set(
                        "QueueID",
                        IDType.WFQueue,
                        QueueID);
                    // An empty or whitespace property name is not written, while the keyword type,
                    // user and other queue are always written even when 0.
                    if (!string.IsNullOrWhiteSpace(PropertyName))
                    {
                        writer.Set("PropertyName", PropertyName);
                    }
                    break;

                case SetOwnershipToEnum.Keyword:
                    writer.Set("GetOwnerFrom", (long)SetOwnershipTo);

                    writer.Set(
                        "QueueID",
                        IDType.WFQueue,
                        QueueID);
                    writer.Set(
                        "KeywordTypeID",
                        IDType.KeywordType,
                        KeywordTypeID);
                    break;

                case SetOwnershipToEnum.SelectedUser:
                    writer.Set("GetOwnerFrom", (long)SetOwnershipTo);

                    writer.Set(
                        "QueueID",
                        IDType.WFQueue,
                        QueueID);

                    writer.Set(
                        "UserID",
                        IDType.User,
                        UserID);
                    break;

                case SetOwnershipToEnum.OwnerInSpecQueue:
                    writer.Set("GetOwnerFrom", (long)SetOwnershipTo);

                    writer.Set(
                        "QueueID",
                        IDType.WFQueue,
                        QueueID);
                    writer.Set(
                        "OtherQueueID",
                        IDType.WFQueue,
                        OtherQueueID);
                    break;

                // Unknown source values fall through to the CurrentUser path and are written back
                // unchanged, so only the source and queue are stored.
                default:
                case SetOwnershipToEnum.CurrentUser:
                    writer.Set("GetOwnerFrom", (long)SetOwnershipTo);

                    writer.Set(
                        "QueueID",
                        IDType.WFQueue,
                        QueueID);
                    break;
            }
        }
    }
}
