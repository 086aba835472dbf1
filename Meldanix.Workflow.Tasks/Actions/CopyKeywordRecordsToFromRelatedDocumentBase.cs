/*
 * Maps the configuration of a task that copies keyword records to or from a related document
 * between two stored forms. ReadOverride and WriteOverride use the database form: the keyword
 * record type goes in the NOTETYPENUM column, and the other values go in named entries of the
 * reader and writer. The ConvertFrom and ConvertTo Studio methods use the Studio form, where each
 * keyword value setting and each keyword mapping is spread across parallel arrays that line up by
 * index. Search settings and mappings reach the database only when SearchCriteria is
 * SpecificRecords and DestinationKeyRecordSource is UseSpecified, while the Studio conversions
 * carry them whatever those values are.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Meldanix.Workflow.Configuration;
using Meldanix.Workflow.Shared;

namespace Meldanix.Workflow.Tasks.Actions
{
    /// <summary>
    /// Base class for copying keyword configuration to or from related document.
    /// </summary>
    public abstract class CopyKeywordRecordsToFromRelatedDocumentBase : KeywordRecordTaskConfigurationBase
    {
        /// <summary>
        /// Constants for the names of the property bags that contain the task config data.
        /// </summary>
        public static class TaskConfigurationConstants
        {
            /// <summary>
            /// These keys name entries in both the database reader/writer and the Studio
            /// configuration; the Search* and mapping keys each hold an array with one element per
            /// setting or mapping.
            /// </summary>
            public const string SearchCriteria = "SearchCriteria";
            
            // Search Keyword Settings
            public const string SearchKeywordTypeID = "SearchKeywordTypeID";
            public const string SearchCurrencyFormatID = "SearchCurrencyFormatID";
            /// <summary>
            /// Optional array: ConvertFromStudioTaskConfigurationOverride accepts it missing or
            /// shorter than the others, leaving Operator unset for the positions it lacks.
            /// </summary>
            public const string SearchOperator = "SearchOperator";
            public const string SearchValueSource = "SearchValueSource";
            public const string SearchValue = "SearchValue";
            /// <summary>
            /// Stored as longs: positive means true, zero means false, and a negative value leaves
            /// AllowWildcard unset on read.
            /// </summary>
            public const string SearchAllowWildcards = "SearchAllowWildcards";

            // Keyword Mapping
            public const string DestinationKeyRecordID = "DestinationKeyRecordID";
            public const string SourceKeywordTypeID = "SourceKeywordTypeID";
            public const string DestinationKeywordTypeID = "DestinationKeywordTypeID";

            /// <summary>
            /// Used only in the Studio form; the database form keeps this value in the NOTETYPENUM
            /// column instead.
            /// </summary>
            public const string KeywordRecordTypeID = "KeywordRecordTypeID";
            public const string DestinationKeyRecordSource = "DestinationKeyRecordSource";
        }  

        private long _keywordRecordTypeID;
        /// <summary>
        /// Starts at -1 so that ConvertToStudioTaskConfigurationOverride, which writes only
        /// positive IDs, omits the destination record until one is assigned.
        /// </summary>
        private long _destinationKeyRecordID = -1;
        private DestinationKeywordRecordSource _destinationKeyRecordSource;
        private SearchCriteria _searchCriteria;
        /// <summary>
        /// Both collections start as empty sequences rather than null.
        /// </summary>
        private IEnumerable<KeywordValueSetting> _keywordValueSettings = Enumerable.Empty<KeywordValueSetting>();
        private IEnumerable<KeywordMapping> _keywordMappings = Enumerable.Empty<KeywordMapping>();

        /// <summary>
        /// Constructor for the derived class to use base functionality.
        /// </summary>
        protected CopyKeywordRecordsToFromRelatedDocumentBase()
        {
        }

        /// <summary>
        /// 1) The relationship type ID
        /// 2) The record type ID of the keyword record that's the target or source of the copy operation,
        /// depending on the direction of the copy.
        /// </summary>
        public long KeywordRecordTypeID
        {
            get { return _keywordRecordTypeID; }
            set { SetField(ref _keywordRecordTypeID, value); }
        }

        /// <summary>
        ///  The destination record of a copy operation
        /// </summary>
        public long DestinationKeyRecordID
        {
            get { return _destinationKeyRecordID; }
            set { SetField(ref _destinationKeyRecordID, value); }
        }

        /// <summary>
        /// How the destination record is determined, having created or retrieved the target 
        /// or source keyword record, if the search criteria is for specific records. 
        /// </summary>
        public DestinationKeywordRecordSource DestinationKeyRecordSource
        {
            get { return _destinationKeyRecordSource; }
            set { SetField(ref _destinationKeyRecordSource, value); }
        }

        /// <summary>
        /// The search critera that's used to determine which related keyword records should be copied
        /// (for copying to parent) or which record to copy to (for copying to child)
        /// </summary>
        public SearchCriteria SearchCriteria
        {
            get { return _searchCriteria; }
            set { SetField(ref _searchCriteria, value); }
        }

        /// <summary>
        /// Settings that are used to find keyword values when doing a keyword search
        /// </summary>
        public IEnumerable<KeywordValueSetting> KeywordValueSettings
        {
            get { return _keywordValueSettings; }
            set { SetField(ref _keywordValueSettings, value); }
        }

        /// <summary>
        /// Mappings used for setting values on the keyword records (target or source)
        /// </summary>
        public IEnumerable<KeywordMapping> KeywordMappings
        {
            get { return _keywordMappings; }
            set { SetField(ref _keywordMappings, value); }
        }

        #region TaskConfigurationBase overrides

        /// <summary>
        /// Reads configuration values on the configuration object
        /// </summary>
        /// <param name="ctx">Serialization Context used to aid in serializing task configuration.</param>
        /// <param name="reader">Reader of the stored task configuration.</param>
        protected override void ReadOverride(
            ITaskConfigurationSerializationContext ctx,
            ITaskTypeConfigurationReader reader)
        {
            Guard.VerifyArgumentNotNull(reader, "reader");

            var r = GetReaderAs<ITaskTypeConfigurationInternalReader>(reader);

            // Only a positive column value is applied; zero or negative leaves KeywordRecordTypeID
            // at its current value.
            var noteTypeNum = r.ReadColumn<long>(FenteLor.action.Columns.NOTETYPENUM);
            if (noteTypeNum > 0)
            {
                KeywordRecordTypeID = noteTypeNum;
            }

            long searchCriteria;
            // If the entry is absent, SearchCriteria and KeywordValueSettings both keep their
            // current values.
            if (reader.TryGetValue(TaskConfigurationConstants.SearchCriteria, out searchCriteria))
            {
                // The enum cast is unchecked, so an unknown stored number becomes an undefined
                // SearchCriteria value and matches no branch below.
                SearchCriteria = (SearchCriteria)searchCriteria;

                if (this.SearchCriteria == SearchCriteria.SpecificRecords)
                {
                    // Search settings are stored only for SpecificRecords, mirroring
                    // WriteOverride, so other criteria read no settings.
                    this.KeywordValueSettings = DatabaseReadSearchCriteria(reader);
                }
            }

            long relSource;
            if (reader.TryGetValue(TaskConfigurationConstants.DestinationKeyRecordSource, out relSource))
            {
                DestinationKeyRecordSource = (DestinationKeywordRecordSource)relSource;

                // The record ID and the keyword mappings are read only in the UseSpecified case;
                // with other sources they keep their current values.
                if (DestinationKeyRecordSource == DestinationKeywordRecordSource.UseSpecified)
                {
                    IItemID recordID;
                    if (reader.TryGetValue(TaskConfigurationConstants.DestinationKeyRecordID, out recordID))
                    {
                        // A None ID leaves DestinationKeyRecordID unchanged, which is -1 on a new
                        // instance.
                        if (recordID.IsNone == false)
                        {
                            DestinationKeyRecordID = recordID.ID;
                        }
                    }

                    this.KeywordMappings = DatabaseReadKeywordValueMappings(reader);
                }
            }
        }

        /// <summary>
        /// Writes configuration values on the configuration object
        /// </summary>
        /// <param name="ctx">Serialization Context used to aid in serializing task configuration.</param>
        /// <param name="writer">Writer of the stored task configuration.</param>
        protected override void WriteOverride(
            ITaskConfigurationSerializationContext ctx,
            ITaskTypeConfigurationWriter writer)
        {
            Guard.VerifyArgumentNotNull(writer, "writer");

            var wrtInternal = GetWriterAs<ITaskTypeConfigurationInternalWriter>(writer);
            // Written unconditionally, but a stored zero reads back as "no change" because
            // ReadOverride ignores non-positive values.
            wrtInternal.WriteColumn<long>(FenteLor.action.Columns.NOTETYPENUM, this.KeywordRecordTypeID);

            writer.Set(TaskConfigurationConstants.SearchCriteria, (long)this.SearchCriteria);
            // Search settings are written only for SpecificRecords; under any other criteria they
            // are left out of the stored form and are not read back.
            if(this.SearchCriteria == SearchCriteria.SpecificRecords)
            {
                DatabaseWriteSearchCriteria(writer, KeywordValueSettings);
            }
            
            writer.Set(TaskConfigurationConstants.DestinationKeyRecordSource, (long)this.DestinationKeyRecordSource);
            // The record ID and mappings are written together and only for UseSpecified, matching
            // the read branch in ReadOverride.
            if (this.DestinationKeyRecordSource == DestinationKeywordRecordSource.UseSpecified)
            {
                writer.Set(TaskConfigurationConstants.DestinationKeyRecordID, IDType.KeywordRecordType, DestinationKeyRecordID);
                DatabaseWriteKeywordValueMappings(writer, KeywordMappings);
            }
        }



        /// <summary>
        /// Convert a Studio task configuration to the task configuration 
        /// </summary>
        /// <param name="ctx">Serialization Context used to aid in serializing task configuration.</param>
        /// <param name="configuration">The Studio configuration to read from</param>
        protected override void ConvertFromStudioTaskConfigurationOverride(
            ITaskConfigurationSerializationContext ctx,
            ITaskConfiguration configuration)
        {
            Guard.VerifyArgumentNotNull(configuration, "configuration");

            IItemID krtID;
            // Absence of the key leaves KeywordRecordTypeID unchanged.
            if (configuration.TryGetValue(TaskConfigurationConstants.KeywordRecordTypeID, out krtID))
            {
                this.KeywordRecordTypeID = krtID.ID;
            }

            IItemID targetKrID;
            // Unlike ReadOverride, this takes the record ID whatever DestinationKeyRecordSource
            // is.
            if (configuration.TryGetValue(TaskConfigurationConstants.DestinationKeyRecordID, out targetKrID))
            {
                if(targetKrID.IsNone == false)
                {
                    this.DestinationKeyRecordID = targetKrID.ID;
                }
            }

            long searchCriteria;
            if(configuration.TryGetValue(TaskConfigurationConstants.SearchCriteria, out searchCriteria))
            {
                SearchCriteria = (SearchCriteria)searchCriteria;
            }

            long destKrSource;
            if(configuration.TryGetValue(TaskConfigurationConstants.DestinationKeyRecordSource, out destKrSource))
            {
                DestinationKeyRecordSource = (DestinationKeywordRecordSource)destKrSource;
            }

            // Built fresh and assigned at the end, so missing or mismatched arrays replace any
            // earlier settings with an empty list.
            var searchKeywordValues = new List<KeywordValueSetting>();

            IItemID[] searchKwTIDs, searchCurrencyFormats;
            long[] searchValueSources, searchAllowWildcards;
            string[] searchValues;
            if (configuration != null &&
                configuration.TryGetValue(TaskConfigurationConstants.SearchKeywordTypeID, out searchKwTIDs) &&
                configuration.TryGetValue(TaskConfigurationConstants.SearchCurrencyFormatID, out searchCurrencyFormats) &&
                configuration.TryGetValue(TaskConfigurationConstants.SearchValueSource, out searchValueSources) &&
                configuration.TryGetValue(TaskConfigurationConstants.SearchValue, out searchValues) &&
                configuration.TryGetValue(TaskConfigurationConstants.SearchAllowWildcards, out searchAllowWildcards))
            {
                int numElements = searchKwTIDs.Count();
                // All five required arrays must have equal length; for example, three key types
                // but two values drops every setting.
                if (numElements == searchCurrencyFormats.Count() &&
                    numElements == searchValueSources.Count() &&
                    numElements == searchValues.Count() &&
                    numElements == searchAllowWildcards.Count())
                {
                    //Get optional arrays
                    long[] searchOperators;
                    configuration.TryGetValue(TaskConfigurationConstants.SearchOperator, out searchOperators);

                    // Zero when the operator array is missing, so no setting gets an operator
                    // assigned here.
                    int numElementOperators = searchOperators == null ? 0 : searchOperators.Count();
                    for (int i = 0; i < numElements; ++i)
                    {
                        var setting = new KeywordValueSetting();
                        setting.KeyTypeID = searchKwTIDs.ElementAt(i).ID;
                        setting.CurrencyFormatID = searchCurrencyFormats.ElementAt(i).ID;

                        // Equivalent to i < numElementOperators; with 3 settings and 2 operators,
                        // only positions 0 and 1 get one.
                        if (i <= (numElementOperators - 1))
                        {
                            setting.Operator = (OperatorType)searchOperators.ElementAt(i);
                        }

                        long b = searchAllowWildcards.ElementAt(i);
                        // For example, -1 leaves AllowWildcard unset, 0 gives false and 2 gives
                        // true.
                        if (b >= 0)
                        {
                            setting.AllowWildcard = b > 0;
                        }

                        setting.ValueSource = (KeyValueSource)searchValueSources.ElementAt(i);
                        var val = searchValues.ElementAt(i);
                        // The same string is routed by source: a constant, a property name, or a
                        // key type number; any other source discards it.
                        switch (setting.ValueSource)
                        {
                            case KeyValueSource.Constant:
                                setting.ConstantValue = val;
                                break;

                            case KeyValueSource.Property:
                                setting.PropertyName = val;
                                break;

                            case KeyValueSource.BaseKeyType:
                                long keyTypeId;
                                // long.TryParse here uses the current culture; a non-numeric value
                                // leaves MappedKeyTypeID at its default.
                                if (long.TryParse(val, out keyTypeId))
                                {
                                    setting.MappedKeyTypeID = keyTypeId;
                                }
                                break;
                        }

                        searchKeywordValues.Add(setting);
                    }
                }
            }
            this.KeywordValueSettings = searchKeywordValues;


            // Keyword Mapping
            var keywordMappings = new List<KeywordMapping>();
            IItemID[] sourceTypes;
            IItemID[] sourceTargts;
            // Mappings are paired by index and built only when both arrays exist and
            // AreArrayLengthsEqual returns true; otherwise KeywordMappings becomes empty.
            if (configuration != null &&
                configuration.TryGetValue(TaskConfigurationConstants.SourceKeywordTypeID, out sourceTypes) &&
                configuration.TryGetValue(TaskConfigurationConstants.DestinationKeywordTypeID, out sourceTargts) &&
                AreArrayLengthsEqual(sourceTypes, sourceTargts))
            {
                for (int i = 0; i < sourceTypes.Length; ++i)
                {
                    var setting = new KeywordMapping();
                    setting.KeyTypeID = sourceTypes.ElementAt(i).ID;
                    setting.MappedKeyTypeID = sourceTargts.ElementAt(i).ID;
                    keywordMappings.Add(setting);
                }
            }
            this.KeywordMappings = keywordMappings;
        }

        /// <summary>
        /// Convert the task configuration to a Studio task configuration 
        /// </summary>
        /// <param name="ctx">Serialization Context used to aid in serializing task configuration.</param>
        /// <param name="configuration">The Studio configuration to populate</param>
        protected override void ConvertToStudioTaskConfigurationOverride(
            ITaskConfigurationSerializationContext ctx,
            ITaskConfiguration configuration)
        {
            Guard.VerifyArgumentNotNull(ctx, "ctx");
            Guard.VerifyArgumentNotNull(configuration, "configuration");

            // Always written, even when zero, as a KeywordRecordType item ID.
            configuration.Set(TaskConfigurationConstants.KeywordRecordTypeID,
                              ctx.ItemID.Create(IDType.KeywordRecordType, KeywordRecordTypeID));

            // Non-positive IDs, including the initial -1, omit the key, and
            // ConvertFromStudioTaskConfigurationOverride then keeps its current
            // DestinationKeyRecordID.
            if(DestinationKeyRecordID > 0)
            {
                configuration.Set(TaskConfigurationConstants.DestinationKeyRecordID,
                                  ctx.ItemID.Create(IDType.KeywordRecordType, DestinationKeyRecordID));
            }

            configuration.Set(TaskConfigurationConstants.SearchCriteria, (long)this.SearchCriteria);
            // Both enums are stored as longs, matching the casts back in
            // ConvertFromStudioTaskConfigurationOverride.
            configuration.Set(TaskConfigurationConstants.DestinationKeyRecordSource, (long)DestinationKeyRecordSource);
            //Write search keyword params to task config
            if(KeywordValueSettings != null && KeywordValueSettings.Any())
            {
                var searchKeyTypeIDs = new List<long>();
                var searchCurrencyFormatIDs = new List<long>();
                var searchValueSources = new List<long>();
                var searchValues = new List<string>();
                var searchAllowWildcards = new List<long>();
                var searchOperators = new List<long>();

                // Each setting appends exactly one element to every list, keeping the arrays
                // index-aligned as the equal-length check on read requires.
                foreach (var setting in KeywordValueSettings)
                {
                    searchKeyTypeIDs.Add(setting.KeyTypeID);
                    searchCurrencyFormatIDs.Add(setting.CurrencyFormatID);
                    searchValueSources.Add((long)setting.ValueSource);

                    // A value source outside these three cases adds an empty search value, which
                    // keeps the value array as long as the others.
                    switch (setting.ValueSource)
                    {
                        case KeyValueSource.Constant:
                            searchValues.Add(setting.ConstantValue);
                            break;

                        case KeyValueSource.Property:
                            searchValues.Add(setting.PropertyName);
                            break;

                        case KeyValueSource.BaseKeyType:
                            // Invariant-culture text that the BaseKeyType branch of
                            // ConvertFromStudioTaskConfigurationOverride parses back with
                            // long.TryParse.
                            searchValues.Add(setting.MappedKeyTypeID.ToString(CultureInfo.InvariantCulture));
                            break;

                        default:
                            searchValues.Add(string.Empty);
                            break;
                    }

                    // An unset AllowWildcard is written as 0, so it reads back as false rather
                    // than unset.
                    searchAllowWildcards.Add(setting.AllowWildcard.GetValueOrDefault() ? 1 : 0);
                    // Operators are written for every setting, so on read the optional array is
                    // always full length when it comes from here.
                    searchOperators.Add((long)setting.Operator);
                }

                // Key type and currency format IDs are wrapped as item IDs of their own types, and
                // only their ID is taken back on read.
                configuration.Set(TaskConfigurationConstants.SearchKeywordTypeID,
                                  ctx.ItemID.Create(IDType.KeywordType, searchKeyTypeIDs));
                configuration.Set(TaskConfigurationConstants.SearchCurrencyFormatID,
                                  ctx.ItemID.Create(IDType.CurrencyFormat, searchCurrencyFormatIDs));
                configuration.Set(TaskConfigurationConstants.SearchValueSource, searchValueSources.ToArray());
                configuration.Set(TaskConfigurationConstants.SearchValue, searchValues.ToArray());
                configuration.Set(TaskConfigurationConstants.SearchAllowWildcards, searchAllowWildcards.ToArray());
                configuration.Set(TaskConfigurationConstants.SearchOperator, searchOperators.ToArray());
            }

            //Write keyword mapping params to task config
            if(KeywordMappings != null && KeywordMappings.Any())
            {
                // Source and destination key types go into two arrays in the same order, which
                // ConvertFromStudioTaskConfigurationOverride pairs back together by index.
                configuration.Set(TaskConfigurationConstants.SourceKeywordTypeID,
                                  ctx.ItemID.Create(IDType.KeywordType, 
                                  KeywordMappings.Select(o => o.KeyTypeID)));
                configuration.Set(TaskConfigurationConstants.DestinationKeywordTypeID,
                                  ctx.ItemID.Create(IDType.KeywordType,
                                  KeywordMappings.Select(o => o.MappedKeyTypeID)));
            }
        }

        #endregion
    }
}
