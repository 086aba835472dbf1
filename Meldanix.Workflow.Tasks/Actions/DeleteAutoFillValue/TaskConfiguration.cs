/*
 * Configures deleting a value from an autofill keyset. KeySetID picks the keyset, and ValueFrom
 * says whether the primary key value is a fixed string, a named property or a keyword of a given
 * type. Reading pulls the IDs and the fixed value from action columns and decodes the source from
 * the two lowest FLAGS bits. Writing sets one flag for the chosen source and stores only the data
 * that source needs. The studio conversions carry each value under its own key, with ValueFrom as
 * its number and IDs as item IDs.
 */
namespace Meldanix.Workflow.Tasks.Actions.DeleteAutoFillValue
{
    using FenteLor;
    using Meldanix.Workflow.Configuration;
    using Meldanix.Workflow.DatabaseFlags;
    using Meldanix.Workflow.Shared;
    using Guard = Meldanix.Workflow.Shared.Guard;

    public class TaskConfiguration : TaskConfigurationBase
    {
        /// <summary>
        /// The configuration keys the studio side reads and writes.
        /// </summary>
        public const string ConfigKeySetID = TaskConfigurationConstants.KeySetID;
        public const string ConfigValueFrom = TaskConfigurationConstants.ValueFrom;
        public const string ConfigSpecificValue = TaskConfigurationConstants.SpecificValue;
        public const string ConfigPropertyName = TaskConfigurationConstants.PropertyName;
        public const string ConfigKeywordTypeID = TaskConfigurationConstants.KeywordTypeID;

        /// <summary>
        /// Several names share the same three numbers. SpecificValue and DeleteSpecificValue are 1.
        /// Property, DeleteValueFromProperty and WorkflowProperty are 2. Keyword,
        /// DeleteValueFromKeyword, KeywordType and WorkItemKeyword are 3. A switch on this enum can
        /// hold only one case per number.
        /// </summary>
        public enum DeleteAutofillPrimaryKeyValueType : long
        {
            Unknown = 0L,
            SpecificValue = 1L,
            Property = 2L,
            Keyword = 3L,
            DeleteSpecificValue = SpecificValue,
            DeleteValueFromProperty = Property,
            DeleteValueFromKeyword = Keyword,
            KeywordType = Keyword,
            // The delete task's names: the value comes from a workflow property or a keyword of
            // the work item.
            WorkflowProperty = Property,
            WorkItemKeyword = Keyword,
        }

        private long _keySetID;
        private long _keyTypeID;
        private DeleteAutofillPrimaryKeyValueType _valueFrom;
        private string _specValue;
        private string _propName;

        public TaskConfiguration()
        {
        }

        public long KeySetID
        {
            get { return _keySetID; }
            set { this.SetField(ref _keySetID, value); }
        }

        public DeleteAutofillPrimaryKeyValueType ValueFrom
        {
            get { return _valueFrom; }
            set { this.SetField(ref _valueFrom, value); }
        }

        public long KeywordTypeID
        {
            get { return _keyTypeID; }
            set { this.SetField(ref _keyTypeID, value); }
        }

        public string SpecificValue
        {
            get { return _specValue; }
            set { this.SetField(ref _specValue, value); }
        }

        public string PropertyName
        {
            get { return _propName; }
            set { this.SetField(ref _propName, value); }
        }

        protected override void ReadOverride(ITaskConfigurationSerializationContext ctx, ITaskTypeConfigurationReader reader)
        {
            Guard.VerifyArgumentNotNull(reader, nameof(reader));

            var internalReader = this.GetReaderAs<ITaskTypeConfigurationInternalReader>(reader);

            // The keyset ID comes from KEYTYPENUM and the keyword type from KEYWORDNUM. A zero in
            // either column keeps the current property value.
            long keySetID = internalReader.ReadColumn<long>(action.Columns.KEYTYPENUM);
            if (keySetID != 0)
            {
                this.KeySetID = keySetID;
            }

            long keywordTypeID = internalReader.ReadColumn<long>(action.Columns.KEYWORDNUM);
            if (keywordTypeID != 0)
            {
                this.KeywordTypeID = keywordTypeID;
            }

            // A null column becomes an empty string, so SpecificValue is never null after reading.
            this.SpecificValue = internalReader.ReadColumn<string>(action.Columns.KEYVALUECHAR) ?? string.Empty;

            // The property name is read whatever the source is, and it is left unchanged when the
            // key is absent.
            if (reader.TryGetValue(TaskConfigurationConstants.PropertyName, out string propertyName))
            {
                this.PropertyName = propertyName ?? string.Empty;
            }

            long flags = internalReader.ReadColumn<long>(action.Columns.FLAGS);

            var valueFrom = DeleteAutofillPrimaryKeyValueType.Unknown;

            // Only the two lowest bits are examined, and any value that matches none of the three
            // cases leaves the source as Unknown. Higher bits of FLAGS play no part here.
            switch ((ActionFlags)(flags & 3L))
            {
                case ActionFlags.KeyValueFromSpecificValue:
                    valueFrom = DeleteAutofillPrimaryKeyValueType.SpecificValue;
                    break;
                case ActionFlags.InheritKeywords:
                    valueFrom = DeleteAutofillPrimaryKeyValueType.Property;
                    break;
                case ActionFlags.UseUsersAddress:
                    valueFrom = DeleteAutofillPrimaryKeyValueType.Keyword;
                    break;
            }

            this.ValueFrom = valueFrom;
        }

        protected override void WriteOverride(ITaskConfigurationSerializationContext ctx, ITaskTypeConfigurationWriter writer)
        {
            Guard.VerifyArgumentNotNull(writer, nameof(writer));

            var internalWriter = this.GetWriterAs<ITaskTypeConfigurationInternalWriter>(writer);

            // The keyset is written for every source. Flags start from 0, so the saved FLAGS holds
            // only the one source bit set below.
            internalWriter.WriteColumn(action.Columns.KEYTYPENUM, this.KeySetID);

            long flags = 0;

            // Unknown matches no case, so FLAGS is written as 0 and none of the value columns or
            // keys is written.
            switch (this.ValueFrom)
            {
                case DeleteAutofillPrimaryKeyValueType.SpecificValue:
                    flags = FlagUtility.SetFlag(flags, ActionFlags.KeyValueFromSpecificValue, true);
                    internalWriter.WriteColumn(action.Columns.KEYVALUECHAR, this.SpecificValue ?? string.Empty);
                    break;
                case DeleteAutofillPrimaryKeyValueType.Property:
                    flags = FlagUtility.SetFlag(flags, ActionFlags.InheritKeywords, true);
                    // A blank property name writes no key, so the next read leaves PropertyName at
                    // its prior value.
                    if (!string.IsNullOrWhiteSpace(this.PropertyName))
                    {
                        writer.Set(TaskConfigurationConstants.PropertyName, this.PropertyName);
                    }

                    break;
                case DeleteAutofillPrimaryKeyValueType.Keyword:
                    flags = FlagUtility.SetFlag(flags, ActionFlags.UseUsersAddress, true);
                    internalWriter.WriteColumn(action.Columns.KEYWORDNUM, this.KeywordTypeID);
                    break;
            }

            internalWriter.WriteColumn(action.Columns.FLAGS, flags);
        }

        protected override void ConvertFromStudioTaskConfigurationOverride(ITaskConfigurationSerializationContext ctx, ITaskConfiguration configuration)
        {
            Guard.VerifyArgumentNotNull(configuration, nameof(configuration));

            if (configuration.TryGetValue(TaskConfigurationConstants.KeySetID, out IItemID keySetID))
            {
                this.KeySetID = keySetID.ID;
            }

            if (configuration.TryGetValue(TaskConfigurationConstants.KeywordTypeID, out IItemID keywordTypeID))
            {
                this.KeywordTypeID = keywordTypeID.ID;
            }

            // The number is cast without a range check. A value outside 0 to 3 becomes an unnamed
            // enum value, which WriteOverride handles like Unknown.
            if (configuration.TryGetValue(TaskConfigurationConstants.ValueFrom, out long valueFrom))
            {
                this.ValueFrom = (DeleteAutofillPrimaryKeyValueType)valueFrom;
            }

            if (configuration.TryGetValue(TaskConfigurationConstants.SpecificValue, out string specificValue))
            {
                this.SpecificValue = specificValue;
            }

            if (configuration.TryGetValue(TaskConfigurationConstants.PropertyName, out string propertyName))
            {
                this.PropertyName = propertyName;
            }
        }

        protected override void ConvertToStudioTaskConfigurationOverride(ITaskConfigurationSerializationContext ctx, ITaskConfiguration configuration)
        {
            Guard.VerifyArgumentNotNull(ctx, nameof(ctx));
            Guard.VerifyArgumentNotNull(configuration, nameof(configuration));

            // Zero IDs are left out, so ConvertFromStudioTaskConfigurationOverride keeps the
            // current values for them. ValueFrom and both strings are set every time, with null
            // strings written as empty ones.
            if (this.KeySetID != 0)
            {
                configuration.Set(TaskConfigurationConstants.KeySetID, ctx.ItemID.Create(IDType.Keyset, this.KeySetID));
            }

            if (this.KeywordTypeID != 0)
            {
                configuration.Set(TaskConfigurationConstants.KeywordTypeID, ctx.ItemID.Create(IDType.KeywordType, this.KeywordTypeID));
            }

            configuration.Set(TaskConfigurationConstants.ValueFrom, (long)this.ValueFrom);
            configuration.Set(TaskConfigurationConstants.SpecificValue, this.SpecificValue ?? string.Empty);
            configuration.Set(TaskConfigurationConstants.PropertyName, this.PropertyName ?? string.Empty);
        }

        private static class TaskConfigurationConstants
        {
            public const string KeySetID = "KeySetID";
            public const string ValueFrom = "ValueFrom";
            public const string SpecificValue = "SpecificValue";
            public const string PropertyName = "PropertyName";
            public const string KeywordTypeID = "KeywordTypeID";
        }
    }
}
