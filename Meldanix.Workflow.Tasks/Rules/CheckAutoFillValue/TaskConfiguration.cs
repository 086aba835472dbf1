/*
 * Holds the settings of a keyword check rule and moves them between two forms. ReadOverride and
 * WriteOverride use the stored rule settings: the keyset and keyword type numbers go under named
 * keys, while the operator, flags and check values go through the internal reader and writer. The
 * two Convert overrides exchange the same properties with the designer's configuration under the
 * keys of TaskConfigurationConstants, sending the keyset and keyword types as item IDs. All six
 * properties go through SetField, and the read and convert steps change only the properties whose
 * values they find or default.
 */
namespace Meldanix.Workflow.Tasks.Rules.CheckAutoFillValue
{
    using FenteLor;
    using Meldanix.Workflow.Configuration;
    using Meldanix.Workflow.Shared;
    using Guard = Meldanix.Workflow.Shared.Guard;
    using System;
    using System.Linq;

    /// <summary>
    /// Settings for a rule that checks a keyword value against a list. The property names differ
    /// from the storage keys: SecondKeyTypeID is stored under KeyTypeNum and KeywordType under
    /// SecondKeyTypeNum.
    /// </summary>
    public class TaskConfiguration : TaskConfigurationBase
    {
        #region Private Fields
        /// <summary>
        /// Keyset number, stored under KeysetNum; zero means not set, and ConvertToStudio then
        /// leaves the KeySetID key out.
        /// </summary>
        private long _keySetID;
        private long _secondKeyTypeID;
        /// <summary>
        /// The keyword type whose value is checked, exposed as KeywordType; ReadOverride replaces
        /// it only with a nonzero stored number.
        /// </summary>
        private long _keyTypeToCheck;
        /// <summary>
        /// Saved as a rule table column, not under the Flags key of ConfigurationItemKeys.
        /// </summary>
        private long _flags;
        private OperatorType _operator;
        /// <summary>
        /// Comparison values in stored order; null until read, set or converted, since the
        /// constructor sets nothing.
        /// </summary>
        private string[] _keyValues;
        #endregion

        #region Constructor
        public TaskConfiguration() { }
        #endregion

        #region TaskConfigurationBase Overides
        public long KeySetID
        {
            get
            {
                return _keySetID;
            }
            set
            {
                this.SetField(ref this._keySetID, value);
            }
        }

        public long SecondKeyTypeID
        {
            get
            {
                return _secondKeyTypeID;
            }
            set
            {
                this.SetField(ref this._secondKeyTypeID, value);
            }
        }

        public long KeywordType
        {
            get
            {
                return _keyTypeToCheck;
            }
            set
            {
                this.SetField(ref this._keyTypeToCheck, value);
            }
        }

        public long Flags
        {
            get
            {
                return _flags;
            }
            set
            {
                this.SetField(ref this._flags, value);
            }
        }

        public OperatorType Operator
        {
            get
            {
                return _operator;
            }
            set
            {
                this.SetField(ref this._operator, value);
            }
        }

        public string[] KeyValues
        {
            get
            {
                return _keyValues;
            }
            set
            {
                this.SetField(ref this._keyValues, value);
            }
        }

        protected override void ReadOverride(ITaskConfigurationSerializationContext ctx, ITaskTypeConfigurationReader reader)
        {
            Guard.VerifyArgumentNotNull(reader, nameof(reader));

            // The operator, flags and check values are not named keys, so they need the internal
            // reader, which is taken before any value is read.
            var readerInternal = GetReaderAs<ITaskTypeConfigurationInternalReader>(reader);

            // A keyset or keyword type that is zero or missing leaves the current value in place
            // instead of overwriting it.
            var keyset = reader.Get(ConfigurationItemKeys.KeysetNum, 0L);
            if (keyset > 0)
                this.KeySetID = keyset;
            // Unlike the keyset, a missing KeyTypeNum still overwrites SecondKeyTypeID, with the
            // default 0.
            this.SecondKeyTypeID = reader.Get(ConfigurationItemKeys.KeyTypeNum, 0L);

            var secKeywordType = reader.Get(ConfigurationItemKeys.SecondKeyTypeNum, 0L);
            if (secKeywordType != 0)
                KeywordType = secKeywordType;

            // The stored long is cast without a range check, so any number lands in Operator.
            this.Operator = (OperatorType)readerInternal.ReadColumn<long>(ruletable.Columns.KEYOPERATOR);
            // IsNotBlank takes no comparison values, so its check value rows are neither read nor
            // written and KeyValues is left unchanged.
            if (this.Operator != OperatorType.IsNotBlank)
            {
                var keyCheckValues = readerInternal.GetTaskxCheckKeywordValues();
                // Only the second item of each returned pair is kept, in the returned order; no
                // pairs give an empty array.
                this.KeyValues = keyCheckValues.Select(o => o.Item2).ToArray();
            }

            this.Flags = readerInternal.ReadColumn<long>(ruletable.Columns.FLAGS);
        }

        protected override void WriteOverride(ITaskConfigurationSerializationContext ctx, ITaskTypeConfigurationWriter writer)
        {
            Guard.VerifyArgumentNotNull(writer, nameof(writer));

            var writerInternal = GetWriterAs<ITaskTypeConfigurationInternalWriter>(writer);

            // Zero values are written as they are, so an unset keyset is saved as 0 under
            // KeysetNum.
            writer.Set(ConfigurationItemKeys.KeysetNum, this.KeySetID);
            writer.Set(ConfigurationItemKeys.KeyTypeNum, this.SecondKeyTypeID);

            writer.Set(ConfigurationItemKeys.SecondKeyTypeNum, this.KeywordType);

            writerInternal.WriteColumn(ruletable.Columns.KEYOPERATOR, (long)Operator);
            // The same IsNotBlank test as in ReadOverride, so a rule written without values is
            // also read without them.
            if (this.Operator != OperatorType.IsNotBlank)
            {
                // The check values are written under SecondKeyTypeID, not under KeywordType.
                writerInternal.SetRulexCheckKeywordValues(this.SecondKeyTypeID, this.KeyValues);
            }

            writerInternal.WriteColumn(ruletable.Columns.FLAGS, this.Flags);
        }

        protected override void ConvertFromStudioTaskConfigurationOverride(ITaskConfigurationSerializationContext ctx,
            ITaskConfiguration configuration)
        {
            Guard.VerifyArgumentNotNull(configuration, nameof(configuration));

            // A missing KeySetID or KeywordType keeps the current value; since ConvertToStudio
            // leaves these keys out when they are zero, a zero survives a round trip through the
            // designer.
            if (configuration.TryGetValue<IItemID>(TaskConfigurationConstants.KeySetID, out var keySetId))
                this.KeySetID = keySetId.ID;

            if (configuration.TryGetValue<IItemID>(TaskConfigurationConstants.KeywordType, out var keywordTypeId))
                this.KeywordType = keywordTypeId.ID;

            if (configuration.TryGetValue<IItemID>(TaskConfigurationConstants.SecondaryKeyType, out var secondaryKeyType))
            {
                // For example, a designer None sets 0, which ConvertToStudio sends back as None.
                if (secondaryKeyType.IsNone)
                    this.SecondKeyTypeID = 0;
                else
                    this.SecondKeyTypeID = secondaryKeyType.ID;
            }

            // When Flags is missing, the out value is 0 and Flags is reset to zero.
            configuration.TryGetValue<long>(TaskConfigurationConstants.Flags, out var flags);
            this.Flags = flags;

            // A missing operator defaults to Equal and missing values default to an empty array,
            // so the designer input fully replaces these three settings.
            if (configuration.TryGetValue<long>(TaskConfigurationConstants.Operator, out var @operator))
                this.Operator = (OperatorType)@operator;

            else
                this.Operator = OperatorType.Equal;

            if (configuration.TryGetValue<string[]>(TaskConfigurationConstants.KeyValues, out var keyValues))
            {
                this.KeyValues = keyValues;
            }
            else
            {
                // An empty array rather than null, so a missing KeyValues entry clears the
                // previous values.
                this.KeyValues = new string[0];
            }
        }

        protected override void ConvertToStudioTaskConfigurationOverride(ITaskConfigurationSerializationContext ctx,
            ITaskConfiguration configuration)
        {
            // ctx is checked here because it builds the item IDs; ConvertFromStudio does not use
            // it.
            Guard.VerifyArgumentNotNull(ctx, nameof(ctx));
            Guard.VerifyArgumentNotNull(configuration, nameof(configuration));

            if (this.KeySetID != 0)
                configuration.Set(TaskConfigurationConstants.KeySetID, ctx.ItemID.Create(IDType.Keyset, this.KeySetID));

            if (this.KeywordType != 0)
                configuration.Set(TaskConfigurationConstants.KeywordType, ctx.ItemID.Create(IDType.KeywordType, this.KeywordType));

            // A zero secondary key type is sent as None so the designer can tell "not set" apart
            // from a real ID.
            if (this.SecondKeyTypeID == 0)
            {
                configuration.Set(TaskConfigurationConstants.SecondaryKeyType, ctx.ItemID.None);
            }
            else 
            {
                configuration.Set(TaskConfigurationConstants.SecondaryKeyType, ctx.ItemID.Create(IDType.KeywordType, this.SecondKeyTypeID));
            }

            // Flags and Operator are sent even when zero, so ConvertFromStudio reads back the same
            // numbers instead of its defaults.
            configuration.Set(TaskConfigurationConstants.Flags, this.Flags);

            configuration.Set(TaskConfigurationConstants.Operator, (long)Operator);

            // A null KeyValues, such as after reading an IsNotBlank rule, is sent as an empty
            // array.
            configuration.Set(TaskConfigurationConstants.KeyValues, KeyValues ?? new string[0]);
        }
        #endregion

        #region ConstsAndEnums
        /// <summary>
        /// Keys of the designer configuration; they differ from the storage keys of
        /// ConfigurationItemKeys, so each property has a name in both sets.
        /// </summary>
        private static class TaskConfigurationConstants
        {
            public const string KeySetID = "KeySetID";
            public const string SecondaryKeyType = "SecondaryKeyType";
            public const string KeywordType = "KeywordType";
            public const string Flags = "Flags";
            public const string Operator = "Operator";
            public const string KeyValues = "KeyValues";
        }
        #endregion
    }
}
