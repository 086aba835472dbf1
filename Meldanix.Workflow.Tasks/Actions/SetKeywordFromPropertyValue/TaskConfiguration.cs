/*
 * Configures how the action sets a keyword of a given type from a property's value: whether it
 * adds the value as a new keyword or replaces existing values, and how existing and empty values
 * are handled. Stored action data keeps the property name in KEYVALUECHAR, the keyword type in
 * KEYTYPENUM and the mode and switches as bits of FLAGS. The replace-mode source of the existing
 * value goes into two named values. The two Convert overrides give every member its own key from
 * TaskConfigurationConstants. In stored form SetKeywordStyle decides which bits and values
 * ReadOverride reads and WriteOverride writes, so members outside the current mode are not stored.
 */
namespace Meldanix.Workflow.Tasks.Actions.SetKeywordFromPropertyValue
{
    using System;

    using Meldanix.Workflow.Configuration;
    using Meldanix.Workflow.DatabaseFlags;
    using Meldanix.Workflow.Shared;

    using Action = FenteLor.action;

    /// <summary>
    /// The task configuration.
    /// </summary>
    public class TaskConfiguration : TaskConfigurationBase
    {
        /// <summary>
        /// Defaults to 0, which names no member. ReadOverride always replaces it with AddAsNew or
        /// ReplaceExistingValue, but the ITaskConfiguration path can leave it at 0 or at any cast
        /// value.
        /// </summary>
        private SetKeywordFromPropertyStyle _setKeywordStyle;
        private long _keywordTypeID;
        private string _propertyName;
        private bool _deleteAllExistingValues;
        private bool _useExistingFromProperty;
        private string _existingProperty;
        private string _existingConstValue;
        private bool _deleteKeywordIfPropertyIsEmpty;
        
        /// <summary>
        /// The set keyword styles for setting keyword by property value action. 
        /// </summary>
        public enum SetKeywordFromPropertyStyle
        {
            /// <summary>
            /// The explicit 1 makes ReplaceExistingValue 2; these numbers are what the ConvertTo
            /// override sets as a long and the ConvertFrom override casts back.
            /// </summary>
            AddAsNew = 1,
            ReplaceExistingValue,
            // The names the task's execution reads.
            AddKeyword = AddAsNew,
            ReplaceExistingKeywordValues = ReplaceExistingValue,
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="TaskConfiguration"/> class.
        /// </summary>
        public TaskConfiguration()
        {
        }

        /// <summary>
        /// Gets or sets the style of keyword setting.
        /// </summary>
        public SetKeywordFromPropertyStyle SetKeywordStyle
        {
            get => this._setKeywordStyle;
            set => this.SetField(ref this._setKeywordStyle, value);
        }

        /// <summary>
        /// Gets or sets the keyword type ID.
        /// </summary>
        public long KeywordTypeID
        {
            get => this._keywordTypeID;
            set => this.SetField(ref this._keywordTypeID, value);
        }

        /// <summary>
        /// Gets or sets the name of the property.
        /// </summary>
        public string PropertyName
        {
            get => this._propertyName;
            set => this.SetField(ref this._propertyName, value);
        }

        /// <summary>
        /// Gets or sets whether all existing values should be deleted .
        /// </summary>
        public bool DeleteAllExistingValues
        {
            get => this._deleteAllExistingValues;
            set => this.SetField(ref this._deleteAllExistingValues, value);
        }

        /// <summary>
        /// Gets or sets whether to use existing keyword value from property or constant.
        /// </summary>
        public bool UseExistingFromProperty
        {
            get => this._useExistingFromProperty;
            set => this.SetField(ref this._useExistingFromProperty, value);
        }

        /// <summary>
        /// Gets or sets the existing property name.
        /// </summary>
        public string ExistingProperty
        {
            get => this._existingProperty;
            set => this.SetField(ref this._existingProperty, value);
        }

        /// <summary>
        /// Gets or sets the existing constant value.
        /// </summary>
        public string ExistingConstValue
        {
            get => this._existingConstValue;
            set => this.SetField(ref this._existingConstValue, value);
        }

        /// <summary>
        /// Gets or sets whether to delete the keyword if property value is empty.
        /// </summary>
        public bool DeleteKeywordIfPropertyIsEmpty
        {
            get => this._deleteKeywordIfPropertyIsEmpty;
            set => this.SetField(ref this._deleteKeywordIfPropertyIsEmpty, value);
        }

        #region TaskConfigurationBase Overrides

        /// <inheritdoc />
        protected override void ReadOverride(ITaskConfigurationSerializationContext ctx, ITaskTypeConfigurationReader reader)
        {
            Guard.VerifyArgumentNotNull(reader, nameof(reader));
            
            var internalReader = GetReaderAs<ITaskTypeConfigurationInternalReader>(reader);

            // Both column values are assigned as read, with no check for 0 or empty.
            this.PropertyName = internalReader.ReadColumn<string>(Action.Columns.KEYVALUECHAR);
            this.KeywordTypeID = internalReader.ReadColumn<long>(Action.Columns.KEYTYPENUM);
            
            // set defaults
            this.DeleteAllExistingValues = false;
            this.UseExistingFromProperty = false;
            this.DeleteKeywordIfPropertyIsEmpty = false;

            var flags = internalReader.ReadColumn<long>(Action.Columns.FLAGS);

            // The mode is a single bit: ReplaceKeywords set means ReplaceExistingValue, clear
            // means AddAsNew.
            this.SetKeywordStyle = SetKeywordFromPropertyStyle.AddAsNew;

            if (FlagUtility.IsFlagSet(flags, ActionFlags.ReplaceKeywords))
            {
                this.SetKeywordStyle = SetKeywordFromPropertyStyle.ReplaceExistingValue;
            }

            // Each mode reads only its own bits and values. In add mode ExistingProperty and
            // ExistingConstValue are not touched, so they keep whatever they held before this
            // call.
            if (this.SetKeywordStyle == SetKeywordFromPropertyStyle.AddAsNew)
            {
                this.DeleteAllExistingValues = FlagUtility.IsFlagSet(flags, ActionFlags.ClearKeywords);
            }
            else
            {
                // Stored inverted: a set InheritKeywords bit means the existing value comes from
                // the constant, so UseExistingFromProperty is false.
                this.UseExistingFromProperty = !FlagUtility.IsFlagSet(flags, ActionFlags.InheritKeywords);
                
                // Both named values default to empty when absent. ExistingProperty is stored under
                // the "PropertyName" string, while the PropertyName member itself lives in the
                // KEYVALUECHAR column.
                this.ExistingProperty = reader.Get(TaskConfigurationConstants.PropertyName, string.Empty);
                this.ExistingConstValue = reader.Get("ConstantValue", string.Empty);
            }

            // Read in both modes: DeleteKeywordIfPropertyIsEmpty is kept in the KeepCommonKeywords
            // bit.
            this.DeleteKeywordIfPropertyIsEmpty = FlagUtility.IsFlagSet(flags, ActionFlags.KeepCommonKeywords);
        }

        /// <inheritdoc />
        protected override void WriteOverride(ITaskConfigurationSerializationContext ctx, ITaskTypeConfigurationWriter writer)
        {
            Guard.VerifyArgumentNotNull(writer, nameof(writer));

            var internalWriter = GetWriterAs<ITaskTypeConfigurationInternalWriter>(writer);

            internalWriter.WriteColumn(Action.Columns.KEYVALUECHAR, this.PropertyName ?? string.Empty);
            internalWriter.WriteColumn(Action.Columns.KEYTYPENUM, this.KeywordTypeID);

            // FLAGS is built from 0, so only the bits applied below are stored.
            var flags = 0L;

            // Any style other than AddAsNew, including 0 or an out-of-range cast, takes the
            // replace branch and reads back as ReplaceExistingValue.
            if (this.SetKeywordStyle == SetKeywordFromPropertyStyle.AddAsNew)
            {
                flags = FlagUtility.SetFlag(flags, ActionFlags.ClearKeywords, this.DeleteAllExistingValues);
            }
            else
            {
                flags = FlagUtility.SetFlag(flags, ActionFlags.ReplaceKeywords, true);

                // Inverted to match ReadOverride. Example: replace mode with
                // UseExistingFromProperty false and DeleteKeywordIfPropertyIsEmpty true sets
                // ReplaceKeywords, InheritKeywords and KeepCommonKeywords, and reading that back
                // restores the same three members.
                if (!this.UseExistingFromProperty)
                {
                    flags = FlagUtility.SetFlag(flags, ActionFlags.InheritKeywords, true);
                }
                
                // In replace mode both named values are written whichever source is chosen, with
                // null as empty; in add mode neither is written.
                writer.Set("ConstantValue", this.ExistingConstValue ?? string.Empty);
                writer.Set(TaskConfigurationConstants.PropertyName, this.ExistingProperty ?? string.Empty);
            }

            // Applied after the mode branch so that it is stored in both modes.
            flags = FlagUtility.SetFlag(flags, ActionFlags.KeepCommonKeywords, this.DeleteKeywordIfPropertyIsEmpty);

            internalWriter.WriteColumn(Action.Columns.FLAGS, flags);
        }

        /// <inheritdoc />
        protected override void ConvertFromStudioTaskConfigurationOverride(ITaskConfigurationSerializationContext ctx, ITaskConfiguration configuration)
        {
            Guard.VerifyArgumentNotNull(configuration, nameof(configuration));

            // Cast from long with no range check, so any number under this key becomes the style.
            if (configuration.TryGetValue(TaskConfigurationConstants.SetKeywordStyle, out long setKeywordStyle))
            {
                this.SetKeywordStyle = (SetKeywordFromPropertyStyle)setKeywordStyle;
            }

            // Each key is optional; an absent key leaves the member unchanged, and null strings
            // are assigned as is.
            if (configuration.TryGetValue(TaskConfigurationConstants.KeywordTypeID, out IItemID keywordTypeId))
            {
                this.KeywordTypeID = keywordTypeId.ID;
            }

            if (configuration.TryGetValue(TaskConfigurationConstants.PropertyName, out string propertyName))
            {
                this.PropertyName = propertyName;
            }

            if (configuration.TryGetValue(TaskConfigurationConstants.DeleteAllExistingValues, out bool deleteAllExistingValues))
            {
                this.DeleteAllExistingValues = deleteAllExistingValues;
            }
            
            if (configuration.TryGetValue(TaskConfigurationConstants.UseExistingFromProperty, out bool useExistingFromProperty))
            {
                this.UseExistingFromProperty = useExistingFromProperty;
            }

            if (configuration.TryGetValue(TaskConfigurationConstants.ExistingProperty, out string existingProperty))
            {
                this.ExistingProperty = existingProperty;
            }

            if (configuration.TryGetValue(TaskConfigurationConstants.ExistingConstValue, out string existingConstValue))
            {
                this.ExistingConstValue = existingConstValue;
            }

            if (configuration.TryGetValue(TaskConfigurationConstants.DeleteKeywordIfPropertyIsEmpty, out bool deleteKeywordIfPropertyIsEmpty))
            {
                this.DeleteKeywordIfPropertyIsEmpty = deleteKeywordIfPropertyIsEmpty;
            }
        }

        /// <inheritdoc />
        protected override void ConvertToStudioTaskConfigurationOverride(ITaskConfigurationSerializationContext ctx, ITaskConfiguration configuration)
        {
            Guard.VerifyArgumentNotNull(ctx, nameof(ctx));
            Guard.VerifyArgumentNotNull(configuration, nameof(configuration));

            // Every member is set on each call, whatever the mode, and null strings are set as
            // empty.
            configuration.Set(TaskConfigurationConstants.SetKeywordStyle, (long)this.SetKeywordStyle);
            // The keyword type is always wrapped as a KeywordType item, 0 included, with no
            // ItemID.None case.
            configuration.Set(TaskConfigurationConstants.KeywordTypeID, ctx.ItemID.Create(IDType.KeywordType, this.KeywordTypeID));
            configuration.Set(TaskConfigurationConstants.PropertyName, this.PropertyName ?? string.Empty);
            configuration.Set(TaskConfigurationConstants.DeleteAllExistingValues, this.DeleteAllExistingValues);
            configuration.Set(TaskConfigurationConstants.UseExistingFromProperty, this.UseExistingFromProperty);
            configuration.Set(TaskConfigurationConstants.ExistingProperty, this.ExistingProperty ?? string.Empty);
            configuration.Set(TaskConfigurationConstants.ExistingConstValue, this.ExistingConstValue ?? string.Empty);
            configuration.Set(TaskConfigurationConstants.DeleteKeywordIfPropertyIsEmpty, this.DeleteKeywordIfPropertyIsEmpty);
        }

        #endregion

        /// <summary>
        /// Key strings for the Convert overrides; PropertyName also names the stored value that
        /// ReadOverride and WriteOverride use for ExistingProperty.
        /// </summary>
        private static class TaskConfigurationConstants
        {
            public const string SetKeywordStyle = "SetKeywordStyle";
            public const string KeywordTypeID = "KeywordTypeID";
            public const string PropertyName = "PropertyName";
            public const string DeleteAllExistingValues = "DeleteAllExistingValues";
            public const string UseExistingFromProperty = "UseExistingFromProperty";
            public const string ExistingProperty = "ExistingProperty";
            public const string ExistingConstValue = "ExistingConstValue";
            public const string DeleteKeywordIfPropertyIsEmpty = "DeleteKWIfPropertyIsEmpty";
            public const string PropertyBagType = "PropertyBagType";
        }
    }
}
