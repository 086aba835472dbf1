using System;
using FenteLor;
using Meldanix.Workflow.Configuration;
using Meldanix.Workflow.DatabaseFlags;
using Meldanix.Workflow.Shared;
using Guard = Meldanix.Workflow.Shared.Guard;

namespace Meldanix.Workflow.Tasks.Rules.CompareTwoProperties
{
    /// <summary>
    /// Provides a configuration class for CompareTwoProperties rule meldanix tasks.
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
            public const string PropertyName = "PropertyName";
            public const string PropertyName2 = "PropertyName2";
            public const string IgnoreCase = "IgnoreCase";
            public const string Operator = "Operator";
            public const string Flags = "Flags";
        }

        #region properties

        private string _propertyName;

        /// <summary>
        /// The name of the first property used to obtain the left operand value for a document.
        /// </summary>
        public string PropertyName
        {
            get { return _propertyName; }
            set { SetField(ref _propertyName, value); }
        }

        private string _propertyName2;

        /// <summary>
        /// The name of the second property used to obtain the right operand value for a document.
        /// </summary>
        public string PropertyName2
        {
            get { return _propertyName2; }
            set { SetField(ref _propertyName2, value); }
        }

        private bool _ignoreCase;

        /// <summary>
        /// Indicates whether or not to ignore the case of the keyword values being compared.
        /// </summary>
        public bool IgnoreCase
        {
            get { return _ignoreCase; }
            set { SetField(ref _ignoreCase, value); }
        }

        private OperatorType _operator;

        /// <summary>
        /// The operator to use when evaluating the rule.  This value determines how to compare the value
        /// of the two properties.  The valid operators are:
        /// 
        /// <see cref="Meldanix.Workflow.Shared.OperatorType.EqualTo" />
        /// <see cref="Meldanix.Workflow.Shared.OperatorType.NotEqualTo" />
        /// <see cref="Meldanix.Workflow.Shared.OperatorType.GreaterThan" />
        /// <see cref="Meldanix.Workflow.Shared.OperatorType.LessThan" />
        /// <see cref="Meldanix.Workflow.Shared.OperatorType.Contains" />
        /// <see cref="Meldanix.Workflow.Shared.OperatorType.DoesNotContains" />
        /// </summary>
        public OperatorType Operator
        {
            get { return _operator; }
            set { SetField(ref _operator, value); }
        }

        private bool _anyValueCanMatch;

        /// <summary>
        /// Indicates whether any single value that matches between the two keyword types is sufficient for
        /// this rule to evaluate <c>true</c>.  If this flag is set to <c>false</c> then all the values in the
        /// two keyword types need to match for the rule to evaluate <c>true</c>, otherwise if the flag is
        /// set to <c>true</c> any value matching between the two keyword types will cause the rule to evaluate
        /// <c>true</c>.  By default this flag is set to <c>false</c>, implying all values must match.
        /// </summary>
        public bool AnyValueCanMatch
        {
            get { return _anyValueCanMatch; }
            set { SetField(ref _anyValueCanMatch, value); }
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

            // The operator long is cast to the enum without validation.
            Operator = (OperatorType)internalReader.ReadColumn<long>(ruletable.Columns.KEYOPERATOR);

            // Missing property names read back as empty strings rather than null.
            PropertyName = reader.Get(TaskConfigurationConstants.PropertyName, String.Empty);
            PropertyName2 = reader.Get(TaskConfigurationConstants.PropertyName2, String.Empty);

            // In this task NOTETYPENUM holds flags, not a keyword type ID: only its
            // PropCaseInsensitive bit is used.
            long notetypenum = internalReader.ReadColumn<long>(ruletable.Columns.NOTETYPENUM);
            IgnoreCase = notetypenum.IsFlagSet(RuleTableFlags.PropCaseInsensitive);

            // A missing "Flags" value reads as 0, so AnyValueCanMatch defaults to false (all
            // values must match).
            long flags = reader.Get(TaskConfigurationConstants.Flags, 0L);
            AnyValueCanMatch = flags.IsFlagSet(RuleTableFlags.RequireCommonKWsPresent);
        }

        /// <inheritdoc />
        protected override void WriteOverride(
            ITaskConfigurationSerializationContext ctx,
            ITaskTypeConfigurationWriter writer)
        {
            Guard.VerifyArgumentNotNull(writer, "writer");

            ITaskTypeConfigurationInternalWriter internalWriter =
                GetWriterAs<ITaskTypeConfigurationInternalWriter>(writer);

            // NOTETYPENUM starts from 0, so apart from PropCaseInsensitive every bit is cleared on
            // each write.
            long notetypenum = 0;
            notetypenum = notetypenum.SetFlag(RuleTableFlags.PropCaseInsensitive, IgnoreCase);
            internalWriter.WriteColumn(ruletable.Columns.NOTETYPENUM, notetypenum);
            internalWriter.WriteColumn(ruletable.Columns.KEYOPERATOR, (long)Operator);

            writer.Set(TaskConfigurationConstants.PropertyName, PropertyName ?? String.Empty);
            writer.Set(TaskConfigurationConstants.PropertyName2, PropertyName2 ?? String.Empty);

            // Flags is always written, even as 0, and holds only the RequireCommonKWsPresent bit
            // for AnyValueCanMatch.
            long flags = 0;
            flags = flags.SetFlag(RuleTableFlags.RequireCommonKWsPresent, AnyValueCanMatch);
            writer.Set(TaskConfigurationConstants.Flags, flags);
        }

        /// <inheritdoc />
        protected override void ConvertFromStudioTaskConfigurationOverride(
            ITaskConfigurationSerializationContext ctx,
            ITaskConfiguration configuration)
        {
            Guard.VerifyArgumentNotNull(configuration, "configuration");

            if (configuration.TryGetValue("PropertyName", out string propertyName))
            {
                PropertyName = propertyName;
            }

            if (configuration.TryGetValue("PropertyName2", out string propertyName2))
            {
                PropertyName2 = propertyName2;
            }

            if (configuration.TryGetValue("IgnoreCase", out bool ignoreCase))
            {
                IgnoreCase = ignoreCase;
            }

            if (configuration.TryGetValue("Operator", out long matchComparison))
            {
                Operator = (OperatorType)matchComparison;
            }

            // Unlike the other settings, AnyValueCanMatch is always reset: when "Flags" is
            // missing, flags stays 0 and the value becomes false.
            long flags = 0;
            configuration.TryGetValue("Flags", out flags);
            AnyValueCanMatch = flags.IsFlagSet(RuleTableFlags.RequireCommonKWsPresent);
        }

        /// <inheritdoc />
        protected override void ConvertToStudioTaskConfigurationOverride(
            ITaskConfigurationSerializationContext ctx,
            ITaskConfiguration configuration)
        {
            Guard.VerifyArgumentNotNull(ctx, nameof(ctx));
            Guard.VerifyArgumentNotNull(configuration, "configuration");

            configuration.Set("PropertyName", PropertyName ?? String.Empty);
            configuration.Set("PropertyName2", PropertyName2 ?? String.Empty);

            configuration.Set("IgnoreCase", IgnoreCase);

            configuration.Set("Operator", (long)Operator);

            // Flags carries only the RequireCommonKWsPresent bit, mirroring how the database value
            // is written.
            long flags = 0;
            flags = flags.SetFlag(RuleTableFlags.RequireCommonKWsPresent, AnyValueCanMatch);
            configuration.Set("Flags", flags);
        }

        #endregion Task Configuration Methods
    }
}
