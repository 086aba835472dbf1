/*
 * Converts between a task configuration's flat, index-aligned arrays and typed keyword objects:
 * search values, modification values and keyword type mappings. Each reader fetches its arrays by
 * the keys in TaskConfigurationConstants and requires all of them to be present and of equal
 * length. It then builds one object per index, or returns an empty list when an array is missing
 * or the lengths differ. The two Generate methods do the reverse, writing one array per field, and
 * GetKeywordValue supplies the single string stored for each setting. Most readers come in pairs
 * that run the same logic against an ITaskConfiguration or an ITaskTypeConfigurationReader.
 */
using System.Collections.Generic;
using System.Linq;
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Repository;
using Meldanix.Workflow.Shared;

namespace Meldanix.Workflow.Tasks
{
    /// <summary>
    /// Helper class to describe a keyword mapping
    /// </summary>
    public class KeywordMapping
    {
        /// <summary>
        /// The reader methods fill this from the source keyword type array at a given index, and
        /// fill MappedKeyTypeID from the destination array at the same index.
        /// </summary>
        public long KeyTypeID
        {
            get;
            set;
        }
        public long MappedKeyTypeID
        {
            get;
            set;
        }
    }
    /// <summary>
    /// Provides keyword search value setting, keyword modification value setting, and keyword mapping related methods/constants
    /// </summary>
    public static class KeywordRecordActionsRulesConfigurationHelper
    {
        /// <summary>
        /// Gets value settings from task configurations
        /// </summary>
        public static IEnumerable<KeywordValueSetting> GetKeywordValueSettings(ITaskConfiguration configuration)
        {
            // A null configuration is accepted here and yields an empty list through the null test
            // below. The modification overload differs: it passes its argument to
            // Guard.VerifyArgumentNotNull.
            Guard.DoNotVerify(configuration);
            var valueSettings = new List<KeywordValueSetting>();

            IItemID[] searchKeywordTypeIDs;
            IItemID[] searchCurrencyFormatIDs;
            long[] searchArguentSourceTypes;
            string[] searchValues;
            long[] searchAllowWildcards;

            // All five arrays are required. The && chain stops at the first missing key, and an
            // empty list is then returned with no partial settings.
            if (configuration != null &&
                configuration.TryGetValue(TaskConfigurationConstants.SearchKeywordTypeID, out searchKeywordTypeIDs) &&
                configuration.TryGetValue(TaskConfigurationConstants.SearchCurrencyFormatID, out searchCurrencyFormatIDs) &&
                configuration.TryGetValue(TaskConfigurationConstants.SearchValueSource, out searchArguentSourceTypes) &&
                configuration.TryGetValue(TaskConfigurationConstants.SearchValue, out searchValues) &&
                configuration.TryGetValue(TaskConfigurationConstants.SearchAllowWildcards, out searchAllowWildcards))
            {
                long[] searchOperatorTypes;

                var valueCount = searchKeywordTypeIDs.Count();

                // The arrays are matched by index, so any length mismatch aborts the whole read.
                // The still-empty list is returned rather than pairing values that may belong to
                // different keywords.
                if (valueCount != searchCurrencyFormatIDs.Count() ||
                    valueCount != searchArguentSourceTypes.Count() ||
                    valueCount != searchValues.Count() ||
                    valueCount != searchAllowWildcards.Count())
                    return valueSettings;

                // The operator array is optional and may be shorter than the others. Its result is
                // not checked, and a missing array gives an operator count of 0.
                configuration.TryGetValue(TaskConfigurationConstants.SearchOperator, out searchOperatorTypes);
                var operatorCount = searchOperatorTypes?.Count() ?? 0;

                for(var i = 0; i < valueCount; i++)
                {
                    var currentKeywordValueSetting = new KeywordValueSetting();

                    currentKeywordValueSetting.KeyTypeID = searchKeywordTypeIDs.ElementAt(i).ID;
                    currentKeywordValueSetting.CurrencyFormatID = searchCurrencyFormatIDs.ElementAt(i).ID;
                    // Only indexes inside the operator array get an operator. Example: with 3
                    // values and 2 operators, indexes 0 and 1 are cast from the array and index 2
                    // keeps the default Operator of a new KeywordValueSetting.
                    if (i <= (operatorCount - 1))
                        currentKeywordValueSetting.Operator = (OperatorType)searchOperatorTypes.ElementAt(i);

                    var allowWildcard = searchAllowWildcards.ElementAt(i);
                    // The stored number is tri-state: a negative value leaves AllowWildcard at its
                    // default, 0 gives false and any positive number gives true.
                    if (allowWildcard >= 0)
                        currentKeywordValueSetting.AllowWildcard = (allowWildcard > 0);

                    // The stored long is cast to the enum without a range check. An undefined
                    // number passes through and matches none of the cases below.
                    currentKeywordValueSetting.ValueSource = (KeyValueSource)searchArguentSourceTypes.ElementAt(i);
                    var searchValue = searchValues.ElementAt(i);

                    // The single value string means something different for each source: a
                    // constant, a property name or a keyword type ID. For any other source the
                    // string is dropped, but the setting is still added with its IDs and source.
                    switch (currentKeywordValueSetting.ValueSource)
                    {
                        case KeyValueSource.SetValue:
                            currentKeywordValueSetting.ConstantValue = searchValue;
                            break;

                        case KeyValueSource.Property:
                            currentKeywordValueSetting.PropertyName = searchValue;
                            break;

                        case KeyValueSource.KeywordMapping:
                            {
                                long sourceKeyTypeID;
                                // Parses with the current culture. Text that is not a whole
                                // number, such as "abc", leaves MappedKeyTypeID at its default,
                                // while "42" sets it to 42.
                                if (long.TryParse(searchValue, out sourceKeyTypeID))
                                    currentKeywordValueSetting.MappedKeyTypeID = sourceKeyTypeID;
                                break;
                            }
                    }

                    valueSettings.Add(currentKeywordValueSetting);
                }
            }
            return valueSettings;
        }

        /// <summary>
        /// Gets value settings from task configurations
        /// </summary>
        public static IEnumerable<KeywordValueSetting> GetKeywordValueSettings(ITaskTypeConfigurationReader reader)
        {
            // Same conversion as the ITaskConfiguration overload above, read through the type
            // configuration reader. Here the reader is passed to Guard.VerifyArgumentNotNull
            // instead of a null input being allowed.
            Guard.VerifyArgumentNotNull(reader, nameof(reader));

            var valueSettings = new List<KeywordValueSetting>();

            IItemID[] searchKeywordTypeIDs;
            IItemID[] searchCurrencyFormatIDs;
            long[] searchArguentSourceTypes;
            string[] searchValues;
            long[] searchAllowWildcards;

            // Every search array except the operators must be found; if any one is absent, the
            // method returns an empty list.
            if (
                reader.TryGetValue(TaskConfigurationConstants.SearchKeywordTypeID, out searchKeywordTypeIDs) &&
                reader.TryGetValue(TaskConfigurationConstants.SearchCurrencyFormatID, out searchCurrencyFormatIDs) &&
                reader.TryGetValue(TaskConfigurationConstants.SearchValueSource, out searchArguentSourceTypes) &&
                reader.TryGetValue(TaskConfigurationConstants.SearchValue, out searchValues) &&
                reader.TryGetValue(TaskConfigurationConstants.SearchAllowWildcards, out searchAllowWildcards))
            {
                long[] searchOperatorTypes;

                var valueCount = searchKeywordTypeIDs.Count();

                // A length mismatch among the five required arrays returns an empty list, so no
                // setting is built from misaligned indexes.
                if (valueCount != searchCurrencyFormatIDs.Count() ||
                    valueCount != searchArguentSourceTypes.Count() ||
                    valueCount != searchValues.Count() ||
                    valueCount != searchAllowWildcards.Count())
                    return valueSettings;

                reader.TryGetValue(TaskConfigurationConstants.SearchOperator, out searchOperatorTypes);
                // An absent operator array again counts as 0, so every setting keeps its default
                // Operator.
                var operatorCount = searchOperatorTypes?.Count() ?? 0;

                for (var i = 0; i < valueCount; i++)
                {
                    var currentKeywordValueSetting = new KeywordValueSetting();

                    currentKeywordValueSetting.KeyTypeID = searchKeywordTypeIDs.ElementAt(i).ID;
                    currentKeywordValueSetting.CurrencyFormatID = searchCurrencyFormatIDs.ElementAt(i).ID;
                    if (i <= (operatorCount - 1))
                        currentKeywordValueSetting.Operator = (OperatorType)searchOperatorTypes.ElementAt(i);

                    var allowWildcard = searchAllowWildcards.ElementAt(i);
                    // Same tri-state handling as above: a value below 0 leaves AllowWildcard
                    // unset.
                    if (allowWildcard >= 0)
                        currentKeywordValueSetting.AllowWildcard = (allowWildcard > 0);

                    currentKeywordValueSetting.ValueSource = (KeyValueSource)searchArguentSourceTypes.ElementAt(i);
                    var searchValue = searchValues.ElementAt(i);

                    switch (currentKeywordValueSetting.ValueSource)
                    {
                        case KeyValueSource.SetValue:
                            currentKeywordValueSetting.ConstantValue = searchValue;
                            break;

                        case KeyValueSource.Property:
                            currentKeywordValueSetting.PropertyName = searchValue;
                            break;

                        case KeyValueSource.KeywordMapping:
                            {
                                long sourceKeyTypeID;
                                // A failed parse still keeps the setting in the list, with
                                // MappedKeyTypeID at its default.
                                if (long.TryParse(searchValue, out sourceKeyTypeID))
                                    currentKeywordValueSetting.MappedKeyTypeID = sourceKeyTypeID;
                                break;
                            }
                    }

                    valueSettings.Add(currentKeywordValueSetting);
                }
            }
            return valueSettings;
        }

        /// <summary>
        /// Gets modification value settings from task configurations
        /// </summary>
        public static IEnumerable<KeywordValueSetting> GetModificationKeywordValueSettings(ITaskConfiguration configuration)
        {
            // Unlike the search overload, there is no later null test, so the configuration has to
            // be non-null.
            Guard.VerifyArgumentNotNull(configuration, nameof(configuration));
            var valueSettings = new List<KeywordValueSetting>();

            IItemID[] modKeywordTypeIDs;
            IItemID[] modCurrencyFormatIDs;
            long[] modArguentSourceTypes;
            string[] modValues;

            // Modification settings use only four arrays. There is no operator or wildcard array,
            // so those fields keep their defaults in every returned setting.
            if(configuration.TryGetValue(TaskConfigurationConstants.ModKeywordTypeID, out modKeywordTypeIDs) &&
                configuration.TryGetValue(TaskConfigurationConstants.ModCurrencyFormatID, out modCurrencyFormatIDs) &&
                configuration.TryGetValue(TaskConfigurationConstants.ModValueSource, out modArguentSourceTypes) &&
                configuration.TryGetValue(TaskConfigurationConstants.ModValue, out modValues))
            {
                var valueCount = modKeywordTypeIDs.Count();

                // Any of the four arrays differing in length from the keyword type IDs ends the
                // read with an empty list.
                if (valueCount != modCurrencyFormatIDs.Count() ||
                    valueCount != modArguentSourceTypes.Count() ||
                    valueCount != modValues.Count())
                    return valueSettings;

                for(var i = 0; i < valueCount; i++)
                {
                    var currentKeywordValueSetting = new KeywordValueSetting();

                    currentKeywordValueSetting.KeyTypeID = modKeywordTypeIDs.ElementAt(i).ID;
                    currentKeywordValueSetting.CurrencyFormatID = modCurrencyFormatIDs.ElementAt(i).ID;
                    currentKeywordValueSetting.ValueSource = (KeyValueSource)modArguentSourceTypes.ElementAt(i);
                    var modValue = modValues.ElementAt(i);

                    // Same per-source interpretation as the search readers; for any other source
                    // the value string is discarded.
                    switch(currentKeywordValueSetting.ValueSource)
                    {
                        case KeyValueSource.SetValue:
                            currentKeywordValueSetting.ConstantValue = modValue;
                            break;
                        case KeyValueSource.Property:
                            currentKeywordValueSetting.PropertyName = modValue;
                            break;
                        case KeyValueSource.KeywordMapping:
                            {
                                long sourceKeyTypeID;
                                if (long.TryParse(modValue, out sourceKeyTypeID))
                                    currentKeywordValueSetting.MappedKeyTypeID = sourceKeyTypeID;
                                break;
                            }
                    }
                    valueSettings.Add(currentKeywordValueSetting);
                }
            }
            return valueSettings;
        }

        /// <summary>
        /// Gets modification value settings from task configurations
        /// </summary>
        public static IEnumerable<KeywordValueSetting> GetModificationKeywordValueSettings(ITaskTypeConfigurationReader reader)
        {
            // Reader-based twin of the method above, reading the same four Mod keys.
            Guard.VerifyArgumentNotNull(reader, nameof(reader));
            var valueSettings = new List<KeywordValueSetting>();

            IItemID[] modKeywordTypeIDs;
            IItemID[] modCurrencyFormatIDs;
            long[] modArguentSourceTypes;
            string[] modValues;

            if (reader.TryGetValue(TaskConfigurationConstants.ModKeywordTypeID, out modKeywordTypeIDs) &&
                reader.TryGetValue(TaskConfigurationConstants.ModCurrencyFormatID, out modCurrencyFormatIDs) &&
                reader.TryGetValue(TaskConfigurationConstants.ModValueSource, out modArguentSourceTypes) &&
                reader.TryGetValue(TaskConfigurationConstants.ModValue, out modValues))
            {
                var valueCount = modKeywordTypeIDs.Count();

                // The same all-or-nothing length rule: one mismatched array gives an empty result.
                if (valueCount != modCurrencyFormatIDs.Count() ||
                    valueCount != modArguentSourceTypes.Count() ||
                    valueCount != modValues.Count())
                    return valueSettings;

                for (var i = 0; i < valueCount; i++)
                {
                    var currentKeywordValueSetting = new KeywordValueSetting();

                    currentKeywordValueSetting.KeyTypeID = modKeywordTypeIDs.ElementAt(i).ID;
                    currentKeywordValueSetting.CurrencyFormatID = modCurrencyFormatIDs.ElementAt(i).ID;
                    currentKeywordValueSetting.ValueSource = (KeyValueSource)modArguentSourceTypes.ElementAt(i);
                    var modValue = modValues.ElementAt(i);

                    switch (currentKeywordValueSetting.ValueSource)
                    {
                        case KeyValueSource.SetValue:
                            currentKeywordValueSetting.ConstantValue = modValue;
                            break;
                        case KeyValueSource.Property:
                            currentKeywordValueSetting.PropertyName = modValue;
                            break;
                        case KeyValueSource.KeywordMapping:
                            {
                                long sourceKeyTypeID;
                                // Only a whole-number string sets MappedKeyTypeID; otherwise it
                                // stays at its default.
                                if (long.TryParse(modValue, out sourceKeyTypeID))
                                    currentKeywordValueSetting.MappedKeyTypeID = sourceKeyTypeID;
                                break;
                            }
                    }
                    valueSettings.Add(currentKeywordValueSetting);
                }
            }
            return valueSettings;
        }

        /// <summary>
        /// Gets keyword mappings from task configuration
        /// </summary>
        public static IEnumerable<KeywordMapping> GetKeywordMappings(ITaskConfiguration configuration)
        {
            // A null configuration is accepted and returns an empty list.
            Guard.DoNotVerify(configuration);
            var keywordMappings = new List<KeywordMapping>();

            IItemID[] sourceKeywordTypeIDs;
            IItemID[] destinationKeywordTypeIDs;

            // Both the source and destination arrays must exist, and the pair at each index
            // becomes one KeywordMapping.
            if (configuration != null &&
                configuration.TryGetValue(TaskConfigurationConstants.SourceKeywordTypeID, out sourceKeywordTypeIDs) &&
                configuration.TryGetValue(TaskConfigurationConstants.DestinationKeywordTypeID, out destinationKeywordTypeIDs))
            {
                var mappingCount = sourceKeywordTypeIDs.Count();
                // Unequal counts return an empty list. Example: 3 source IDs and 2 destination IDs
                // yield no mappings at all, not two.
                if (mappingCount != destinationKeywordTypeIDs.Count())
                    return keywordMappings;

                for(int i = 0; i < mappingCount; i++)
                {
                    var currentKeywordMapping = new KeywordMapping();

                    // Only the ID property of each item ID is copied into the mapping.
                    currentKeywordMapping.KeyTypeID = sourceKeywordTypeIDs.ElementAt(i).ID; ;
                    currentKeywordMapping.MappedKeyTypeID = destinationKeywordTypeIDs.ElementAt(i).ID; ;

                    keywordMappings.Add(currentKeywordMapping);
                }
            }

            return keywordMappings;
        }

        /// <summary>
        /// Gets keyword mappings from task configuration
        /// </summary>
        public static IEnumerable<KeywordMapping> GetKeywordMappings(ITaskTypeConfigurationReader reader)
        {
            Guard.VerifyArgumentNotNull(reader, nameof(reader));
            var keywordMappings = new List<KeywordMapping>();

            IItemID[] sourceKeywordTypeIDs;
            IItemID[] destinationKeywordTypeIDs;

            // Same pairing as the ITaskConfiguration overload, read through the type configuration
            // reader.
            if(reader.TryGetValue(TaskConfigurationConstants.SourceKeywordTypeID, out sourceKeywordTypeIDs) &&
                reader.TryGetValue(TaskConfigurationConstants.DestinationKeywordTypeID, out destinationKeywordTypeIDs))
            {
                var mappingCount = sourceKeywordTypeIDs.Count();
                // A length mismatch gives an empty list here too.
                if (mappingCount != destinationKeywordTypeIDs.Count())
                    return keywordMappings;

                for (int i = 0; i < mappingCount; i++)
                {
                    var currentKeywordMapping = new KeywordMapping();

                    currentKeywordMapping.KeyTypeID = sourceKeywordTypeIDs.ElementAt(i).ID; ;
                    currentKeywordMapping.MappedKeyTypeID = destinationKeywordTypeIDs.ElementAt(i).ID; ;

                    keywordMappings.Add(currentKeywordMapping);
                }
            }

            return keywordMappings;
        }

        /// <summary>
        /// Gets modification keyword mappings from task configuration
        /// </summary>
        public static IEnumerable<KeywordMapping> GetModificationKeywordMappings(ITaskTypeConfigurationReader reader)
        {
            Guard.VerifyArgumentNotNull(reader, nameof(reader));

            var keywordMappings = new List<KeywordMapping>();

            IItemID[] modSourceKeywordTypeIDs;
            IItemID[] modDestinationKeywordTypeIDs;

            // Uses the Mod source and destination keys, which are separate from the search mapping
            // keys, so modification mappings are read from their own arrays.
            if (reader.TryGetValue(TaskConfigurationConstants.ModSourceKeywordTypeID, out modSourceKeywordTypeIDs) &&
                reader.TryGetValue(TaskConfigurationConstants.ModDestinationKeywordTypeID, out modDestinationKeywordTypeIDs))
            {
                var mappingCount = modSourceKeywordTypeIDs.Count();
                // Same rule: differing lengths return no mappings.
                if (mappingCount != modDestinationKeywordTypeIDs.Count())
                    return keywordMappings;

                for (int i = 0; i < mappingCount; i++)
                {
                    var currentKeywordMapping = new KeywordMapping();

                    currentKeywordMapping.KeyTypeID = modSourceKeywordTypeIDs.ElementAt(i).ID; ;
                    currentKeywordMapping.MappedKeyTypeID = modDestinationKeywordTypeIDs.ElementAt(i).ID; ;

                    keywordMappings.Add(currentKeywordMapping);
                }
            }

            return keywordMappings;
        }

        /// <summary>
        /// Writes the search criteria and its keyword value settings into the task configuration,
        /// as parallel arrays that <see cref="GetKeywordValueSettings(ITaskConfiguration)"/> reads back.
        /// </summary>
        public static void GenerateSearchCriteriaConfiguration(ITaskConfiguration configuration, SearchCriteria searchCriteria, IEnumerable<KeywordValueSetting> keywordValueSettings)
        {
            Guard.VerifyArgumentNotNull(configuration, nameof(configuration));
            // A null keywordValueSettings is treated as an empty sequence. Every array is then
            // written with length 0, and the readers return empty lists for it.
            var settings = keywordValueSettings?.ToArray() ?? new KeywordValueSetting[0];

            // The criteria is stored as a single long, separate from the per-setting arrays.
            configuration.Set(TaskConfigurationConstants.SearchCriteria, (long)searchCriteria);
            // Every array is built from the same settings array in the same order, so index i in
            // each array describes settings[i]. All arrays have equal length and pass the readers'
            // length checks.
            configuration.Set(TaskConfigurationConstants.SearchKeywordTypeID, settings.Select(o => (IItemID)new ItemID(RepositoryItemType.KeywordType, o.KeyTypeID)).ToArray());
            configuration.Set(TaskConfigurationConstants.SearchCurrencyFormatID, settings.Select(o => (IItemID)new ItemID(RepositoryItemType.CurrencyFormat, o.CurrencyFormatID)).ToArray());
            // Operator is written for every setting, so after a round trip the operator count
            // equals the value count and each setting gets its operator back.
            configuration.Set(TaskConfigurationConstants.SearchOperator, settings.Select(o => (long)o.Operator).ToArray());
            configuration.Set(TaskConfigurationConstants.SearchValueSource, settings.Select(o => (long)o.ValueSource).ToArray());
            // Round trip example: a KeywordMapping setting with MappedKeyTypeID 42 is stored as
            // "42" and parsed back to 42 by the readers.
            configuration.Set(TaskConfigurationConstants.SearchValue, settings.Select(GetKeywordValue).ToArray());
            // A null AllowWildcard is written as 0, as the database writer does.
            configuration.Set(TaskConfigurationConstants.SearchAllowWildcards, settings.Select(o => o.AllowWildcard == true ? 1L : 0L).ToArray());
        }

        /// <summary>
        /// Writes the modification keyword value settings into the task configuration, as parallel
        /// arrays that <see cref="GetModificationKeywordValueSettings(ITaskConfiguration)"/> reads back.
        /// </summary>
        public static void GenerateModificationKeywordValuesConfiguration(ITaskConfiguration configuration, IEnumerable<KeywordValueSetting> keywordValueSettings)
        {
            Guard.VerifyArgumentNotNull(configuration, nameof(configuration));
            // Same null handling as the search writer, giving four empty arrays.
            var settings = keywordValueSettings?.ToArray() ?? new KeywordValueSetting[0];

            // No criteria, operator or wildcard arrays are written for modifications, matching the
            // four arrays that the modification readers require.
            configuration.Set(TaskConfigurationConstants.ModKeywordTypeID, settings.Select(o => (IItemID)new ItemID(RepositoryItemType.KeywordType, o.KeyTypeID)).ToArray());
            configuration.Set(TaskConfigurationConstants.ModCurrencyFormatID, settings.Select(o => (IItemID)new ItemID(RepositoryItemType.CurrencyFormat, o.CurrencyFormatID)).ToArray());
            configuration.Set(TaskConfigurationConstants.ModValueSource, settings.Select(o => (long)o.ValueSource).ToArray());
            configuration.Set(TaskConfigurationConstants.ModValue, settings.Select(GetKeywordValue).ToArray());
        }

        /// <summary>
        /// The stored value text of one setting: the constant, the property name, or the mapped
        /// keyword type ID (invariant culture, as the readers parse it). One value for each
        /// setting, so the value array stays as long as the others.
        /// </summary>
        private static string GetKeywordValue(KeywordValueSetting setting)
        {
            // The value must be a string for every source, because the value array is stored as
            // one string per setting.
            switch (setting.ValueSource)
            {
                case KeyValueSource.Constant:
                case KeyValueSource.SetValue:
                    return setting.ConstantValue;
                case KeyValueSource.Property:
                    return setting.PropertyName;
                case KeyValueSource.Keyword:
                case KeyValueSource.KeywordMapping:
                    return setting.MappedKeyTypeID.ToString(System.Globalization.CultureInfo.InvariantCulture);
                default:
                    return string.Empty;
            }
        }

        #region TaskConfigurationConstants
        /// <summary>
        /// TaskConfiguration constants
        /// </summary>
        public static class TaskConfigurationConstants
        {
#pragma warning disable 1591
            /// <summary>
            /// Keys under which the parallel arrays are stored. A reader and its matching writer
            /// must use the same key, so changing a value changes which stored entry is found.
            /// </summary>
            public const string SearchKeyRecordID = "SearchKeyRecordID";
            public const string SearchCriteria = "SearchCriteria";
            public const string SearchKeywordTypeID = "SearchKeywordTypeID";
            public const string SearchCurrencyFormatID = "SearchCurrencyFormatID";
            public const string SearchOperator = "SearchOperator";
            public const string SearchValueSource = "SearchValueSource";
            public const string SearchValue = "SearchValue";
            public const string SearchAllowWildcards = "SearchAllowWildcards";
            public const string SourceKeyRecordID = "SourceKeyRecordID";
            public const string DestinationKeyRecordID = "DestinationKeyRecordID";
            public const string CopyModificationKeyRecordID = "CopyModificationKeyRecordID";
            public const string SourceKeywordTypeID = "SourceKeywordTypeID";
            public const string DestinationKeywordTypeID = "DestinationKeywordTypeID";
            public const string ModSourceKeywordTypeID = "ModSourceKeywordTypeID";
            public const string ModDestinationKeywordTypeID = "ModDestinationKeywordTypeID";
            public const string ComparisonMode = "ComparisonMode";
            public const string CopyMode = "CopyMode";
            public const string ModKeywordTypeID = "ModKeywordTypeID";
            public const string ModCurrencyFormatID = "ModCurrencyFormatID";
            public const string ModValueSource = "ModValueSource";
            public const string ModValue = "ModValue";
            public const string KeywordTypeID = "KeywordTypeID";
            public const string KeywordRecordTypeID = "KeywordRecordTypeID";
            public const string PropertyName = "PropertyName";
            public const string SetPropToAll = "SetPropertyToAll";
            public const string DestinationKeyRecordSource = "DestinationKeyRecordSource";
#pragma warning restore 1591
        } 
        #endregion
    }
}
