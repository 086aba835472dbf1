/*
 * Holds which keyword type a delete action targets. It is either a fixed keyword type number or
 * the name of a property that supplies the type, and GetKeywordTypeFromProperty chooses between
 * them. Reading takes the number from the KEYTYPENUM column and turns property mode on whenever a
 * "PropertyName" value exists. Writing stores only the side that the mode selects. The studio
 * conversions carry the mode, the name and the number under their own keys, and wrap the number as
 * a keyword-type item ID.
 */
namespace Meldanix.Workflow.Tasks.Actions.DeleteAllKeywordsOfCertainType
{
    using FenteLor;
    using Meldanix.Workflow.Configuration;
    using Meldanix.Workflow.Shared;
    using Guard = Meldanix.Workflow.Shared.Guard;

    public class TaskConfiguration : TaskConfigurationBase
    {
        /// <summary>
        /// The configuration keys the studio side reads and writes.
        /// </summary>
        public const string IsKwtFromProp = TaskConfigurationConstants.GetKeywordTypeFromProperty;
        /// <summary>
        /// These public aliases expose the studio key strings "IsKwtFromProp" and
        /// "KwtPropertyName", which differ from the "PropertyName" key used for stored
        /// configuration.
        /// </summary>
        public const string KwtPropertyName = TaskConfigurationConstants.PropertyName;

        private long _keywordTypeID;
        private bool _getKeywordTypeFromProperty;
        private string _propertyName;

        public TaskConfiguration()
        {
        }

        public long KeywordTypeID
        {
            get { return _keywordTypeID; }
            set { this.SetField(ref _keywordTypeID, value); }
        }

        public bool GetKeywordTypeFromProperty
        {
            get { return _getKeywordTypeFromProperty; }
            set { this.SetField(ref _getKeywordTypeFromProperty, value); }
        }

        public string PropertyName
        {
            get { return _propertyName; }
            set { this.SetField(ref _propertyName, value); }
        }

        protected override void ReadOverride(ITaskConfigurationSerializationContext ctx, ITaskTypeConfigurationReader reader)
        {
            Guard.VerifyArgumentNotNull(reader, nameof(reader));

            var internalReader = this.GetReaderAs<ITaskTypeConfigurationInternalReader>(reader);
            // A zero or negative column value leaves KeywordTypeID unchanged, which on a new
            // instance is 0.
            long keywordTypeID = internalReader.ReadColumn<long>(action.Columns.KEYTYPENUM);
            if (keywordTypeID > 0)
            {
                this.KeywordTypeID = keywordTypeID;
            }

            // Property mode comes only from whether this key exists, so a stored empty name still
            // switches it on.
            if (reader.TryGetValue("PropertyName", out string propertyName))
            {
                this.GetKeywordTypeFromProperty = true;
                this.PropertyName = propertyName;
            }
            else
            {
                this.GetKeywordTypeFromProperty = false;
            }
        }

        protected override void WriteOverride(ITaskConfigurationSerializationContext ctx, ITaskTypeConfigurationWriter writer)
        {
            Guard.VerifyArgumentNotNull(writer, nameof(writer));

            var internalWriter = this.GetWriterAs<ITaskTypeConfigurationInternalWriter>(writer);

            // Only one side is persisted: in property mode the KEYTYPENUM column is not written,
            // and otherwise no "PropertyName" key is written, so the next read restores the mode.
            if (this.GetKeywordTypeFromProperty)
            {
                // A null name is written as an empty string so the key still exists and the next
                // read restores property mode.
                writer.Set("PropertyName", this.PropertyName ?? string.Empty);
            }
            else
            {
                internalWriter.WriteColumn(action.Columns.KEYTYPENUM, this.KeywordTypeID);
            }
        }

        protected override void ConvertFromStudioTaskConfigurationOverride(ITaskConfigurationSerializationContext ctx, ITaskConfiguration configuration)
        {
            Guard.VerifyArgumentNotNull(configuration, nameof(configuration));

            // A missing flag leaves the current mode unchanged. The mode then decides which one of
            // the other two keys is read, and the other key is ignored.
            if (configuration.TryGetValue(TaskConfigurationConstants.GetKeywordTypeFromProperty, out bool keywordTypeFromProperty))
            {
                this.GetKeywordTypeFromProperty = keywordTypeFromProperty;
            }

            if (this.GetKeywordTypeFromProperty)
            {
                if (configuration.TryGetValue(TaskConfigurationConstants.PropertyName, out string propName))
                {
                    this.PropertyName = propName;
                }
            }
            else
            {
                if (configuration.TryGetValue(TaskConfigurationConstants.KeywordTypeID, out IItemID keywordTypeID))
                {
                    this.KeywordTypeID = keywordTypeID.ID;
                }
            }
        }

        protected override void ConvertToStudioTaskConfigurationOverride(ITaskConfigurationSerializationContext ctx, ITaskConfiguration configuration)
        {
            Guard.VerifyArgumentNotNull(ctx, nameof(ctx));
            Guard.VerifyArgumentNotNull(configuration, nameof(configuration));

            configuration.Set(TaskConfigurationConstants.GetKeywordTypeFromProperty, this.GetKeywordTypeFromProperty);

            if (this.GetKeywordTypeFromProperty)
            {
                configuration.Set(TaskConfigurationConstants.PropertyName, this.PropertyName ?? string.Empty);
            }
            else
            {
                // The number is wrapped as a KeywordType item ID, which
                // ConvertFromStudioTaskConfigurationOverride unwraps through its ID property.
                configuration.Set(TaskConfigurationConstants.KeywordTypeID, ctx.ItemID.Create(IDType.KeywordType, this.KeywordTypeID));
            }
        }

        private static class TaskConfigurationConstants
        {
            public const string KeywordTypeID = "KeywordTypeID";
            public const string GetKeywordTypeFromProperty = "IsKwtFromProp";
            public const string PropertyName = "KwtPropertyName";
        }
    }
}
