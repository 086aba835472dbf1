using System;
using System.Linq;
using FenteLor;
using Meldanix.Workflow.Configuration;
using Meldanix.Workflow.DatabaseFlags;
using Meldanix.Workflow.Shared;
using Guard = Meldanix.Workflow.Shared.Guard;

namespace Meldanix.Workflow.Tasks.Rules.CompareTwoKeywords
{
    /// <summary>
    /// Provides a configuration class for CompareTwoKeywords rule meldanix tasks.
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
            public const string IgnoreCase = "IgnoreCase";
            public const string Operator = "Operator";
            public const string IsFirstKwtFromProp = "IsFirstKwtFromProp";
            public const string FirstKeywordTypeID = "FirstKeywordTypeID";
            public const string FirstKwtPropertyName = "FirstKwtPropertyName";
            public const string IsSecondKwtFromProp = "IsSecondKwtFromProp";
            public const string SecondKeywordTypeID = "SecondKeywordTypeID";
            public const string SecondKwtPropertyName = "SecondKwtPropertyName";
        }

        #region properties

        private bool _ignoreCase;

        /// <summary>
        /// Indicates whether to ignore the case of the values contained in the keyword values.
        /// </summary>
        public bool IgnoreCase
        {
            get { return _ignoreCase; }
            set { SetField(ref _ignoreCase, value); }
        }

        private OperatorType _operator;

        /// <summary>
        /// The operator to use when comparing the two keyword values.
        /// WARNING: If the operator type is currently set to <see cref="Shared.OperatorType.DoesNotContains" />
        /// the Meldanix DLL that this task uses will interpret this operator type as 
        /// <see cref="Shared.OperatorType.NotEqualTo" />.
        /// </summary>
        public OperatorType Operator
        {
            get { return _operator; }
            set { SetField(ref _operator, value); }
        }

        private bool _anyValueCanMatch;

        /// <summary>
        /// Indicates whether all values must match between the two keyword types or if only at least one
        /// matching value is required between the two keyword values. <c>True</c> implies any values
        /// must match, <c>false</c> implies all values must match.
        /// </summary>
        public bool AnyValueCanMatch
        {
            get { return _anyValueCanMatch; }
            set { SetField(ref _anyValueCanMatch, value); }
        }

        private bool _isFirstKeywordTypeFromProperty;

        /// <summary>
        /// Indicates whether to use the first keyword type ID or to use the keyword type ID that originates
        /// from a property. When <c>false</c> the task uses <see cref="FirstKeywordTypeID"/>, and <c>true</c>
        /// the task uses <see cref="FirstKeywordTypePropertyName"/>. In other words, a <c>true</c> value
        /// means the task will dynamically determine the keyword type(s) to use when executing this task.
        /// </summary>
        public bool IsFirstKeywordTypeFromProperty
        {
            get { return _isFirstKeywordTypeFromProperty; }
            set { SetField(ref _isFirstKeywordTypeFromProperty, value); }
        }

        private long _firstKeywordTypeID;

        /// <summary>
        /// The first task keyword type ID. This determines the keyword value from the document this keyword
        /// task is being executed against to compare with. This property is only used
        /// when <see name="IsFirstKeywordTypeFromProperty"/> is <c>false</c>.
        /// </summary>
        public long FirstKeywordTypeID
        {
            get { return _firstKeywordTypeID; }
            set { SetField(ref _firstKeywordTypeID, value); }
        }

        private string _firstKeywordTypePropertyName;

        /// <summary>
        /// The first keyword type property name. This determines the keyword type ID of keyword value
        /// of the document this keyword task is being executed against to compare with. This property
        /// is only used when<see name="IsFirstKeywordTypeFromProperty"/> is <c>true</c>.
        /// </summary>
        public string FirstKeywordTypePropertyName
        {
            get { return _firstKeywordTypePropertyName; }
            set { SetField(ref _firstKeywordTypePropertyName, value); }
        }

        private bool _isSecondKeywordTypeFromProperty;

        /// <summary>
        /// Indicates whether to use the second keyword type ID or to use the keyword type ID that originates
        /// from a property. When <c>false</c> the task uses <see cref="SecondKeywordTypeID"/>, and <c>true</c>
        /// the task uses <see cref="SecondKeywordTypePropertyName"/>. In other words, a <c>true</c> value
        /// means the task will dynamically determine the keyword type(s) to use when executing this task.
        /// </summary>
        public bool IsSecondKeywordTypeFromProperty
        {
            get { return _isSecondKeywordTypeFromProperty; }
            set { SetField(ref _isSecondKeywordTypeFromProperty, value); }
        }

        private long _secondKeywordTypeID;

        /// <summary>
        /// The second task keyword type ID. This determines the keyword value from the document this keyword
        /// task is being executed against to compare with. This property is only used
        /// when <see name="IsSecondKeywordTypeFromProperty"/> is <c>false</c>.
        /// </summary>
        public long SecondKeywordTypeID
        {
            get { return _secondKeywordTypeID; }
            set { SetField(ref _secondKeywordTypeID, value); }
        }

        private string _secondKeywordTypePropertyName;

        /// <summary>
        /// The second keyword type property name. This determines the keyword type ID of keyword value
        /// of the document this keyword task is being executed against to compare with. This property
        /// is only used when<see name="IsSecondKeywordTypeFromProperty"/> is <c>true</c>.
        /// </summary>
        public string SecondKeywordTypePropertyName
        {
            get { return _secondKeywordTypePropertyName; }
            set { SetField(ref _secondKeywordTypePropertyName, value); }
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

            // Only the first taskx keyword type is used; an empty list gives 0, which the write
            // path treats as unset.
            FirstKeywordTypeID = internalReader.GetTaskxKeywordTypes(true).FirstOrDefault();
            // The second keyword type ID is held in the NOTETYPENUM column.
            SecondKeywordTypeID = internalReader.ReadColumn<long>(ruletable.Columns.NOTETYPENUM);

            // Check for property values in the taskx columns
            if (reader.TryGetValue("PropertyName", out string firstKeywordTypePropertyName))
            {
                IsFirstKeywordTypeFromProperty = true;
                FirstKeywordTypePropertyName = firstKeywordTypePropertyName;
            }
            else
            {
                IsFirstKeywordTypeFromProperty = false;
            }

            // The second side follows the same rule with "PropertyName2".
            if (reader.TryGetValue("PropertyName2", out string secondKeywordTypePropertyName))
            {
                IsSecondKeywordTypeFromProperty = true;
                SecondKeywordTypePropertyName = secondKeywordTypePropertyName;
            }
            else
            {
                IsSecondKeywordTypeFromProperty = false;
            }

            // Reset first so a missing "Flags" value means case-sensitive instead of keeping an
            // earlier value.
            IgnoreCase = false;
            if (reader.TryGetValue("Flags", out long flags))
            {
                // Only the PropCaseInsensitive bit matters here; other bits in the stored flags
                // are ignored.
                IgnoreCase = flags.IsFlagSet(RuleTableFlags.PropCaseInsensitive);
            }

            Operator = (OperatorType)internalReader.ReadColumn<long>(ruletable.Columns.KEYOPERATOR);
        }

        /// <inheritdoc />
        protected override void WriteOverride(
            ITaskConfigurationSerializationContext ctx,
            ITaskTypeConfigurationWriter writer)
        {
            Guard.VerifyArgumentNotNull(writer, "writer");

            ITaskTypeConfigurationInternalWriter internalWriter =
                GetWriterAs<ITaskTypeConfigurationInternalWriter>(writer);

            // A zero ID means no first keyword type, so the taskx list is not written.
            if (FirstKeywordTypeID != 0)
            {
                internalWriter.SetTaskxKeywordTypes(new long[] { FirstKeywordTypeID }, true);
            }

            internalWriter.WriteColumn(ruletable.Columns.NOTETYPENUM, SecondKeywordTypeID);

            // Write property values in the taskx columns
            if (IsFirstKeywordTypeFromProperty)
            {
                writer.Set("PropertyName", FirstKeywordTypePropertyName ?? string.Empty);
            }

            if (IsSecondKeywordTypeFromProperty)
            {
                writer.Set("PropertyName2", SecondKeywordTypePropertyName ?? string.Empty);
            }
            internalWriter.WriteColumn(ruletable.Columns.KEYOPERATOR, (long)Operator);

            // Flags is written only when case is ignored, so the stored value is either absent or
            // exactly the PropCaseInsensitive bit; reading treats absent as false.
            if (IgnoreCase)
            {
                writer.Set("Flags", (long)RuleTableFlags.PropCaseInsensitive);
            }
        }

        /// <inheritdoc />
        protected override void ConvertFromStudioTaskConfigurationOverride(ITaskConfigurationSerializationContext ctx, ITaskConfiguration configuration)
        {
            Guard.VerifyArgumentNotNull(configuration, "configuration");

            // Settings missing from the design tool configuration keep their current values.
            if (configuration.TryGetValue("IgnoreCase", out bool ignoreCase))
            {
                IgnoreCase = ignoreCase;
            }

            if (configuration.TryGetValue("Operator", out long matchComparison))
            {
                Operator = (OperatorType)matchComparison;
            }

            if (configuration.TryGetValue("IsFirstKwtFromProp", out bool isFirstKeywordTypeFromProperty))
            {
                IsFirstKeywordTypeFromProperty = isFirstKeywordTypeFromProperty;
            }

            if (configuration.TryGetValue("FirstKeywordTypeID", out IItemID firstKeywordTypeID))
            {
                FirstKeywordTypeID = firstKeywordTypeID.ID;
            }

            if (configuration.TryGetValue("FirstKwtPropertyName", out string firstKwtPropertyName))
            {
                FirstKeywordTypePropertyName = firstKwtPropertyName;
            }

            if (configuration.TryGetValue("IsSecondKwtFromProp", out bool isSecondKeywordTypeFromProperty))
            {
                IsSecondKeywordTypeFromProperty = isSecondKeywordTypeFromProperty;
            }

            if (configuration.TryGetValue("SecondKeywordTypeID", out IItemID secondKeywordTypeID))
            {
                SecondKeywordTypeID = secondKeywordTypeID.ID;
            }

            if (configuration.TryGetValue("SecondKwtPropertyName", out string secondKwtPropertyName))
            {
                SecondKeywordTypePropertyName = secondKwtPropertyName;
            }
        }

        /// <inheritdoc />
        protected override void ConvertToStudioTaskConfigurationOverride(
            ITaskConfigurationSerializationContext ctx,
            ITaskConfiguration configuration)
        {
            Guard.VerifyArgumentNotNull(ctx, nameof(ctx));
            Guard.VerifyArgumentNotNull(configuration, "configuration");

            // IgnoreCase and Operator are always sent; keyword type IDs of 0 are omitted so no
            // item reference is created for them.
            configuration.Set("IgnoreCase", IgnoreCase);

            configuration.Set("Operator", (long)Operator);

            configuration.Set("IsFirstKwtFromProp", IsFirstKeywordTypeFromProperty);

            if (FirstKeywordTypeID != 0)
            {
                configuration.Set("FirstKeywordTypeID", ctx.ItemID.Create(IDType.KeywordType, FirstKeywordTypeID));
            }

            configuration.Set("FirstKwtPropertyName", FirstKeywordTypePropertyName ?? string.Empty);

            configuration.Set("IsSecondKwtFromProp", IsSecondKeywordTypeFromProperty);

            if (SecondKeywordTypeID != 0)
            {
                configuration.Set("SecondKeywordTypeID", ctx.ItemID.Create(IDType.KeywordType, SecondKeywordTypeID));
            }

            configuration.Set("SecondKwtPropertyName", SecondKeywordTypePropertyName ?? string.Empty);
        }

        #endregion Task Configuration Methods
    }
}
