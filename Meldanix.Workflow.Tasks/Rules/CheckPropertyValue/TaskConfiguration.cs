using FenteLor;
using Meldanix.Workflow.Configuration;
using Meldanix.Workflow.DatabaseFlags;
using Meldanix.Workflow.Shared;
using Guard = Meldanix.Workflow.Shared.Guard;

namespace Meldanix.Workflow.Tasks.Rules.CheckPropertyValue
{
    /// <summary>
    ///  The type specific task configurations for CheckPropertyValue
    /// </summary>
    public class TaskConfiguration : TaskConfigurationBase
    {
        private string _propertyName;
        private bool _ignoreCase;
        private OperatorType _operator;
        private long _keywordTypeId;
        private string[] _constantValues;

        /// <summary>Gets or sets name of the property to query</summary>
        public string PropertyName
        {
            get => _propertyName;
            set => SetField(ref _propertyName, value);
        }

        /// <summary>Gets or sets the <see cref="P:OperatorType">comparison operator</see> to use</summary>
        public OperatorType Operator
        {
            get => _operator;
            set => SetField(ref _operator, value);
        }

        /// <summary><c>true</c> if comparison should ignore case</summary>
        public bool IgnoreCase
        {
            get => _ignoreCase;
            set => SetField(ref _ignoreCase, value);
        }

        /// <summary>Gets or sets a value indicating the item id of the keyword type for comparison</summary>
        public long KeywordTypeID
        {
            get => _keywordTypeId;
            set => SetField(ref _keywordTypeId, value);
        }

        /// <summary>Gets or sets an sequence of constant values to compare</summary>
        public string[] ConstantValues
        {
            get => _constantValues;
            set => SetField(ref _constantValues, value);
        }

        /// <summary>Read the task type specific configuration from the back end server configuration format</summary>
        /// <param name="ctx">Configuration serialization context (if one is available)</param>
        /// <param name="reader">The reader of configuration from the back end data format</param>
        protected override void ReadOverride(ITaskConfigurationSerializationContext ctx, ITaskTypeConfigurationReader reader)
        {
            Guard.VerifyArgumentNotNull(reader, nameof(reader));

            // Operator and the case flag live in fixed rule table columns rather than named keys,
            // so they need the internal reader.
            ITaskTypeConfigurationInternalReader backendReader = GetReaderAs<ITaskTypeConfigurationInternalReader>(reader);

            Operator = (OperatorType) backendReader.ReadColumn<long>(ruletable.Columns.KEYOPERATOR);
            PropertyName = reader.Get(TaskConfigurationConstants.PropertyName, string.Empty);

            // The case-insensitive bit is kept inside the NOTETYPENUM column value, not in a
            // column of its own.
            long flags = backendReader.ReadColumn<long>(ruletable.Columns.NOTETYPENUM);
            IgnoreCase = flags.IsFlagSet(RuleTableFlags.PropCaseInsensitive);

            KeywordTypeID = reader.Get("KeyTypeNum", 0L);

            // Values are stored as ConstantVal1..ConstantValN with N in Count. For example Count 2
            // reads ConstantVal1 and ConstantVal2 into indexes 0 and 1, and a missing entry
            // becomes an empty string.
            long count = reader.Get("Count", 0L);
            string[] values = new string[count];
            for (int i = 0; i < count; i++)
            {
                string valueKey = string.Format("ConstantVal{0}", i + 1);
                values[i] = reader.Get(valueKey, string.Empty);
            }

            ConstantValues = values;
        }

        /// <summary>Write the task type specific configuration to the back end server configuration format</summary>
        /// <param name="ctx">Configuration serialization context (if one is available)</param>
        /// <param name="writer">The writer for configuration in the back end data format</param>
        protected override void WriteOverride(ITaskConfigurationSerializationContext ctx, ITaskTypeConfigurationWriter writer)
        {
            Guard.VerifyArgumentNotNull(writer, nameof(writer));
            ITaskTypeConfigurationInternalWriter backendWriter = GetWriterAs<ITaskTypeConfigurationInternalWriter>(writer);

            // Flags start from zero, so any other bits in NOTETYPENUM are cleared on write.
            long flags = 0L;
            flags = flags.SetFlag(RuleTableFlags.PropCaseInsensitive, IgnoreCase);
            backendWriter.WriteColumn(ruletable.Columns.NOTETYPENUM, flags);

            backendWriter.WriteColumn(ruletable.Columns.KEYOPERATOR, (long) Operator);
            writer.Set(TaskConfigurationConstants.PropertyName, PropertyName ?? string.Empty);
            // Zero means no keyword type, and then KeyTypeNum is not written, so it reads back as
            // 0.
            if (KeywordTypeID != 0)
            {
                writer.Set("KeyTypeNum", KeywordTypeID);
            }

            // A null array is written as Count 0, so it reads back as an empty array, not null.
            string[] values = ConstantValues ?? new string[] { };
            for (int i = 0; i < values.Length; i++)
            {
                string valueKey = string.Format("ConstantVal{0}", i + 1);
                writer.Set(valueKey, values[i]);
            }

            writer.Set("Count", (long) values.Length);
        }

        /// <summary>Converts the studio task configuration into the task type specific configuration</summary>
        /// <param name="ctx">Configuration serialization context (if one is available)</param>
        /// <param name="configuration">The configuration to convert. This will never be <c>null</c></param>
        protected override void ConvertFromStudioTaskConfigurationOverride(ITaskConfigurationSerializationContext ctx, ITaskConfiguration configuration)
        {
            Guard.VerifyArgumentNotNull(configuration, nameof(configuration));

            if (configuration.TryGetValue(TaskConfigurationConstants.PropertyName, out string propertyName))
            {
                PropertyName = propertyName;
            }

            if (configuration.TryGetValue(TaskConfigurationConstants.IgnoreCase, out bool ignoreCase))
            {
                IgnoreCase = ignoreCase;
            }

            if (configuration.TryGetValue(TaskConfigurationConstants.Operator, out long operatorValue))
            {
                Operator = (OperatorType) operatorValue;
            }

            // A None item ID leaves KeywordTypeID unchanged; the reverse conversion writes None
            // for 0.
            if (configuration.TryGetValue(TaskConfigurationConstants.KeywordTypeId, out IItemID keyword) && (false == keyword.IsNone))
            {
                KeywordTypeID = keyword.ID;
            }

            if (configuration.TryGetValue(TaskConfigurationConstants.ConstValues, out string[] values))
            {
                ConstantValues = values;
            }
        }

        /// <summary>Converts the task type specific configuration into the studio task configuration</summary>
        /// <param name="ctx">Configuration serialization context (if one is available)</param>
        /// <param name="configuration">The configuration to populate converting into. This will never be <c>null</c></param>
        protected override void ConvertToStudioTaskConfigurationOverride(ITaskConfigurationSerializationContext ctx, ITaskConfiguration configuration)
        {
            Guard.VerifyArgumentNotNull(ctx, nameof(ctx));
            Guard.VerifyArgumentNotNull(configuration, nameof(configuration));

            // A null name is left out here, while write stores an empty string for it.
            if (PropertyName != null)
            {
                configuration.Set(TaskConfigurationConstants.PropertyName, PropertyName);
            }

            configuration.Set(TaskConfigurationConstants.IgnoreCase, IgnoreCase);
            configuration.Set(TaskConfigurationConstants.Operator, (long) Operator);

            // 0 is passed to the design tool as the None item ID instead of a keyword type ID of
            // 0.
            if (KeywordTypeID != 0)
            {
                configuration.Set(TaskConfigurationConstants.KeywordTypeId, ctx.ItemID.Create(IDType.KeywordType, KeywordTypeID));
            }
            else
            {
                configuration.Set(TaskConfigurationConstants.KeywordTypeId, ctx.ItemID.None);
            }

            if (ConstantValues != null)
            {
                configuration.Set(TaskConfigurationConstants.ConstValues, ConstantValues);
            }
        }

        private static class TaskConfigurationConstants
        {
            public const string PropertyName = "PropertyName";
            public const string IgnoreCase = "IgnoreCase";
            public const string Operator = "Operator";
            public const string KeywordTypeId = "KeywordTypeId";
            public const string ConstValues = "ConstValues";
        }
    }
}
