using System.Linq;
using FenteLor;
using Meldanix.Workflow.Configuration;
using Meldanix.Workflow.Shared;
using Guard = Meldanix.Workflow.Shared.Guard;

namespace Meldanix.Workflow.Tasks.Rules.CompareKeywordValuesForThisAndRelatedDocument
{
    /// <summary>
    /// Provides a configuration class for CompareKeywordValuesForThisAndRelatedDocument rule meldanix tasks.
    /// </summary>
    public class TaskConfiguration :
        TaskConfigurationBase
    {
        #region constructors
        /// <summary>
        /// Default constructor.
        /// </summary>
        public TaskConfiguration()
        {
        }
        #endregion constructors

        private static class TaskConfigurationConstants
        {
            public const string IsPrimaryKeywordTypeFromProperty = "IsPrimaryKwtFromProp";
            public const string PrimaryKeywordTypeID = "PrimaryKeywordTypeID";
            public const string PrimaryKeywordTypePropertyName = "PrimaryKwtPropertyName";
            public const string IsRelatedKeywordTypeFromProperty = "IsRelatedKwtFromProp";
            public const string RelatedKeywordTypeID = "RelatedKeywordTypeID";
            public const string RelatedKeywordTypePropertyName = "RelatedKwtPropertyName";
            public const string OperatorType = "Operator";
        }

        #region properties

        private bool _isPrimaryKeywordTypeFromProperty;

        /// <summary>
        /// Indicates whether to use the keyword type ID of the primary document or the keyword type ID from an
        /// object's property value. When <c>false</c> the task uses 
        /// <see name="PrimaryKeywordTypeID"/>, and <c>true</c> the task uses
        /// <see name="PrimaryKeywordTypePropertyName"/>. 
        /// </summary>
        public bool IsPrimaryKeywordTypeFromProperty
        {
            get { return _isPrimaryKeywordTypeFromProperty; }
            set { SetField(ref _isPrimaryKeywordTypeFromProperty, value); }
        }

        private long _primaryKeywordTypeID;

        /// <summary>
        /// The primary task keyword type ID. This determines the keyword value from the document this keyword
        /// task is being executed against to compare with the related document. This property is only used
        /// when <see name="IsPrimaryKeywordTypeFromProperty"/> is <c>false</c>.
        /// </summary>
        public long PrimaryKeywordTypeID
        {
            get { return _primaryKeywordTypeID; }
            set { SetField(ref _primaryKeywordTypeID, value); }
        }

        private string _primaryKeywordTypePropertyName;

        /// <summary>
        /// The primary keyword type property name. This determines the keyword type ID of keyword value
        /// of the document this keyword task is being executed against. This property is only used when
        /// <see name="IsPrimaryKeywordTypeFromProperty"/> is <c>true</c>.
        /// </summary>
        public string PrimaryKeywordTypePropertyName
        {
            get { return _primaryKeywordTypePropertyName; }
            set { SetField(ref _primaryKeywordTypePropertyName, value); }
        }

        private bool _isRelatedKeywordTypeFromProperty;

        /// <summary>
        /// Indicates whether to use the keyword type ID of the related document or the keyword type ID that
        /// originates from a property. When <c>false</c> the task uses 
        /// <see name="RelatedKeywordTypeID"/>, and <c>true</c> the task uses
        /// <see name="RelatedKeywordTypePropertyName"/>. 
        /// </summary>
        public bool IsRelatedKeywordTypeFromProperty
        {
            get { return _isRelatedKeywordTypeFromProperty; }
            set { SetField(ref _isRelatedKeywordTypeFromProperty, value); }
        }

        private long _relatedKeywordTypeID;

        /// <summary>
        /// The related task keyword type ID. This determines the keyword value from the document this keyword
        /// task is being executed against to compare with. This property is only used
        /// when <see name="IsRelatedKeywordTypeFromProperty"/> is <c>false</c>.
        /// </summary>
        public long RelatedKeywordTypeID
        {
            get { return _relatedKeywordTypeID; }
            set { SetField(ref _relatedKeywordTypeID, value); }
        }

        private string _relatedKeywordTypePropertyName;

        /// <summary>
        /// The related keyword type property name. This determines the keyword type ID of keyword value
        /// of the document this keyword task is being executed against to compare with. This property
        /// is only used when<see name="IsRelatedKeywordTypeFromProperty"/> is <c>true</c>.
        /// </summary>
        public string RelatedKeywordTypePropertyName
        {
            get { return _relatedKeywordTypePropertyName; }
            set { SetField(ref _relatedKeywordTypePropertyName, value); }
        }

        private OperatorType _operatorType;

        /// <summary>
        /// The operator to use when testing the keyword values.
        /// NOTE: If the operator is <see cref="Shared.OperatorType.DoesNotContains" /> the Meldanix DLL
        /// this task uses interprets this operator as <see cref="Shared.OperatorType.NotEqualTo" />.
        /// </summary>
        public OperatorType OperatorType
        {
            get => _operatorType;
            set => SetField(ref _operatorType, value);
        }
        #endregion properties

        #region Task Configuration Methods

        /// <inheritdoc />
        protected override void ReadOverride(
            ITaskConfigurationSerializationContext ctx,
            ITaskTypeConfigurationReader reader)
        {
            Guard.VerifyArgumentNotNull(reader, "reader");

            ITaskTypeConfigurationInternalReader internalReader = GetReaderAs<ITaskTypeConfigurationInternalReader>(reader);

            // Only the first keyword type of the taskx list is kept; when the list is empty
            // FirstOrDefault yields 0, which the write path treats as "no keyword type" and skips.
            PrimaryKeywordTypeID = internalReader.GetTaskxKeywordTypes(true).FirstOrDefault();
            // The related keyword type ID shares the rule table's NOTETYPENUM column, so it lives
            // in a different store than the primary ID.
            RelatedKeywordTypeID = internalReader.ReadColumn<long>(ruletable.Columns.NOTETYPENUM);

            // Check for property values in the taskx columns
            if (reader.TryGetValue("PropertyName", out string primaryKeywordTypePropertyName))
            {
                IsPrimaryKeywordTypeFromProperty = true;
                // The value is read a second time through Get instead of using the out variable;
                // both read the same "PropertyName" key.
                PrimaryKeywordTypePropertyName = reader.Get("PropertyName", string.Empty);
            }
            else
            {
                IsPrimaryKeywordTypeFromProperty = false;
            }

            // Same rule for the related side: a stored "PropertyName2" value is what switches it
            // to property mode.
            if (reader.TryGetValue("PropertyName2", out string relatedKeywordTypePropertyName))
            {
                IsRelatedKeywordTypeFromProperty = true;
                RelatedKeywordTypePropertyName = reader.Get("PropertyName2", string.Empty);
            }
            else
            {
                IsRelatedKeywordTypeFromProperty = false;
            }
            // The stored long is cast straight to the enum with no range check, so an unknown
            // number becomes an undefined OperatorType value.
            OperatorType = (OperatorType)internalReader.ReadColumn<long>(ruletable.Columns.KEYOPERATOR);
        }

        /// <inheritdoc />
        protected override void WriteOverride(
            ITaskConfigurationSerializationContext ctx,
            ITaskTypeConfigurationWriter writer)
        {
            Guard.VerifyArgumentNotNull(writer, "writer");

            ITaskTypeConfigurationInternalWriter internalWriter =
                GetWriterAs<ITaskTypeConfigurationInternalWriter>(writer);

            // A zero ID means none was chosen, so the taskx keyword type list is left as it was
            // rather than written with 0.
            if (PrimaryKeywordTypeID != 0)
            {
                internalWriter.SetTaskxKeywordTypes(new long[] { PrimaryKeywordTypeID }, true);
            }

            internalWriter.WriteColumn(ruletable.Columns.NOTETYPENUM, RelatedKeywordTypeID);

            // Write property values in the taskx columns
            if (IsPrimaryKeywordTypeFromProperty)
            {
                writer.Set("PropertyName", PrimaryKeywordTypePropertyName ?? string.Empty);
            }

            if (IsRelatedKeywordTypeFromProperty)
            {
                writer.Set("PropertyName2", RelatedKeywordTypePropertyName ?? string.Empty);
            }
            internalWriter.WriteColumn(ruletable.Columns.KEYOPERATOR, (long)OperatorType);
        }

        /// <inheritdoc />
        protected override void ConvertFromStudioTaskConfigurationOverride(ITaskConfigurationSerializationContext ctx, ITaskConfiguration configuration)
        {
            Guard.VerifyArgumentNotNull(configuration, "configuration");


            // Each setting is applied only when the design tool supplies it, so missing keys leave
            // the current values untouched.
            if (configuration.TryGetValue("IsPrimaryKwtFromProp", out bool isPrimaryKeywordTypeFromProperty))
            {
                IsPrimaryKeywordTypeFromProperty = isPrimaryKeywordTypeFromProperty;
            }

            if (configuration.TryGetValue("PrimaryKeywordTypeID", out IItemID primaryKeywordTypeID))
            {
                // Only the numeric ID of the design tool's item reference is kept.
                PrimaryKeywordTypeID = primaryKeywordTypeID.ID;
            }

            if (configuration.TryGetValue("PrimaryKwtPropertyName", out string primaryKwtPropertyName))
            {
                PrimaryKeywordTypePropertyName = primaryKwtPropertyName;
            }

            if (configuration.TryGetValue("IsRelatedKwtFromProp", out bool isRelatedKeywordTypeFromProperty))
            {
                IsRelatedKeywordTypeFromProperty = isRelatedKeywordTypeFromProperty;
            }

            if (configuration.TryGetValue("RelatedKeywordTypeID", out IItemID relatedKeywordTypeID))
            {
                RelatedKeywordTypeID = relatedKeywordTypeID.ID;
            }

            if (configuration.TryGetValue("RelatedKwtPropertyName", out string relatedKwtPropertyName))
            {
                RelatedKeywordTypePropertyName = relatedKwtPropertyName;
            }

            // The operator travels as a long in the design tool format, matching the KEYOPERATOR
            // column.
            if (configuration.TryGetValue("Operator", out long matchComparison))
            {
                OperatorType = (OperatorType)matchComparison;
            }
        }

        /// <inheritdoc />
        protected override void ConvertToStudioTaskConfigurationOverride(
            ITaskConfigurationSerializationContext ctx,
            ITaskConfiguration configuration)
        {
            Guard.VerifyArgumentNotNull(ctx, nameof(ctx));
            Guard.VerifyArgumentNotNull(configuration, "configuration");

            // Flags and property names are always sent, with null names becoming empty strings,
            // while IDs of 0 are left out so no item reference is built for an unset keyword type.
            configuration.Set("IsPrimaryKwtFromProp", IsPrimaryKeywordTypeFromProperty);

            if (PrimaryKeywordTypeID != 0)
            {
                configuration.Set("PrimaryKeywordTypeID", ctx.ItemID.Create(IDType.KeywordType, PrimaryKeywordTypeID));
            }

            configuration.Set("PrimaryKwtPropertyName", PrimaryKeywordTypePropertyName ?? string.Empty);

            configuration.Set("IsRelatedKwtFromProp", IsRelatedKeywordTypeFromProperty);

            if (RelatedKeywordTypeID != 0)
            {
                configuration.Set("RelatedKeywordTypeID", ctx.ItemID.Create(IDType.KeywordType, RelatedKeywordTypeID));
            }

            configuration.Set("RelatedKwtPropertyName", RelatedKeywordTypePropertyName ?? string.Empty);

            configuration.Set("Operator", (long)OperatorType);
        }

        #endregion Task Configuration Methods
    }
}
