/*
 * Reads the values the launch request needs from the current work item: property bag entries by
 * name, keyword values by keyword type, and the document ID. Property and keyword reads both
 * return a LaunchLinkDocumentActivitiesApiValue. It holds parallel arrays of display strings and
 * raw typed values, index for index, with dates formatted in fixed invariant patterns. Keyword
 * reads go through GetKeywords, which collects keywords across the item's keyword records in
 * record ID order and keeps null placeholders for blank subfield and array entries.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Meldanix.Common.Core.Workflow.Enumerations;
using Meldanix.Core.Workflow.Tasks.Configuration.Epic.Actions.LaunchLinkDocumentActivities;
using Meldanix.Core.Workflow.Tasks.Configuration.Epic.Actions.LaunchLinkDocumentActivities.Interfaces;
using Meldanix.Keywords;
using Meldanix.Workflow;
using Meldanix.Workflow.Services;
using Meldanix.Workflow.Tasks;
using Meldanix.Workflow.Core;
using IPropertyBag = Meldanix.Workflow.PropertyBags.IPropertyBag;

namespace Meldanix.Core.Workflow.Tasks.Epic.Actions.LaunchLinkDocumentActivities
{
    internal class ValueProvider : ILaunchLinkDocumentActivitiesValueProvider
    {
        private readonly ITaskExecutionUtils _taskExecutionUtils;
        private readonly IPropertyBagService _propertyBagService;
        private readonly IPropertyBag _propertyBag;
        private readonly IWorkItem _workItem;

        /// <summary>
        /// Arguments are stored without null checks; each is first used when a value is read.
        /// </summary>
        public ValueProvider(ITaskExecutionUtils taskExecutionUtils, IPropertyBagService propertyBagService, IPropertyBag propertyBag, IWorkItem workItem)
        {
            _taskExecutionUtils = taskExecutionUtils;
            _propertyBagService = propertyBagService;
            _propertyBag = propertyBag;
            _workItem = workItem;
        }

        /// <summary>
        /// Builds strings and typed values in step. Dates become "yyyy-MM-dd" and date-times
        /// "yyyy-MM-ddTHH:mm:ss", both in invariant culture. Every other type uses the localized
        /// string read under ForceSecurityMask.Read, with RawValue as the typed value.
        /// </summary>
        public LaunchLinkDocumentActivitiesApiValue GetKeywordValue(long keywordTypeId)
        {
            IKeyword[] keywords = GetKeywords(keywordTypeId);

            string[] values = new string[keywords.Length];
            object[] typedValues = new object[keywords.Length];

            for (int i = 0; i < keywords.Length; i++)
            {
                IKeyword keyword = keywords[i];

                // Null placeholders from GetKeywords stay null in both arrays, keeping positions
                // aligned with the records they came from.
                if (keyword == null)
                {
                    values[i] = null;
                    typedValues[i] = null;
                    continue;
                }

                // Listed non-date types break out to the localized-string path below; types not
                // listed reach it as well, since the switch has no default.
                switch (keyword.KeywordType.DataType)
                {
                    case KeywordDataType.Array:
                    case KeywordDataType.CSV:
                    case KeywordDataType.ASCII:
                    case KeywordDataType.AlphaNumeric:
                    case KeywordDataType.Numeric:
                    case KeywordDataType.Currency:
                    case KeywordDataType.Float:
                        break;
                    case KeywordDataType.Date:
                    {
                        values[i] = keyword.GetValue<DateTime>().ToString("yyyy-MM-dd", CultureInfo.InvariantCulture);
                        typedValues[i] = keyword.GetValue<DateTime>();
                        continue;
                    }
                    case KeywordDataType.DateTime:
                    {
                        values[i] = keyword.GetValue<DateTime>().ToString("yyyy-MM-ddTHH:mm:ss", CultureInfo.InvariantCulture);
                        typedValues[i] = keyword.GetValue<DateTime>();
                        continue;
                    }
                }

                values[i] = keyword.GetLocalizedString(ForceSecurityMask.Read);
                typedValues[i] = keyword.RawValue;
            }

            return new LaunchLinkDocumentActivitiesApiValue(values, typedValues);
        }

        /// <summary>
        /// The work item is viewed as a Document and its ID is returned.
        /// </summary>
        public long GetDocumentID()
        {
            return _taskExecutionUtils.WorkItems.GetWorkItemAs<Document>(_workItem).ID;
        }

        /// <summary>
        /// A blank name, or a property the bag does not hold, yields two empty arrays rather than
        /// an error. DateTime elements use the invariant "yyyy-MM-ddTHH:mm:ss" pattern. Every other
        /// element goes through Convert.ToString with the current culture, so a null element
        /// becomes an empty string and numbers may format differently between machines.
        /// </summary>
        public LaunchLinkDocumentActivitiesApiValue GetPropertyValue(string propertyName)
        {
            var values = new List<string>();
            var typedValues = new List<object>();

            if (!String.IsNullOrWhiteSpace(propertyName) && _propertyBagService.TryGetPropertyArray(_propertyBag, propertyName, out var array) )
            {
                for (int i = 0; i < array.Length; i++)
                {
                    object element = array.GetValue(i);

                    if (element is DateTime)
                    {
                        values.Add(((DateTime)element).ToString("yyyy-MM-ddTHH:mm:ss", CultureInfo.InvariantCulture));
                    }
                    else
                    {
                        values.Add(Convert.ToString(element, CultureInfo.CurrentCulture));
                    }

                    typedValues.Add(element);
                }
            }

            return new LaunchLinkDocumentActivitiesApiValue(values.ToArray(), typedValues.ToArray());
        }

        /// <summary>
        /// Items without keyword support return an empty array; otherwise only records whose type
        /// includes the keyword type are visited, in ascending ID order.
        /// </summary>
        private IKeyword[] GetKeywords(long keywordTypeId)
        {
            var foundKeywords = new List<IKeyword>();

            if (_taskExecutionUtils.WorkItems.GetWorkItemAs<IWorkItemWithKeywords>(_workItem) is not { } itemWithKeywords)
            {
                return foundKeywords.ToArray();
            }

            foreach (var keywordRecord in itemWithKeywords.KeywordRecords.Where(o => o.KeywordRecordType.KeywordTypes.Find(keywordTypeId) != null).OrderBy(o => o.ID))
            {
                switch (keywordRecord.Type)
                {
                    // Keyword and subfield records contribute their first keyword of the type; a
                    // blank or missing one is dropped for plain keywords but kept as null for
                    // subfields. Array records contribute every keyword of the type, with blanks
                    // as null. For example, a blank keyword record, a blank subfield record and an
                    // array record holding "A" then a blank give [null, "A", null].
                    case KeywordStorageType.Keyword:
                    case KeywordStorageType.Subfield:
                    {
                        var keyword = keywordRecord.Keywords.GetKeywordsOfType(keywordTypeId).Cast<IKeyword>().FirstOrDefault();

                        if (keyword == null || keyword.IsBlank)
                        {
                            if (keywordRecord.Type == KeywordStorageType.Subfield)
                            {
                                foundKeywords.Add(null);
                            }
                        }
                        else
                        {
                            foundKeywords.Add(keyword);
                        }

                        break;
                    }
                    case KeywordStorageType.Array:
                    {
                        foreach (var keyword in keywordRecord.Keywords.GetKeywordsOfType(keywordTypeId))
                        {
                            if (keyword.IsBlank)
                            {
                                foundKeywords.Add(null);
                            }
                            else
                            {
                                foundKeywords.Add(keyword);
                            }
                        }

                        break;
                    }
                }
            }

            return foundKeywords.ToArray();
        }
    }
}
