using Meldanix.Unity;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace Meldanix.Workflow.Tasks
{
    /// <summary>
    /// Adds a task type configuration base class for all types of KeywordRecord tasks.
    /// </summary>
    public abstract class KeywordRecordTaskConfigurationBase : TaskConfigurationBase
    {
        /// <summary>
        /// Defines constants for all of the task type configuration keys.
        /// </summary>
        public static class TaskConfigurationConstants
        {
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
        }

        /// <summary>
        /// Reads a collection of KeywordValueSetting from the reader that represent
        /// the values set from the table in the Task properties dialog.
        /// </summary>
        /// <param name="reader"></param>
        /// <returns></returns>
        protected IEnumerable<KeywordValueSetting> DatabaseReadSearchCriteria(ITaskTypeConfigurationReader reader)
        {
            var keyValueSettings = new List<KeywordValueSetting>();
            // Each setting is stored as parallel arrays under separate keys; index i across all of
            // them forms one row, so the arrays are read together and rebuilt row by row.
            var keyTypeIds       = reader.Get(TaskConfigurationConstants.SearchKeywordTypeID, (IItemID[])null);
            var currencyFormatIds= reader.Get(TaskConfigurationConstants.SearchCurrencyFormatID, (IItemID[])null);
            var valueSources     = reader.Get(TaskConfigurationConstants.SearchValueSource, (long[])null);
            var values           = reader.Get(TaskConfigurationConstants.SearchValue, (string[])null);
            // Wildcards are stored as longs, not booleans: zero means false and any other value
            // means true.
            var allowWildcards   = reader.Get(TaskConfigurationConstants.SearchAllowWildcards, (long[])null);
            // Operators are read but left out of the length check below, so a missing or short
            // operator array does not drop the rows.
            var operators        = reader.Get(TaskConfigurationConstants.SearchOperator, (long[])null);

            // Need to make sure that the arrays are the same size since they are synced via index
            if (keyTypeIds != null && currencyFormatIds != null && valueSources != null && 
                values != null && allowWildcards != null && 
                AreArrayLengthsEqual(keyTypeIds, currencyFormatIds, valueSources, values, allowWildcards))
            {
                // If any required array is null or the lengths differ, no rows are built and an
                // empty list is returned rather than a partial one.
                for (int i = 0; i < keyTypeIds.Length; i++)
                {
                    var keyValueSetting = new KeywordValueSetting();
                    keyValueSetting.KeyTypeID = keyTypeIds[i].ID;
                    keyValueSetting.CurrencyFormatID = currencyFormatIds[i].ID;
                    // The stored long is cast to the enum without checking it, so an unrecognized
                    // value still becomes a row but matches no case in the switch.
                    keyValueSetting.ValueSource = (KeyValueSource)valueSources[i];
                    // One stored string serves three meanings depending on the source: a literal
                    // value, a property name, or a keyword type id written as text.
                    switch (keyValueSetting.ValueSource)
                    {
                        case KeyValueSource.Constant:
                            keyValueSetting.ConstantValue = values[i];
                            break;
                        case KeyValueSource.Property:
                            keyValueSetting.PropertyName = values[i];
                            break;
                        case KeyValueSource.BaseKeyType:
                            long keyTypeId;
                            // A value that does not parse leaves MappedKeyTypeID at its default of
                            // zero instead of failing the whole read.
                            if (long.TryParse(values[i], out keyTypeId))
                            {
                                keyValueSetting.MappedKeyTypeID = keyTypeId;
                            }
                            break;
                    }

                    keyValueSetting.AllowWildcard = allowWildcards[i] != 0;

                    // Check to make sure there are enough operators, but if there aren't then
                    // set the operator to equal
                    if (operators?.Length == keyTypeIds.Length)
                    {
                        keyValueSetting.Operator = (OperatorType)operators[i];
                    }
                    else
                    {
                        keyValueSetting.Operator = OperatorType.Equal;
                    }

                    keyValueSettings.Add(keyValueSetting);
                }
            }
            return keyValueSettings;
        }

        /// <summary>
        /// Writes the values from the KeywordValueSetting objects to the database.
        /// </summary>
        /// <param name="writer"></param>
        /// <param name="keywordValueSettings"></param>
        protected void DatabaseWriteSearchCriteria(ITaskTypeConfigurationWriter writer, IEnumerable<KeywordValueSetting> keywordValueSettings)
        {
            // A null collection writes nothing, so the values already in the store stay as they
            // are; an empty collection writes empty arrays.
            if (keywordValueSettings is null)
            {
                return;
            }

            // The enumerable is not materialized, so each key enumerates the source again; the
            // source must return the same items in the same order each time, or the parallel
            // arrays fall out of step.
            writer.Set(TaskConfigurationConstants.SearchKeywordTypeID, IDType.KeywordType, keywordValueSettings.Select(o => o.KeyTypeID));
            writer.Set(TaskConfigurationConstants.SearchCurrencyFormatID, IDType.CurrencyFormat, keywordValueSettings.Select(o => o.CurrencyFormatID));
            writer.Set(TaskConfigurationConstants.SearchValueSource, keywordValueSettings.Select(o => (long)(o.ValueSource)).ToArray());
            // Every setting must produce exactly one value here, or this array ends up shorter
            // than the others and the reader discards every row.
            writer.Set(TaskConfigurationConstants.SearchValue, GetKeywordValues(keywordValueSettings).ToArray());
            // A null AllowWildcard is written as 0, so it reads back as false and not as null.
            writer.Set(TaskConfigurationConstants.SearchAllowWildcards, keywordValueSettings.Select(o => o.AllowWildcard == true ? 1L : 0L).ToArray());
            writer.Set(TaskConfigurationConstants.SearchOperator, keywordValueSettings.Select(o => (long)o.Operator).ToArray());
        }

        /// <summary>
        /// Reads a collection of KeywordValueSetting from the reader that represent
        /// the values set from the table in the Task properties dialog.
        /// 
        /// All of the values that are read are intended for the destination document.
        /// </summary>
        /// <param name="reader"></param>
        /// <returns></returns>
        protected IEnumerable<KeywordValueSetting> DatabaseReadModificationKeywordValueSettings(ITaskTypeConfigurationReader reader)
        {
            var keyValueSettings = new List<KeywordValueSetting>();
            IItemID[] keyTypeIds;
            IItemID[] currencyFormatIds;
            long[] valueSources;
            string[] values;
            // All four keys must be present; if any is missing, an empty list is returned.
            if (reader.TryGetValue(TaskConfigurationConstants.ModKeywordTypeID, out keyTypeIds) &&
                reader.TryGetValue(TaskConfigurationConstants.ModCurrencyFormatID, out currencyFormatIds) &&
                reader.TryGetValue(TaskConfigurationConstants.ModValueSource, out valueSources) &&
                reader.TryGetValue(TaskConfigurationConstants.ModValue, out values))
            {

                // Need to make sure that the arrays are the same size since they are synced via index
                if (!AreArrayLengthsEqual(keyTypeIds, currencyFormatIds, values))
                {
                    return keyValueSettings;
                }

                // Operator and AllowWildcard are not stored for these rows, so they keep the
                // constructor defaults of Equal and null.
                for (int i = 0; i < keyTypeIds.Count(); i++)
                {
                    var keyValueSetting = new KeywordValueSetting();
                    keyValueSetting.KeyTypeID = keyTypeIds.ElementAt(i).ID;
                    keyValueSetting.CurrencyFormatID = currencyFormatIds.ElementAt(i).ID;
                    keyValueSetting.ValueSource = (KeyValueSource)valueSources.ElementAt(i);
                    var value = values.ElementAt(i);
                    switch (keyValueSetting.ValueSource)
                    {
                        case KeyValueSource.Constant:
                            keyValueSetting.ConstantValue = value;
                            break;
                        case KeyValueSource.Property:
                            keyValueSetting.PropertyName = value;
                            break;
                        case KeyValueSource.BaseKeyType:
                            long keyTypeId;
                            if (long.TryParse(value, out keyTypeId))
                            {
                                keyValueSetting.MappedKeyTypeID = keyTypeId;
                            }
                            break;
                    }

                    keyValueSettings.Add(keyValueSetting);
                }
            }
            return keyValueSettings;
        }

        /// <summary>
        /// Writes the values from the KeywordValueSetting objects to the database.
        /// 
        /// All of the values that are written are intended for the destination document.
        /// </summary>
        /// <param name="writer"></param>
        /// <param name="keywordValueSettings"></param>
        protected void DatabaseWriteModificationKeywordValueSettings(ITaskTypeConfigurationWriter writer, IEnumerable<KeywordValueSetting> keywordValueSettings)
        {
            // Unlike the search-criteria writer, there is no null guard here, so a null collection
            // throws.
            writer.Set(
                TaskConfigurationConstants.ModKeywordTypeID,
                IDType.KeywordType,
                keywordValueSettings.Select(o => o.KeyTypeID).ToArray());

            writer.Set(
                TaskConfigurationConstants.ModCurrencyFormatID,
                IDType.CurrencyFormat,
                keywordValueSettings.Select(o => o.CurrencyFormatID).ToArray());

            writer.Set(
                TaskConfigurationConstants.ModValueSource,
                keywordValueSettings.Select(o => (long)o.ValueSource).ToArray());

            writer.Set(
                TaskConfigurationConstants.ModValue,
                GetKeywordValues(keywordValueSettings).ToArray());
        }

        /// <summary>
        /// Reads keyword from the specified task configuration reader and returns a
        /// collection of KeywordMapping objects.
        /// 
        /// The values that are read will handle cases where it is mapping the values
        /// that are used for searching.
        /// </summary>
        /// <param name="reader"></param>
        /// <returns></returns>
        protected IEnumerable<KeywordMapping> DatabaseReadKeywordValueMappings(ITaskTypeConfigurationReader reader)
        {
            return DatabaseReadKeywordMappings(reader, TaskConfigurationConstants.SourceKeywordTypeID, TaskConfigurationConstants.DestinationKeywordTypeID);
        }

        /// <summary>
        /// Reads keyword from the specified task configuration reader and returns a
        /// collection of KeywordMapping objects.
        /// 
        /// The values that are read will handle cases where it is mapping the values
        /// used for the destination document.
        /// </summary>
        /// <param name="reader"></param>
        /// <returns></returns>
        protected IEnumerable<KeywordMapping> DatabaseReadModificationKeywordMappings(ITaskTypeConfigurationReader reader)
        {
            return DatabaseReadKeywordMappings(reader, TaskConfigurationConstants.ModSourceKeywordTypeID, TaskConfigurationConstants.ModDestinationKeywordTypeID);
        }

        /// <summary>
        /// Reads keyword from the specified task configuration reader and returns a
        /// collection of KeywordMapping objects. The keys to read from are specified
        /// by the mapFromKeyName and mapToKeyName variables.
        /// </summary>
        /// <param name="reader">Task Configuration Reader</param>
        /// <param name="mapFromKeyName">Key name for the source</param>
        /// <param name="mapToKeyName">Key name for the destination</param>
        /// <returns></returns>
        private IEnumerable<KeywordMapping> DatabaseReadKeywordMappings(ITaskTypeConfigurationReader reader, string mapFromKeyName, string mapToKeyName)
        {
            // Source and destination ids are stored as two parallel arrays; row i maps the source
            // keyword type to the destination keyword type.
            var keyArrows = new List<KeywordMapping>();
            IItemID[] mapFromKeyTypeIds;
            IItemID[] mapToKeyTypeIds;
            if (reader.TryGetValue(mapFromKeyName, out mapFromKeyTypeIds) && reader.TryGetValue(mapToKeyName, out mapToKeyTypeIds))
            {
                var count = mapFromKeyTypeIds.Count();
                // A count mismatch discards every mapping rather than pairing only the leading
                // entries.
                if (count != mapToKeyTypeIds.Count())
                {
                    return keyArrows;
                }

                for (int i = 0; i < count; i++)
                {
                    var keywordMapping = new KeywordMapping();
                    keywordMapping.KeyTypeID = mapFromKeyTypeIds.ElementAt(i).ID;
                    keywordMapping.MappedKeyTypeID = mapToKeyTypeIds.ElementAt(i).ID;
                    keyArrows.Add(keywordMapping);
                }
            }
            return keyArrows;
        }

        /// <summary>
        /// Writes the values from the KeywordMapping objects to the database.
        /// 
        /// These values are for keyword mappings whose values are read for the
        /// source/queried document.
        /// </summary>
        /// <param name="writer"></param>
        /// <param name="keywordMappings"></param>
        protected void DatabaseWriteKeywordValueMappings(ITaskTypeConfigurationWriter writer, IEnumerable<KeywordMapping> keywordMappings)
        {
            DatabaseWriteKeywordValueMappings(writer, keywordMappings, TaskConfigurationConstants.SourceKeywordTypeID, TaskConfigurationConstants.DestinationKeywordTypeID);
        }

        /// <summary>
        /// Writes the values from the KeywordMapping objects to the database.
        /// 
        /// These values are for keyword mappings whose values are read for the
        /// destination document.
        /// </summary>
        /// <param name="writer"></param>
        /// <param name="keywordMappings"></param>
        protected void DatabaseWriteModificationKeywordMappings(ITaskTypeConfigurationWriter writer, IEnumerable<KeywordMapping> keywordMappings)
        {
            DatabaseWriteKeywordValueMappings(writer, keywordMappings, TaskConfigurationConstants.ModSourceKeywordTypeID, TaskConfigurationConstants.ModDestinationKeywordTypeID);
        }

        /// <summary>
        /// Writes the list of KeywordMapping objects to the task configuration writer.
        /// It will use the two specified keys to write to.
        /// </summary>
        /// <param name="writer">Task type configuration writer</param>
        /// <param name="keywordMappings">Mapping objects</param>
        /// <param name="mapFromKeyName">Key name for the source</param>
        /// <param name="mapToKeyName">Key name for the destination</param>
        private void DatabaseWriteKeywordValueMappings(ITaskTypeConfigurationWriter writer, IEnumerable<KeywordMapping> keywordMappings, string mapFromKeyName, string mapToKeyName)
        {
            // A null collection leaves both keys unchanged in the store.
            if (keywordMappings is null)
            {
                return;
            }

            // Both arrays come from the same enumerable, so it must return the same items in the
            // same order on each pass for the pairs to stay aligned.
            writer.Set(mapFromKeyName, IDType.KeywordType, keywordMappings.Select(o => o.KeyTypeID));
            writer.Set(mapToKeyName, IDType.KeywordType, keywordMappings.Select(o => o.MappedKeyTypeID));
        }

        /// <summary>
        /// Generator that traverses the list of KeywordValueSetting objects enumerating
        /// the keyword values.
        /// </summary>
        /// <param name="keyValueSettings"></param>
        /// <returns></returns>
        private static IEnumerable<string> GetKeywordValues(IEnumerable<KeywordValueSetting> keyValueSettings)
        {
            foreach (var keyValueSetting in keyValueSettings)
            {
                // Sources not listed here, such as Unknown, produce an empty value, which keeps the
                // value array the same length as the other arrays written with it.
                switch (keyValueSetting.ValueSource)
                {
                    case KeyValueSource.Constant:
                        yield return keyValueSetting.ConstantValue;
                        break;
                    case KeyValueSource.Property:
                        yield return keyValueSetting.PropertyName;
                        break;
                    case KeyValueSource.BaseKeyType:
                        long keyTypeId = keyValueSetting.MappedKeyTypeID;
                        // The invariant culture keeps the text that long.TryParse reads back the
                        // same on every machine.
                        yield return Convert.ToString(
                            keyTypeId, 
                            CultureInfo.InvariantCulture);
                        break;
                    default:
                        yield return string.Empty;
                        break;
                }
            }
        }

        /// <summary>
        /// checks to see if the length of arrays are the same
        /// </summary>
        /// <param name="arrays"></param>
        /// <returns></returns>
        protected static bool AreArrayLengthsEqual(params Array[] arrays)
        {
            // A null array is treated as a mismatch, so callers that get false also cover the case
            // where a key is missing.
            if (arrays.Any(o => o == null))
            {
                return false;
            }

            // An empty params list gives true, because All over no elements is true and arrays[0]
            // is never read.
            return arrays.All(o => o.Length == arrays[0].Length);
        }
    }
}
