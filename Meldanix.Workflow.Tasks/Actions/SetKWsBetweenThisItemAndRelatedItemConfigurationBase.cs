/*
 * Holds the keyword type setting for actions that set keywords between an item and a related item.
 * It converts that setting between the task row, its property bag and the Studio configuration.
 * The keyword type is either a fixed ID or the name of a property that supplies one, and
 * IsKeywordTypeConfigurationFromPropertyBag chooses between the two. ReadOverride and
 * WriteOverride use the KEYTYPENUM column and an optional "PropertyName" bag entry. The Studio
 * conversions use the keys in TaskConfigurationConstants instead.
 */
using FenteLor;
using Meldanix.Workflow.Configuration;
using Meldanix.Workflow.Shared;
using Guard = Meldanix.Workflow.Shared.Guard;

namespace Meldanix.Workflow.Tasks.Actions
{
    public class
        SetKWsBetweenThisItemAndRelatedItemConfigurationBase : TaskConfigurationBase
    {
        private bool _isKeywordTypeFromPropertyBag;
        /// <summary>
        /// Null means no keyword type is set. In that case WriteOverride skips the KEYTYPENUM
        /// column and the Studio export writes no KeywordType key.
        /// </summary>
        private long? _keywordTypeID;
        private string _propName = string.Empty;

        protected SetKWsBetweenThisItemAndRelatedItemConfigurationBase()
        {
        }

        public bool IsKeywordTypeConfigurationFromPropertyBag
        {
            get { return _isKeywordTypeFromPropertyBag; }
            set { SetField(ref _isKeywordTypeFromPropertyBag, value); }
        }

        public string PropertyName
        {
            get { return _propName; }
            set { SetField(ref _propName, value); }
        }

        public long? KeywordTypeID
        {
            get { return _keywordTypeID; }
            set { SetField(ref _keywordTypeID, value); }
        }

        protected override void ReadOverride(ITaskConfigurationSerializationContext ctx,
            ITaskTypeConfigurationReader reader)
        {
            Guard.VerifyArgumentNotNull(reader, nameof(reader));
            ITaskTypeConfigurationInternalReader internalReader = GetReaderAs<ITaskTypeConfigurationInternalReader>(reader);
            // The column is read in both modes, so KeywordTypeID can hold a value even when the
            // property bag supplies the keyword type.
            KeywordTypeID = internalReader.ReadColumn<long>(action.Columns.KEYTYPENUM);

            string propertyName;
            // No separate flag is stored: finding a "PropertyName" entry is what turns property
            // mode on. WriteOverride writes that entry only in property mode, so a save followed
            // by a read keeps the mode. A null entry becomes an empty name, and a missing entry
            // leaves PropertyName as it was.
            if (reader.TryGetValue("PropertyName", out propertyName))
            {
                IsKeywordTypeConfigurationFromPropertyBag = true;
                PropertyName = propertyName ?? string.Empty;
            }
            else
            {
                IsKeywordTypeConfigurationFromPropertyBag = false;
            }
        }

        protected override void WriteOverride(ITaskConfigurationSerializationContext ctx,
            ITaskTypeConfigurationWriter writer)
        {
            Guard.VerifyArgumentNotNull(writer, nameof(writer));
            ITaskTypeConfigurationInternalWriter internalWriter =
                GetWriterAs<ITaskTypeConfigurationInternalWriter>(writer);
            if (KeywordTypeID != null)
            {
                internalWriter.WriteColumn(action.Columns.KEYTYPENUM, (long) KeywordTypeID);
            }
            if (IsKeywordTypeConfigurationFromPropertyBag)
            {
                writer.Set("PropertyName", PropertyName ?? string.Empty);
            }
        }

        protected override void ConvertFromStudioTaskConfigurationOverride(ITaskConfigurationSerializationContext ctx,
            ITaskConfiguration configuration)
        {
            Guard.VerifyArgumentNotNull(configuration, nameof(configuration));

            bool isKwtFromProp = false;
            // Without an IsKwtFromProp key the current mode is kept. Only the setting for that
            // mode is taken, a name in property mode or an ID otherwise, and the other setting is
            // left untouched.
            if (configuration.TryGetValue(TaskConfigurationConstants.IsKwtFromProp, out isKwtFromProp))
            {
                IsKeywordTypeConfigurationFromPropertyBag = isKwtFromProp;
            }
            if (IsKeywordTypeConfigurationFromPropertyBag)
            {
                string propName;
                if (configuration.TryGetValue(TaskConfigurationConstants.KwtPropertyName, out propName))
                {
                    PropertyName = propName;
                }
            }
            else
            {
                IItemID kwt;
                if (configuration.TryGetValue(TaskConfigurationConstants.KeywordType, out kwt) 
                    && kwt != null)
                {
                    KeywordTypeID = kwt?.ID;
                }
            }
        }

        protected override void ConvertToStudioTaskConfigurationOverride(ITaskConfigurationSerializationContext ctx,
            ITaskConfiguration configuration)
        {
            Guard.VerifyArgumentNotNull(ctx, nameof(ctx));
            Guard.VerifyArgumentNotNull(configuration, nameof(configuration));

            configuration.Set(TaskConfigurationConstants.IsKwtFromProp, IsKeywordTypeConfigurationFromPropertyBag);

            // Only the setting for the current mode is exported, so the other one is not carried
            // into the Studio configuration.
            if (IsKeywordTypeConfigurationFromPropertyBag)
            {
                configuration.Set(TaskConfigurationConstants.KwtPropertyName, PropertyName ?? string.Empty);
            }
            else
            {
                if (KeywordTypeID != null)
                {
                    configuration.Set(
                        TaskConfigurationConstants.KeywordType
                        , ctx.ItemID.Create(IDType.KeywordType, (long) KeywordTypeID));
                }
            }
        }

        /// <summary>
        /// Key names for the Studio configuration entries. They differ from the "PropertyName" bag
        /// key used by ReadOverride and WriteOverride.
        /// </summary>
        internal static class TaskConfigurationConstants
        {
            public const string IsKwtFromProp = "IsKwtFromProp";
            public const string KwtPropertyName = "KwtPropertyName";
            public const string KeywordType = "KeywordType";
        }
    }
}
