using System;
using System.Collections.Generic;
using System.Linq;
using Meldanix.Data;
using Meldanix.Workflow.Configuration;
using Meldanix.Workflow.DatabaseFlags;
using Meldanix.Workflow.Shared;
using Guard = Meldanix.Workflow.Shared.Guard;
using FenteLor;

namespace Meldanix.Workflow.Tasks.Rules.CheckKeywordValue
{
    /// <summary>
    /// The type specific task configurations for CheckKeywordValue
    /// </summary>
    public class TaskConfiguration : TaskConfigurationBase
    {
        private long _keywordTypeID;
        private IEnumerable<string> _keywordValues;
        private OperatorType _operator;
        private bool _allowWildcards;
        private long _currencyFormat;

        /// <summary>Gets or sets the keyword type item id to check</summary>
        public long KeywordTypeID
        {
            get => _keywordTypeID;
            set => SetField(ref _keywordTypeID, value);
        }

        /// <summary>Gets or sets the specific values of the keyword to check</summary>
        public IEnumerable<string> KeywordValues
        {
            get => _keywordValues;
            set => SetField(ref _keywordValues, value);
        }

        /// <summary>Gets or sets the <see cref="OperatorType">Comparison operator</see> to use</summary>
        public OperatorType Operator
        {
            get => _operator;
            set => SetField(ref _operator, value);
        }

        /// <summary>Gets or sets a value indicating whether to allow wildcards</summary>
        public bool AllowWildcards
        {
            get => _allowWildcards;
            set => SetField(ref _allowWildcards, value);
        }

        /// <summary>Gets or sets a value indicating the item id of the currency format for comparison when a currency keyword is checked</summary>
        public long CurrencyFormat
        {
            get => _currencyFormat;
            set => SetField(ref _currencyFormat, value);
        }

        /// <summary>Read the task type specific configuration from the back end server configuration format</summary>
        /// <param name="ctx">Configuration serialization context (if one is available)</param>
        /// <param name="reader">The reader of configuration from the back end data format</param>
        protected override void ReadOverride(ITaskConfigurationSerializationContext ctx, ITaskTypeConfigurationReader reader)
        {
            Guard.VerifyArgumentNotNull(reader, nameof(reader));
            ITaskTypeConfigurationInternalReader backendReader = GetReaderAs<ITaskTypeConfigurationInternalReader>(reader);

            // Every row carries the keyword type ID, and the first row gives it. A first ID of 0,
            // or no rows, leaves KeywordTypeID unchanged.
            IEnumerable<Tuple<long, string>> keywordValues = backendReader.GetTaskxCheckKeywordValues();
            if (keywordValues.Any() && keywordValues.First().Item1 != 0)
            {
                KeywordTypeID = keywordValues.First().Item1;
            }

            // Only a positive currency format is taken, otherwise the current value stays.
            long currencyFormat = reader.Get("CurrencyFormat", 0L);
            if (currencyFormat > 0)
            {
                CurrencyFormat = currencyFormat;
            }

            Operator = (OperatorType) backendReader.ReadColumn<long>(ruletable.Columns.KEYOPERATOR);
            // Deferred projection over the reader's sequence; an empty sequence gives an empty
            // value list, not null.
            KeywordValues = keywordValues.Select(o => o.Item2);

            // The wildcard bit comes from the FLAGS column, and any other bits in it are not kept.
            long flags = backendReader.ReadColumn<long>(ruletable.Columns.FLAGS);
            AllowWildcards = flags.IsFlagSet(RuleTableFlags.AllowWildCards);
        }

        /// <summary>Write the task type specific configuration to the back end server configuration format</summary>
        /// <param name="ctx">Configuration serialization context (if one is available)</param>
        /// <param name="writer">The writer for configuration in the back end data format</param>
        protected override void WriteOverride(ITaskConfigurationSerializationContext ctx, ITaskTypeConfigurationWriter writer)
        {
            Guard.VerifyArgumentNotNull(writer, nameof(writer));
            ITaskTypeConfigurationInternalWriter backendWriter = GetWriterAs<ITaskTypeConfigurationInternalWriter>(writer);

            // Values are stored only with a nonzero type and a non-null list, since each stored
            // row pairs the type with one value.
            if (KeywordTypeID != 0 && KeywordValues != null)
            {
                backendWriter.SetRulexCheckKeywordValues(KeywordTypeID, KeywordValues);
            }

            if (CurrencyFormat != 0)
            {
                writer.Set("CurrencyFormat", CurrencyFormat);
            }

            backendWriter.WriteColumn(ruletable.Columns.KEYOPERATOR, (long) Operator);

            long flags = 0L;
            flags = flags.SetFlag(RuleTableFlags.AllowWildCards, AllowWildcards);
            backendWriter.WriteColumn(ruletable.Columns.FLAGS, flags);
        }

        /// <summary>Converts the studio task configuration into the task type specific configuration</summary>
        /// <param name="ctx">Configuration serialization context (if one is available)</param>
        /// <param name="configuration">The configuration to convert. This will never be <c>null</c></param>
        protected override void ConvertFromStudioTaskConfigurationOverride(ITaskConfigurationSerializationContext ctx, ITaskConfiguration configuration)
        {
            Guard.VerifyArgumentNotNull(configuration, nameof(configuration));
            if (configuration.TryGetValue(TaskConfigurationConstants.KeywordTypeID, out IItemID keywordTypeId))
            {
                KeywordTypeID = keywordTypeId.ID;
            }

            if (configuration.TryGetValue(TaskConfigurationConstants.KeywordValues, out string[] keywordValues))
            {
                KeywordValues = keywordValues;
            }

            if (configuration.TryGetValue(TaskConfigurationConstants.Operator, out long operatorValue))
            {
                Operator = (OperatorType) operatorValue;
            }

            if (configuration.TryGetValue(TaskConfigurationConstants.AllowWildcards, out bool allowWildcards))
            {
                AllowWildcards = allowWildcards;
            }

            if (configuration.TryGetValue(TaskConfigurationConstants.CurrencyFormat, out IItemID currencyFormatID))
            {
                CurrencyFormat = currencyFormatID.ID;
            }
        }

        /// <summary>Converts the task type specific configuration into the studio task configuration</summary>
        /// <param name="ctx">Configuration serialization context (if one is available)</param>
        /// <param name="configuration">The configuration to populate converting into. This will never be <c>null</c></param>
        protected override void ConvertToStudioTaskConfigurationOverride(ITaskConfigurationSerializationContext ctx, ITaskConfiguration configuration)
        {
            Guard.VerifyArgumentNotNull(ctx, nameof(ctx));
            Guard.VerifyArgumentNotNull(configuration, nameof(configuration));

            if (KeywordTypeID != 0)
            {
                configuration.Set(TaskConfigurationConstants.KeywordTypeID, ctx.ItemID.Create(IDType.KeywordType, KeywordTypeID));
            }

            // ToArray throws if KeywordValues is null, so this needs read or ConvertFrom to have
            // set it first.
            configuration.Set(TaskConfigurationConstants.KeywordValues, KeywordValues.ToArray());
            configuration.Set(TaskConfigurationConstants.Operator, (long) Operator);
            configuration.Set(TaskConfigurationConstants.AllowWildcards, AllowWildcards);

            if (CurrencyFormat != 0)
            {
                configuration.Set(TaskConfigurationConstants.CurrencyFormat, ctx.ItemID.Create(IDType.CurrencyFormat, CurrencyFormat));
            }
        }

        private static class TaskConfigurationConstants
        {
            public const string KeywordTypeID = "KeywordTypeID";
            public const string KeywordValues = "KeywordValues";
            public const string Operator = "Operator";
            public const string AllowWildcards = "AllowWildcards";
            public const string CurrencyFormat = "CurrencyFormat";
        }
    }
}
