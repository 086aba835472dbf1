using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using Meldanix.Common.Core.Keywords;
using Meldanix.Core;
using Meldanix.Workflow.PropertyBags;
using Meldanix.Workflow.Shared;
using Newtonsoft.Json.Linq;

namespace Meldanix.Workflow.Core
{
    /// <summary>
    /// Utilities for querying and altering JSON documents using JSONPath.
    /// </summary>
    internal static class JsonPathUtils
    {
        /// <summary>
        /// Executes a JSONPath query against a JSON document, producing an array of values. The values
        /// within the resulting array are converted into strings, and are therefore expected to be Int64,
        /// Single, Boolean, DateTime, or String in order to be usable for workflow use cases. This method
        /// does an independent check against each result to ensure that they all have a common value
        /// type, so as to allow for the scenario where the given expression matches a mixture of types.
        /// As the return value contains the raw values that were unquoted in the JSON document, some queries
        /// result in a single integer value being returned. Those edge cases do not need to be accounted for
        /// by workflow scripts because queries of that nature can be made simple where necessary and
        /// documented depending on use case.
        /// </summary>
        /// <param name="rootToken">A parsed json token to run the query against</param>
        /// <param name="jsonPath">A JSONPath query</param>
        /// <param name="typeCode">The common type code of the values within the return types.</param>
        /// <returns>An array of <see cref="Int64"/>, <see cref="Single"/>, <see cref="Boolean"/>,
        /// <see cref="DateTime"/>, or <see cref="String"/>.</returns>
        public static List<object> GetValuesFromJsonPath(JToken rootToken, string jsonPath, out TypeCode typeCode)
        {
            // Execute the query and track the property or list of properties that match
            // the query along with the values represented by each result.
            var propertyValues = new List<object>();
            // Null until the first usable value, so an empty or all-unsupported result ends up as
            // TypeCode.Empty.
            TypeCode? commonType = null;
            foreach (var queryMatch in rootToken.SelectTokens(jsonPath))
            {
                var valuesToProcess = new List<JToken>();
                // A matched array is flattened one level; nested arrays and objects inside it fall
                // to the default case and are skipped.
                if (queryMatch.Type == JTokenType.Array)
                {
                    // The match is an array of values for the property 
                    var matchArray = (JArray)queryMatch;
                    valuesToProcess.AddRange(matchArray);
                }
                else
                {
                    // The match is an individual property == value match 
                    valuesToProcess.Add(queryMatch);
                }

                foreach (var value in valuesToProcess)
                {
                    switch (value.Type)
                    {
                        case JTokenType.Integer:
                            propertyValues.Add(value.Value<long>());
                            // Mixing kinds demotes the common type to String, so integers followed
                            // by a float give String, and the values are later turned into strings.
                            commonType = commonType is null or TypeCode.Int64 ? TypeCode.Int64 : TypeCode.String;
                            break;
                        case JTokenType.Float:
                            propertyValues.Add(value.Value<float>());
                            commonType = commonType is null or TypeCode.Single ? TypeCode.Single : TypeCode.String;
                            break;
                        case JTokenType.String:
                            propertyValues.Add(value.Value<string>());
                            // Any string forces String regardless of earlier kinds, and once
                            // String is set no later kind can change it back.
                            commonType = TypeCode.String;
                            break;
                        case JTokenType.Boolean:
                            propertyValues.Add(value.Value<bool>());
                            commonType = commonType is null or TypeCode.Boolean
                                ? TypeCode.Boolean
                                : TypeCode.String;
                            break;
                        default:
                            // Nulls, objects, dates already parsed as JTokenType.Date and other
                            // token kinds add no value and do not affect the common type.
                            continue;
                    }
                }
            }

            // DateTimes have to be handled independently from other strings in order to convert them into
            // the appropriate format.
            if (commonType is TypeCode.String)
            {
                for (var i = 0; i < propertyValues.Count; i++)
                {
                    propertyValues[i] = Convert.ToString(propertyValues[i], CultureInfo.InvariantCulture);
                }

                var valuesAsDateTimes = new List<DateTime>();
                var allMatchedAreDateTimes = true;
                // A mixed list whose common type became String has had its boxed numbers and
                // bools turned into strings above, so every value is a string here.
                foreach (var stringValue in propertyValues.Cast<string>())
                {
                    // A full date-time is tried before a date-only form, and one failure keeps the
                    // whole list as strings.
                    if (DateTimeExtensions.TryFromIso8601DateTimeString(stringValue, out var dateTimeValue))
                    {
                        valuesAsDateTimes.Add(dateTimeValue);
                    }
                    else if (DateTimeExtensions.TryFromIso8601DateString(stringValue, out dateTimeValue))
                    {
                        valuesAsDateTimes.Add(dateTimeValue);
                    }
                    else
                    {
                        allMatchedAreDateTimes = false;
                        break;
                    }
                }

                if (allMatchedAreDateTimes)
                {
                    propertyValues.Clear();
                    propertyValues.AddRange(valuesAsDateTimes.Cast<object>());
                    commonType = TypeCode.DateTime;
                }
            }

            // Empty is returned when nothing usable matched, so callers must handle a zero-length
            // list with TypeCode.Empty.
            typeCode = commonType ?? TypeCode.Empty;
            return propertyValues;
        }

        /// <summary>
        /// Executes a JSONPath query against a JSON document, producing an array of values. The values
        /// within the resulting array are consumable for Content Match queries.
        /// This mental allows for queries in scenarios that work with mixed scenarios.
        /// </summary>
        /// <param name="rootToken">A parsed json token to run the query against</param>
        /// <param name="jsonPath">A JSONPath query</param>
        public static long[] ExecuteJsonPathAsInt64Array(JToken rootToken, string jsonPath)
        {
            List<long> valuesFound = new List<long>();
            // Any failure, such as a malformed path, yields whatever was gathered so far and never
            // throws.
            try
            {
                foreach (var queryMatch in rootToken.SelectTokens(jsonPath))
                {
                    valuesFound.AddRange(GetInt64ValuesFromToken(queryMatch));
                }
            }
            catch
            {
                // ignored
            }

            return valuesFound.ToArray();
        }

        private static List<long> GetInt64ValuesFromToken(JToken token)
        {
            var results = new List<long>();
            switch (token.Type)
            {
                //Integers
                case JTokenType.Integer:
                    results.Add(token.Value<long>());
                    break;
                //Strings that are entirely numbers
                case JTokenType.String when long.TryParse(token.Value<string>(), out _):
                    results.Add(token.Value<long>());
                    break;
                case JTokenType.Array:
                    {
                        //Flatten and return results from arrays
                        foreach (JToken arrayItem in (JArray)token)
                        {
                            // Arrays are flattened recursively at any depth, unlike in
                            // GetValuesFromJsonPath.
                            results.AddRange(GetInt64ValuesFromToken(arrayItem));
                        }
                        break;
                    }
            }
            return results;
        }

        /// <summary>
        /// Creates a KeywordRecord by running a JSON Path query and applying values returned from the query to
        /// the specified keywords. This is meant for use when you have already generated a record for a
        /// document that matches a given document structure but need to apply keyword values after the fact. An
        /// example use case for this is the Add Keyword Record from JSON action as the JSON used cannot map
        /// keywords due to Unity Script not being able to modify JSON objects targeted in a workflow map action's
        /// source and destination property bags.
        /// </summary>
        /// <param name="session">The active session.</param>
        /// <param name="rootToken">A parsed json token to run the query against.</param>
        /// <param name="jsonPath">A JSONPath query.</param>
        /// <param name="keywordType">The keyword type to use when converting the extracted values into keywords.</param>
        /// <param name="trace">A <see cref="IWorkflowTrace"/> instnace to write messages to.</param>
        /// <returns>A List of <see cref="Keyword"/>'s.</returns>
        public static List<Keyword> CreateKeywordsFromJsonPath(Session session, JToken rootToken, string jsonPath, KeywordType keywordType, IWorkflowTrace trace)
        {
            var keywords = new List<Keyword>();
            List<object> valuesToProcess;
            try
            {
                valuesToProcess = GetValuesFromJsonPath(rootToken, jsonPath, out var typeCode);
            }
            catch
            {
                return keywords;
            }

            if (!valuesToProcess.Any())
            {
                return keywords;
            }

            foreach (var value in valuesToProcess)
            {
                var keyword = WorkflowUtils.CreateKeywordFromWFPropertyObjectValue(session, trace, keywordType, value);
                // A value the keyword type rejects is traced and skipped, so the returned list can
                // be shorter than the query result.
                if (keyword == null)
                {
                    trace.Write(
                        $"Value '{value}' invalid for Keyword Type {keywordType}");
                    continue;
                }

                keywords.Add((Keyword)keyword);
            }

            return keywords;
        }

        /// <summary>
        /// Uses a tuple of key value pairs of keyword type IDs and <see cref="JToken"/> property paths to
        /// add Keywords and KeywordRecords to a given <see cref="DocumentType"/>. This method reads the
        /// supported KeywordRecordTypes from the <see cref="DocumentType"/> and generates the Keywords
        /// with the respective <see cref="KeywordType"/>'s and adds each Keyword to a KeywordRecord for
        /// it's respective storage location. This maintains the expected storage structure of the document.
        /// </summary>
        /// <param name="session">The active session.</param>
        /// <param name="rootToken">A parsed json token to run the query against.</param>
        /// <param name="jsonPathAndKeywordTypeId">
        /// A tuple of path to json object property and the respective keyword type ID.
        /// </param>
        /// <param name="documentType">The document type of the target document.</param>
        /// <param name="keywordRecords">The keyword records to add the keywords to.</param>
        /// <param name="trace">The trace to write messages to.</param>
        public static void AddKeywordFromJsonPaths(Session session, JToken rootToken, Tuple<string, long>[] jsonPathAndKeywordTypeId, DocumentType documentType, KeywordRecordList keywordRecords, IWorkflowTrace trace)
        {
            //For Each Keyword Type Id, Create list of processed keywords
            Dictionary<long, List<Keyword>> keywordList = new Dictionary<long, List<Keyword>>();
            // Each keyword type ID is keyed once; if two paths name the same ID, the later path's
            // keywords replace the earlier ones.
            foreach (var (jsonPath, keywordTypeId) in jsonPathAndKeywordTypeId)
            {
                var kt = KeywordType.FromID(session.DataSourceName, keywordTypeId);
                // Unknown keyword type IDs are skipped without a trace.
                if (kt is null)
                {
                    continue;
                }

                var keywords = CreateKeywordsFromJsonPath(session, rootToken, jsonPath, kt, trace);
                keywordList[keywordTypeId] = keywords;               
            }

            //For Each Multiple Value KeywordRecordType
            //  Determine keyword types in that KeywordRecordType
            //  Create KeywordRecord with as many values as required by index of keyword value list
            foreach (var kwrType in documentType.KeywordRecordTypes.OfType<KeywordRecordType>().Where(o =>
                         o.Type == Keywords.KeywordStorageType.Multiple))
            {
                // Holds the longest value count, not an index; with lists of 3 and 1 values, three
                // records are built, and only the first gets the single value.
                int indexOfLongestValueList = 0;
                var supportedKeywordTypesOnKwrType = new List<long>();
                foreach (var entry in keywordList)
                {
                    var keywordType = KeywordType.FromID(session.DataSourceName, entry.Key);
                    if (kwrType.IsKeywordTypePresent(keywordType))
                    {
                        supportedKeywordTypesOnKwrType.Add(entry.Key);
                        indexOfLongestValueList = Math.Max(indexOfLongestValueList, entry.Value.Count);
                    }
                }

                // Only add KeywordRecord when keywords act upon them
                var keywordRecordsValueCount = new KeywordRecord[indexOfLongestValueList];
                for (var y = 0; y < indexOfLongestValueList; y++)
                {
                    keywordRecordsValueCount[y] = kwrType.CreateKeywordRecord(session);
                    var matchingKeywordTypePairs =
                        keywordList.Where(o => supportedKeywordTypesOnKwrType.Contains(o.Key));
                    foreach (var matchingKeywordTypePair in matchingKeywordTypePairs)
                    {
                        var keywordListMatchingKeywordType = matchingKeywordTypePair.Value;
                        if (y >= keywordListMatchingKeywordType.Count)
                        {
                            continue;
                        }

                        var keyword = keywordListMatchingKeywordType[y];
                        if (keyword == null)
                        {
                            continue;
                        }

                        keywordRecordsValueCount[y].AddKeyword(keyword);
                    }
                }

                // Records for every position are added, even when a position ends up with no
                // keyword.
                keywordRecords.AddRange(keywordRecordsValueCount);
            }

            //For Each Single Value KeywordRecordType
            //  Determine keyword types in that KeywordRecordType
            //  Create KeywordRecord if there are any keyword types present
            //  Add each keyword to KeywordRecord, first keyword wins for duplicate keyword types
            foreach (var kwrType in documentType.KeywordRecordTypes.OfType<KeywordRecordType>().Where(o =>
                         o.Type == Keywords.KeywordStorageType.Single))
            {
                var supportedKeywordTypesOnKwrType = new List<long>();
                foreach (var entry in keywordList)
                {
                    var keywordType = KeywordType.FromID(session.DataSourceName, entry.Key);
                    if (kwrType.IsKeywordTypePresent(keywordType))
                    {
                        supportedKeywordTypesOnKwrType.Add(entry.Key);
                    }
                }

                // A Single record type is created only when at least one of its keyword types was
                // mapped, even if every mapped list is empty.
                if (supportedKeywordTypesOnKwrType.Count == 0)
                {
                    continue;
                }

                var keywordRecordsValueCount = kwrType.CreateKeywordRecord(session);
                foreach (var keywordListEntryMatchingKeywordType in keywordList.Where(o =>
                             supportedKeywordTypesOnKwrType.Contains(o.Key)))
                {
                    var allResultForKeywordType = keywordListEntryMatchingKeywordType.Value;

                    // Get only first non-null value in key value to ensure a single value is used
                    var keyword = allResultForKeywordType.FirstOrDefault(o => o != null);

                    if (keyword != null)
                    {
                        keywordRecordsValueCount.AddKeyword(keyword);
                    }
                }

                keywordRecords.Add(keywordRecordsValueCount);
            }

            //For Each Multi Type KeywordRecordType
            //  Determine keyword types in that KeywordRecordType
            //  Create KeywordRecord if there are any keyword types present
            //  Add each keyword to KeywordRecord, all keywords defined are added to the KeywordRecord
            foreach (var kwrType in documentType.KeywordRecordTypes.OfType<KeywordRecordType>().Where(o =>
                         o.Type == Keywords.KeywordStorageType.Multi))
            {
                var supportedKeywordTypesOnKwrType = new List<long>();
                foreach (var entry in keywordList)
                {
                    var keywordType = KeywordType.FromID(session.DataSourceName, entry.Key);
                    if (kwrType.IsKeywordTypePresent(keywordType))
                    {
                        supportedKeywordTypesOnKwrType.Add(entry.Key);
                    }
                }

                if (supportedKeywordTypesOnKwrType.Count == 0)
                {
                    continue;
                }

                // A Multi record gets every value of every matching keyword type in one record.
                var kwr = kwrType.CreateKeywordRecord(session);
                foreach (var matchingKeywordEntry in keywordList.Where(o =>
                             supportedKeywordTypesOnKwrType.Contains(o.Key)))
                {
                    var matchingKeywordList = matchingKeywordEntry.Value;
                    foreach (var keyword in matchingKeywordList.Cast<Keyword>().Where(o => o != null))
                    {
                        kwr.AddKeyword(keyword);
                    }
                }

                keywordRecords.Add(kwr);
            }
        }

        /// <summary>
        /// Sets a property in a workflow operation such as a map action or script task.
        /// </summary>
        /// <param name="jsonPath">The raw json property path.</param>
        /// <param name="rootToken">The json document to use.</param>
        /// <param name="propertyName">The property to set with found values.</param>
        /// <param name="propertyBag">The property bag to set the values in.</param>
        /// <returns>true if successful, otherwise false</returns>
        /// <remarks>For Script Task purposes, this is used to set the Operations property bag.</remarks>
        public static bool TrySetPropertyFromJsonPath(string jsonPath, JToken rootToken, string propertyName, IPropertyBag propertyBag)
        {
            try
            {
                // Get all property values from the JSON document
                var jsonPropertyValues = GetValuesFromJsonPath(rootToken, jsonPath, out var typeCode);
                
                // If there are no found properties then reset/remove the destination property since we need to clear it
                if (jsonPropertyValues.Count == 0)
                {
                    // No matches clears the destination property rather than leaving a stale
                    // value.
                    propertyBag.Remove(propertyName);
                }
                else
                {
                    // Set the destination property using the found type code.
                    switch (typeCode)
                    {
                        case TypeCode.String:
                            propertyBag.Set(propertyName, jsonPropertyValues.Cast<string>().ToArray());
                            break;
                        case TypeCode.DateTime:
                            propertyBag.Set(propertyName, jsonPropertyValues.Cast<DateTime>().ToArray());
                            break;
                        case TypeCode.Int64:
                            propertyBag.Set(propertyName, jsonPropertyValues.Cast<long>().ToArray());
                            break;
                        case TypeCode.Single:
                            propertyBag.Set(propertyName, jsonPropertyValues.Cast<float>().ToArray());
                            break;
                        case TypeCode.Boolean:
                            propertyBag.Set(propertyName, jsonPropertyValues.Cast<bool>().ToArray());
                            break;
                        // TypeCode.Empty cannot reach here with values present, so this is reached
                        // only for a type the list does not produce, and the property stays
                        // unchanged.
                        default:
                            break;
                    }
                }
            }
            catch (Exception)
            {
                // Any exception reports false; the property may then keep its earlier value.
                return false;
            }
            
            return true;
        }
    }
}
