/*
 * Configures deleting a keyword value. It holds a keyword type, the value to match, whether
 * wildcards are allowed, an optional property that supplies the value, and a currency format for
 * specific-currency keywords. Reading combines the KEYTYPENUM, FLAGS and KEYVALUECHAR columns with
 * named values, and takes the currency format only when the keyword type's data type is
 * SpecificCurrency. Writing reverses this, adding named values only when they are set. The studio
 * conversions copy each value under its own key and wrap the IDs as item IDs.
 */
namespace Meldanix.Workflow.Tasks.Actions.DeleteKeyword
{
    using Meldanix.Keywords;
    using FenteLor;
    using Meldanix.Workflow.Configuration;
    using Meldanix.Workflow.DatabaseFlags;
    using Meldanix.Workflow.Shared;
    using Guard = Meldanix.Workflow.Shared.Guard;

    public class TaskConfiguration : TaskConfigurationBase
    {
        private bool _allowWildcards;
        private bool _usePropertyName;
        private string _propertyName;
        private long _keywordTypeID;
        private string _keywordValue;
        private long _currencyFormatID;

        /// <summary>The studio configuration keys, for the configuration services.</summary>
        public const string ConfigAllowWildcards = TaskConfigurationConstants.AllowWildcards;
        public const string ConfigUsePropertyName = TaskConfigurationConstants.UsePropertyName;
        public const string ConfigPropertyName = TaskConfigurationConstants.PropertyName;
        public const string ConfigKeywordTypeID = TaskConfigurationConstants.KeywordTypeID;
        public const string ConfigKeywordValue = TaskConfigurationConstants.KeywordValue;
        public const string ConfigCurrencyFormatID = TaskConfigurationConstants.CurrencyFormatID;

        public TaskConfiguration()
        {
        }

        public bool AllowWildcards
        {
            get { return _allowWildcards; }
            set { this.SetField(ref _allowWildcards, value); }
        }

        public bool UsePropertyName
        {
            get { return _usePropertyName; }
            set { this.SetField(ref _usePropertyName, value); }
        }

        public string PropertyName
        {
            get { return _propertyName; }
            set { this.SetField(ref _propertyName, value); }
        }

        public long KeywordTypeID
        {
            get { return _keywordTypeID; }
            set { this.SetField(ref _keywordTypeID, value); }
        }

        public string KeywordValue
        {
            get { return _keywordValue; }
            set { this.SetField(ref _keywordValue, value); }
        }

        public long CurrencyFormatID
        {
            get { return _currencyFormatID; }
            set { this.SetField(ref _currencyFormatID, value); }
        }

        protected override void ReadOverride(ITaskConfigurationSerializationContext ctx, ITaskTypeConfigurationReader reader)
        {
            Guard.VerifyArgumentNotNull(reader, nameof(reader));

            var internalReader = this.GetReaderAs<ITaskTypeConfigurationInternalReader>(reader);

            var isSpecificCurrencyType = false;

            var actionKeyTypeNum = internalReader.ReadColumn<long>(action.Columns.KEYTYPENUM);
            // A non-positive type number leaves KeywordTypeID unchanged and also rules out
            // currency handling, because the data type is looked up only for a positive number.
            if (actionKeyTypeNum > 0)
            {
                this.KeywordTypeID = actionKeyTypeNum;
                // ReSharper disable once MergeIntoLogicalPattern
                if (internalReader.TryGetKeywordDataType(actionKeyTypeNum, out var keywordType) && keywordType == KeywordDataType.SpecificCurrency)
                {
                    isSpecificCurrencyType = true;
                }
            }

            var flags = internalReader.ReadColumn<long>(action.Columns.FLAGS);
            // Wildcard permission is kept in the DisplaySeparate bit of FLAGS, and the other bits
            // are ignored.
            this.AllowWildcards = FlagUtility.IsFlagSet(flags, ActionFlags.DisplaySeparate);

            this.KeywordValue = internalReader.ReadColumn<string>(action.Columns.KEYVALUECHAR) ?? string.Empty;

            // The format is kept only for a specific-currency keyword type and a positive value;
            // otherwise CurrencyFormatID stays as before. The stored key is "CurrencyFormat",
            // while the studio key is "CurrencyFormatID".
            if (isSpecificCurrencyType && reader.TryGetValue("CurrencyFormat", out long currencyFormatID) && currencyFormatID > 0)
            {
                this.CurrencyFormatID = currencyFormatID;
            }

            if (reader.TryGetValue(TaskConfigurationConstants.UsePropertyName, out bool usePropertyName))
            {
                this.UsePropertyName = usePropertyName;
            }

            // The name is read only when UsePropertyName is true at this point. When the flag key
            // is absent, the flag keeps its prior value and that prior value gates this read.
            if (this.UsePropertyName && reader.TryGetValue(TaskConfigurationConstants.PropertyName, out string propertyName))
            {
                this.PropertyName = propertyName;
            }
        }

        protected override void WriteOverride(ITaskConfigurationSerializationContext ctx, ITaskTypeConfigurationWriter writer)
        {
            Guard.VerifyArgumentNotNull(writer, nameof(writer));

            var internalWriter = this.GetWriterAs<ITaskTypeConfigurationInternalWriter>(writer);

            // The type number is written even when it is 0.
            internalWriter.WriteColumn(action.Columns.KEYTYPENUM, this.KeywordTypeID);

            // Any nonzero format is written without checking the keyword type, but reading
            // restores it only for specific-currency types.
            if (this.CurrencyFormatID != 0)
            {
                writer.Set("CurrencyFormat", this.CurrencyFormatID);
            }

            // Flags start at 0, so only the DisplaySeparate bit is saved and any other FLAGS bits
            // are cleared.
            long flags = 0;
            flags = FlagUtility.SetFlag(flags, ActionFlags.DisplaySeparate, this.AllowWildcards);
            internalWriter.WriteColumn(action.Columns.FLAGS, flags);

            internalWriter.WriteColumn(action.Columns.KEYVALUECHAR, this.KeywordValue ?? string.Empty);

            // The flag key is written only when true, and the name only when it has text. A false
            // flag leaves no key, so the next read keeps whatever value the instance already had.
            if (this.UsePropertyName)
            {
                writer.Set(TaskConfigurationConstants.UsePropertyName, this.UsePropertyName);

                if (!string.IsNullOrWhiteSpace(this.PropertyName))
                {
                    writer.Set(TaskConfigurationConstants.PropertyName, this.PropertyName);
                }
            }
        }

        protected override void ConvertFromStudioTaskConfigurationOverride(ITaskConfigurationSerializationContext ctx, ITaskConfiguration configuration)
        {
            Guard.VerifyArgumentNotNull(configuration, nameof(configuration));

            if (configuration.TryGetValue(TaskConfigurationConstants.AllowWildcards, out bool allowWildcards))
            {
                this.AllowWildcards = allowWildcards;
            }

            if (configuration.TryGetValue(TaskConfigurationConstants.UsePropertyName, out bool usePropertyName))
            {
                this.UsePropertyName = usePropertyName;
            }

            if (configuration.TryGetValue(TaskConfigurationConstants.PropertyName, out string propertyName))
            {
                this.PropertyName = propertyName;
            }

            if (configuration.TryGetValue(TaskConfigurationConstants.KeywordTypeID, out IItemID keywordTypeID))
            {
                this.KeywordTypeID = keywordTypeID.ID;
            }

            // The currency format arrives as an item ID and only its number is kept. The property
            // name above is copied even when UsePropertyName is false.
            if (configuration.TryGetValue(TaskConfigurationConstants.CurrencyFormatID, out IItemID currencyFormatID))
            {
                this.CurrencyFormatID = currencyFormatID.ID;
            }

            if (configuration.TryGetValue(TaskConfigurationConstants.KeywordValue, out string keywordValue))
            {
                this.KeywordValue = keywordValue;
            }
        }

        protected override void ConvertToStudioTaskConfigurationOverride(ITaskConfigurationSerializationContext ctx, ITaskConfiguration configuration)
        {
            Guard.VerifyArgumentNotNull(ctx, nameof(ctx));
            Guard.VerifyArgumentNotNull(configuration, nameof(configuration));

            configuration.Set(TaskConfigurationConstants.AllowWildcards, this.AllowWildcards);
            configuration.Set(TaskConfigurationConstants.UsePropertyName, this.UsePropertyName);
            configuration.Set(TaskConfigurationConstants.PropertyName, this.PropertyName ?? string.Empty);
            // KeywordTypeID is wrapped even when 0, whereas CurrencyFormatID is set only when it
            // is nonzero.
            configuration.Set(TaskConfigurationConstants.KeywordTypeID, ctx.ItemID.Create(IDType.KeywordType, this.KeywordTypeID));
            if (this.CurrencyFormatID != 0)
            {
                configuration.Set(TaskConfigurationConstants.CurrencyFormatID, ctx.ItemID.Create(IDType.CurrencyFormat, this.CurrencyFormatID));
            }
            configuration.Set(TaskConfigurationConstants.KeywordValue, this.KeywordValue ?? string.Empty);
        }

        private static class TaskConfigurationConstants
        {
            public const string AllowWildcards = "AllowWildcards";
            public const string UsePropertyName = "UsePropertyName";
            public const string PropertyName = "PropertyName";
            public const string KeywordTypeID = "KeywordTypeID";
            public const string KeywordValue = "KeywordValue";
            public const string CurrencyFormatID = "CurrencyFormatID";
        }
    }
}
