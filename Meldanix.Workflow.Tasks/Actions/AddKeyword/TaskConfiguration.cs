using Meldanix.Workflow.Configuration;
using Meldanix.Workflow.Shared;
using Schema = FenteLor;

namespace Meldanix.Workflow.Tasks.Actions.AddKeyword
{
    /// <summary>
    /// The configuration for a "Add Keyword" task type.
    /// </summary>
    public class TaskConfiguration : TaskConfigurationBase
    {
        /// <summary>
        /// Private class for constants related to task configuration.
        /// </summary>
        private static class TaskConfigurationConstants
        {
            /// <summary>
            /// "NewValueSource" is the designer key for AddType; the stored format has no key for
            /// it and derives the mode from flags and "UseSystemValue".
            /// </summary>
            public const string KeywordTypeID = "KeywordTypeID";
            public const string CurrencyFormatID = "CurrencyFormatID";
            public const string KeywordValue = "KeywordValue";
            public const string AddType = "NewValueSource";
            public const string SystemValue = "SystemValue";
        }

        /// <summary>
        /// The kind of value to add.
        /// </summary>
        public enum AddTypeEnum
        {
            /// <summary>
            /// The current task is not initialized with an add-value type.
            /// </summary>
            None = 0,

            /// <summary>
            /// Specific value.
            /// </summary>
            SpecificValue = 1,

            /// <summary>
            /// System value.
            /// </summary>
            SystemValue = 2,

            /// <summary>
            /// Date and time.
            /// </summary>
            Timestamp = 3,
            Set = 4,
            System = SystemValue,
            // The execution's name of the time stamp: the data source's current date and time.
            Current_DateTime = Timestamp,
        }

        /// <summary>
        /// Task value types.
        /// </summary>
        public enum SystemValueEnum
        {
            /// <summary>
            /// Indicates no value.
            /// </summary>
            None = 0,

            /// <summary>
            /// User ID.
            /// </summary>
            UserID = 1,

            /// <summary>
            /// User name.
            /// </summary>
            UserName = 2,

            /// <summary>
            /// User real name.
            /// </summary>
            UserRealName = 3,
            UserFullName = UserRealName
        }

        private long _keywordTypeID;
        private long _currencyFormatID;
        private AddTypeEnum _addType;
        private string _keywordValue;
        private SystemValueEnum _systemValue;

        /// <summary>
        /// Constructor.
        /// </summary>
        public TaskConfiguration()
        {
        }

        /// <summary>
        /// Gets or sets the keyword type ID of the keyword that is modified
        /// by this task.
        /// </summary>
        public long KeywordTypeID
        {
            get => _keywordTypeID;
            set => SetField(ref _keywordTypeID, value);
        }

        /// <summary>
        /// Gets or sets the currency format ID.
        /// </summary>
        public long CurrencyFormatID
        {
            get => _currencyFormatID;
            set => SetField(ref _currencyFormatID, value);
        }

        /// <summary>
        /// Gets or sets the keyword value.
        /// </summary>
        public string KeywordValue
        {
            get => _keywordValue;
            set => SetField(ref _keywordValue, value);
        }

        /// <summary>
        /// Gets or sets the way to determine the value to add-value to.
        /// </summary>
        public AddTypeEnum AddType
        {
            get => _addType;
            set => SetField(ref _addType, value);
        }

        /// <summary>
        /// Gets or sets the way to determine the value to add-value to when
        /// <see cref="AddType" /> is <see cref="AddTypeEnum.SystemValue" />.
        /// </summary>
        public SystemValueEnum SystemValue
        {
            get => _systemValue;
            set => SetField(ref _systemValue, value);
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
            var internalReader = GetReaderAs<ITaskTypeConfigurationInternalReader>(reader);

            // A column value of 0 means no keyword type and leaves the current one in place.
            long keywordTypeID =
                internalReader.ReadColumn<long>(Schema.action.Columns.KEYTYPENUM);
            if (keywordTypeID != 0)
            {
                KeywordTypeID = keywordTypeID;
            }
            KeywordValue = internalReader.ReadColumn<string>(Schema.action.Columns.KEYVALUECHAR) ?? string.Empty;

            long currencyFormatID;
            // Only positive values are taken; 0 or negative leaves the current format.
            if (reader.TryGetValue("CurrencyFormat", out currencyFormatID)
                && currencyFormatID > 0)
            {
                CurrencyFormatID = currencyFormatID;
            }

            long flags = internalReader.ReadColumn<long>(Schema.action.Columns.FLAGS);
            // The timestamp flag is checked first, so if both the flag and "UseSystemValue" are
            // set, Timestamp wins.
            if (FlagUtility.IsFlagSet(flags, DatabaseFlags.ActionFlags.UseCurrentDate))
            {
                AddType = AddTypeEnum.Timestamp;
            }
            else if (reader.TryGetValue("UseSystemValue", out bool useSystemValue)
                     && useSystemValue)
            {
                AddType = AddTypeEnum.SystemValue;
                long systemValue;
                // A missing or non-positive value leaves SystemValue as it was, even though the
                // mode is switched to SystemValue.
                if (reader.TryGetValue("SystemValue", out systemValue)
                    && systemValue > 0)
                {
                    SystemValue = (SystemValueEnum)systemValue;
                }
            }
            else
            {
                // With neither marker present the mode is SpecificValue; this read never produces
                // None.
                AddType = AddTypeEnum.SpecificValue;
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
            var internalWriter = GetWriterAs<ITaskTypeConfigurationInternalWriter>(writer);

            if (KeywordTypeID != 0)
            {
                internalWriter.WriteColumn(
                    Schema.action.Columns.KEYTYPENUM,
                    KeywordTypeID);
            }
            if (CurrencyFormatID != 0)
            {
                writer.Set("CurrencyFormat", CurrencyFormatID);
            }
            internalWriter.WriteColumn(Schema.action.Columns.KEYVALUECHAR, KeywordValue ?? string.Empty);

            // Only the UseCurrentDate bit is set; any other flag bits in the column are
            // overwritten with 0.
            long flags = 0;
            flags = FlagUtility.SetFlag(
                flags,
                DatabaseFlags.ActionFlags.UseCurrentDate,
                AddType == AddTypeEnum.Timestamp);

            internalWriter.WriteColumn(Schema.action.Columns.FLAGS, flags);

            writer.Set(
                "UseSystemValue",
                AddType == AddTypeEnum.SystemValue);
            // Written for every mode, so a SystemValue chosen earlier is stored even when
            // UseSystemValue is false.
            writer.Set("SystemValue", (long)SystemValue);
        }

        /// <summary>
        /// Converts a Studio task configuration to a Workflow.Client configuration.
        /// </summary>
        /// <param name="ctx">The serialization context.</param>
        /// <param name="configuration">The configuration to read from.</param>
        protected override void ConvertFromStudioTaskConfigurationOverride(
            ITaskConfigurationSerializationContext ctx,
            ITaskConfiguration configuration)
        {
            Guard.VerifyArgumentNotNull(configuration, nameof(configuration));

            IItemID keywordTypeID;
            if (configuration.TryGetValue("KeywordTypeID", out keywordTypeID))
            {
                // Fields are assigned directly here, bypassing the setters and any change handling
                // SetField performs.
                _keywordTypeID = keywordTypeID.ID;
            }

            IItemID currencyFormatID;
            if (configuration.TryGetValue(
                    "CurrencyFormatID",
                    out currencyFormatID))
            {
                _currencyFormatID = currencyFormatID.ID;
            }

            long addType;
            if (configuration.TryGetValue("NewValueSource", out addType))
            {
                _addType = (AddTypeEnum)addType;
            }
            else
            {
                _addType = AddTypeEnum.None;
            }

            string keywordValue;
            if (configuration.TryGetValue("KeywordValue", out keywordValue))
            {
                _keywordValue = keywordValue;
            }

            long systemValue;
            if (configuration.TryGetValue("SystemValue", out systemValue))
            {
                _systemValue = (SystemValueEnum)systemValue;
            }
            else
            {
                _systemValue = SystemValueEnum.None;
            }
        }

        /// <summary>
        /// Converts the Workflow.Client configuration to a Studio task configuration.
        /// </summary>
        /// <param name="ctx">The serialization context.</param>
        /// <param name="configuration">The configuration to write to.</param>
        protected override void ConvertToStudioTaskConfigurationOverride(
            ITaskConfigurationSerializationContext ctx,
            ITaskConfiguration configuration)
        {
            Guard.VerifyArgumentNotNull(ctx, nameof(ctx));
            Guard.VerifyArgumentNotNull(configuration, nameof(configuration));

            // The keyword type is always written, even when it is 0.
            configuration.Set(
                "KeywordTypeID",
                ctx.ItemID.Create(IDType.KeywordType, _keywordTypeID));

            configuration.Set("NewValueSource", (long)_addType);
            configuration.Set("SystemValue", (long)_systemValue);

            // A null value is skipped, but an empty string is written, unlike the whitespace
            // checks used elsewhere.
            if (_keywordValue != null)
            {
                configuration.Set("KeywordValue", _keywordValue);
            }

            if (_currencyFormatID != 0)
            {
                configuration.Set(
                    "CurrencyFormatID",
                    ctx.ItemID.Create(IDType.CurrencyFormat, _currencyFormatID));
            }
        }
    }
}
