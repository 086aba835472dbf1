/*
 * Holds the six settings of the send-SMS-notification action and moves them to and from the task
 * configuration store. ReadOverride copies each value it finds under its PropertyNames key onto
 * the matching property. WriteOverride writes them back under the same keys, pairing each ID with
 * its IDType. The report service reads two of these keys too, so changing a key in PropertyNames
 * changes it for every reader.
 */
using Meldanix.Common;
using Meldanix.Common.Core.Configuration;
using Meldanix.Workflow;
using Meldanix.Workflow.Configuration;
using Meldanix.Workflow.Tasks;

namespace Meldanix.Core.Workflow.Tasks.Configuration.SMS.Actions.SendSmsNotification
{
    public class Configuration : TaskConfigurationBase
    {
        /// <summary>
        /// A value of 0 means no profile is chosen, and WriteOverride then leaves the profile key
        /// out entirely.
        /// </summary>
        private long _smsProfileId;
        /// <summary>
        /// SMS Profile ID
        /// </summary>
        public long SmsProfileId
        {
            get { return _smsProfileId; }
            set { SetField(ref _smsProfileId, value); }
        }

        /// <summary>
        /// A value of 0 means no notification is chosen, and WriteOverride then writes no
        /// Notification key.
        /// </summary>
        private long _notificationId;
        /// <summary>
        /// Notification ID
        /// </summary>
        public long NotificationId
        {
            get { return _notificationId; }
            set { SetField(ref _notificationId, value); }
        }

        private bool _saveMessageId;
        /// <summary>
        /// Save Message ID
        /// </summary>
        public bool SaveMessageId
        {
            get { return _saveMessageId; }
            set { SetField(ref _saveMessageId, value); }
        }

        private long _keywordTypeId;
        /// <summary>
        /// Keyword Type ID
        /// </summary>
        public long KeywordTypeId
        {
            get { return _keywordTypeId; }
            set { SetField(ref _keywordTypeId, value); }
        }

        /// <summary>
        /// This stays null until it is set or read, and WriteOverride stores null as an empty
        /// string.
        /// </summary>
        private string _propertyNameKey;
        /// <summary>
        /// Property Name Key
        /// </summary>

        public string PropertyNameKey
        {
            get { return _propertyNameKey; }
            set { SetField(ref _propertyNameKey, value); }
        }

        private bool _usePropertyName;
        /// <summary>
        /// Use Property Name
        /// </summary>
        public bool UsePropertyName
        {
            get { return _usePropertyName; }
            set { SetField(ref _usePropertyName, value); }
        }

        /// <summary>
        /// Only keys present in the reader are copied, so an absent key leaves a property as it
        /// was; a fresh instance keeps 0, false or null. ID settings arrive as IItemID, and only
        /// their ID number is kept.
        /// </summary>
        protected override void ReadOverride(ITaskConfigurationSerializationContext ctx, ITaskTypeConfigurationReader reader)
        {
            Guard.VerifyArgumentNotNull(reader, nameof(reader));

            IItemID smsProfileId;
            if (reader.TryGetValue(PropertyNames.SmsProfileId, out smsProfileId))
            {
                SmsProfileId = smsProfileId.ID;
            }

            IItemID notificationId;
            if (reader.TryGetValue(PropertyNames.Notification, out notificationId))
            {
                NotificationId = notificationId.ID;
            }

            bool saveMessageId;
            if (reader.TryGetValue(PropertyNames.SaveMessageId, out saveMessageId))
            {
                SaveMessageId = saveMessageId;
            }

            IItemID keywordTypeId;
            if (reader.TryGetValue(PropertyNames.KeywordTypeId, out keywordTypeId))
            {
                KeywordTypeId = keywordTypeId.ID;
            }

            string propertyNameKey;
            if (reader.TryGetValue(PropertyNames.PropertyNameKey, out propertyNameKey))
            {
                PropertyNameKey = propertyNameKey;
            }

            bool usePropertyName;
            if (reader.TryGetValue(PropertyNames.UsePropertyName, out usePropertyName))
            {
                UsePropertyName = usePropertyName;
            }
        }

        /// <summary>
        /// The profile and notification IDs are written only when they are non-zero, so an unset ID
        /// produces no key. The keyword type ID, the two flags and the name key are always written.
        /// </summary>
        protected override void WriteOverride(ITaskConfigurationSerializationContext ctx, ITaskTypeConfigurationWriter writer)
        {
            Guard.VerifyArgumentNotNull(writer, nameof(writer));

            if (SmsProfileId != 0)
            {
                // The number is paired with IDType.SmsProfile, which gives the IItemID shape that
                // ReadOverride reads back.
                writer.Set(PropertyNames.SmsProfileId, Meldanix.Workflow.IDType.SmsProfile, SmsProfileId);
            }

            if (NotificationId != 0)
            {
                writer.Set(PropertyNames.Notification, Meldanix.Workflow.IDType.Notification, NotificationId);
            }

            writer.Set(PropertyNames.SaveMessageId, SaveMessageId);

            // This is written even when it is 0.
            writer.Set(PropertyNames.KeywordTypeId, Meldanix.Workflow.IDType.KeywordType, KeywordTypeId);

            // A null key goes out as "", so after a round trip the property holds "" rather than
            // null.
            writer.Set(PropertyNames.PropertyNameKey, PropertyNameKey ?? string.Empty);

            writer.Set(PropertyNames.UsePropertyName, UsePropertyName);
        }
    }
}
