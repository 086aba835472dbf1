/*
 * Configures where the action gets a keyword type: either a fixed keyword type id or the name of a
 * property, chosen by FromProperty. ReadOverride and WriteOverride keep the id in the KEYTYPENUM
 * column and the property name in a named value "PropertyName". In that stored form FromProperty
 * is not kept on its own; it follows from whether "PropertyName" exists. The two Convert overrides
 * use the keys in TaskConfigurationConstants, where FromProperty is an explicit boolean that
 * decides which of the other two keys is read or written.
 */
namespace Meldanix.Workflow.Tasks.Actions.SetEntryToQueueDateSameAsKeyword
{
    using System;
    
    using Meldanix.Workflow.Configuration;
    using Meldanix.Workflow.Shared;
    
    using Action = FenteLor.action;

    /// <summary>
    /// The task configuration.
    /// </summary>
    public class TaskConfiguration : TaskConfigurationBase
    {
        private bool _fromProperty;
        private long _keywordTypeID;
        private string _propertyName;

        /// <summary>
        /// Initializes a new instance of the <see cref="TaskConfiguration"/> class.
        /// </summary>
        public TaskConfiguration()
        {
        }
        
        /// <summary>
        /// Gets or sets a value indicating whether to get the keyword type from a property.
        /// </summary>
        public bool FromProperty
        {
            get => this._fromProperty;
            set => this.SetField(ref this._fromProperty, value);
        }

        /// <summary>
        /// Gets or sets the keyword type id.
        /// </summary>
        public long KeywordTypeID
        {
            get => this._keywordTypeID; 
            set => this.SetField(ref this._keywordTypeID, value);
        }

        /// <summary>
        /// Gets or sets the property name.
        /// </summary>
        public string PropertyName
        {
            get => this._propertyName;
            set => this.SetField(ref this._propertyName, value);
        }

        #region TaskConfigurationBase Overrides

        /// <inheritdoc />
        protected override void ReadOverride(ITaskConfigurationSerializationContext ctx, ITaskTypeConfigurationReader reader)
        {
            Guard.VerifyArgumentNotNull(reader, nameof(reader));

            var internalReader = GetReaderAs<ITaskTypeConfigurationInternalReader>(reader);
            
            // Keyword Type
            var keywordType = internalReader.ReadColumn<long>(Action.Columns.KEYTYPENUM);
            // Any nonzero id is taken, negative ones included; 0 leaves KeywordTypeID unchanged.
            if (keywordType != 0)
            {
                this.KeywordTypeID = keywordType;
            }

            // The mere presence of the named value, even an empty string, sets FromProperty. When
            // it is absent, PropertyName keeps its earlier value.
            if (reader.TryGetValue("PropertyName", out string propertyName))
            {
                this.FromProperty = true;
                this.PropertyName = propertyName;
            }
            else
            {
                this.FromProperty = false;
            }
        }

        /// <inheritdoc />
        protected override void WriteOverride(ITaskConfigurationSerializationContext ctx, ITaskTypeConfigurationWriter writer)
        {
            Guard.VerifyArgumentNotNull(writer, nameof(writer));
            
            var internalWriter = GetWriterAs<ITaskTypeConfigurationInternalWriter>(writer);
            
            // A zero id is not written; ReadOverride treats 0 as unset as well.
            if (this.KeywordTypeID != 0)
            {
                internalWriter.WriteColumn(Action.Columns.KEYTYPENUM, this.KeywordTypeID);
            }

            if (this.FromProperty)
            {
                // Null is written as empty so that the value still exists. Example: FromProperty
                // true with PropertyName null writes "", and ReadOverride restores FromProperty
                // true with PropertyName "". When FromProperty is false nothing is written, which
                // is how ReadOverride learns it is false.
                writer.Set("PropertyName", this.PropertyName ?? string.Empty);
            }
        }

        /// <inheritdoc />
        protected override void ConvertFromStudioTaskConfigurationOverride(ITaskConfigurationSerializationContext ctx, ITaskConfiguration configuration)
        {
            Guard.VerifyArgumentNotNull(configuration, nameof(configuration));

            // FromProperty is read first because it picks the branch below; if the key is absent,
            // the current FromProperty decides.
            if (configuration.TryGetValue(TaskConfigurationConstants.IsKeywordTypeFromProperty, out bool fromProperty))
            {
                this.FromProperty = fromProperty;
            }
            
            if (this.FromProperty)
            {
                // Only this branch's key is read, so the other member keeps its old value; a null
                // name becomes empty.
                if (configuration.TryGetValue(TaskConfigurationConstants.KeywordTypePropertyName, out string propertyName))
                {
                    this.PropertyName = propertyName ?? string.Empty;
                }
            }
            else
            {
                if (configuration.TryGetValue(TaskConfigurationConstants.KeywordTypeID, out IItemID keywordId))
                {
                    this.KeywordTypeID = keywordId.ID;
                }
            }
        }

        /// <inheritdoc />
        protected override void ConvertToStudioTaskConfigurationOverride(ITaskConfigurationSerializationContext ctx, ITaskConfiguration configuration)
        {
            Guard.VerifyArgumentNotNull(ctx, nameof(ctx));
            Guard.VerifyArgumentNotNull(configuration, nameof(configuration));

            // The flag is always set, followed by only the one key that matches it, which is the
            // only key the ConvertFrom override reads for that flag.
            configuration.Set(TaskConfigurationConstants.IsKeywordTypeFromProperty, this.FromProperty);

            if (this.FromProperty)
            {
                configuration.Set(TaskConfigurationConstants.KeywordTypePropertyName, this.PropertyName ?? string.Empty);
            }
            else
            {
                // A zero id leaves the KeywordTypeID key absent rather than set to None.
                if (this.KeywordTypeID != 0)
                {
                    configuration.Set(TaskConfigurationConstants.KeywordTypeID, ctx.ItemID.Create(IDType.KeywordType, this.KeywordTypeID));
                }
            }
        }
        #endregion

        /// <summary>
        /// Key strings used only by the two Convert overrides; they differ from the stored named
        /// value "PropertyName" that ReadOverride and WriteOverride use.
        /// </summary>
        internal static class TaskConfigurationConstants
        {
            public const string IsKeywordTypeFromProperty = "IsKwtFromProp";
            public const string KeywordTypeID = "KeywordTypeID";
            public const string KeywordTypePropertyName = "KwtPropertyName";
        }
    }
}
