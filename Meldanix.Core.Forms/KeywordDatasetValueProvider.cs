/*
 * Supplies form field values from a keyword dataset, optionally narrowed by filter values taken
 * from other fields. GetDatasetValuesCore passes the search term and the keyword records built by
 * populateKeywordRecords to KeywordDataSet.GetDataSet. It keeps non-blank results as localized
 * strings and flags a case-insensitive exact match on the raw value. The filter list is a JSON
 * array, and its entries are grouped into keyword records by record type and row.
 */
using System.Collections.Generic;
using Meldanix.Common;
using Meldanix.Common.Core.Keywords;
using Meldanix.Common.Forms;

namespace Meldanix.Core.Forms
{
    internal class KeywordDatasetValueProvider : KeywordDatasetValueProviderBase
    {
        private readonly Session _session;
        /// <summary>
        /// JSON text of the filters; empty or whitespace means the dataset is queried without
        /// keyword records.
        /// </summary>
        private string _datasetFilterList;
        private long _documentTypeID;

        /// <summary>
        /// Uses an empty filter list, so populateKeywordRecords returns null and no filtering
        /// records are sent.
        /// </summary>
        public KeywordDatasetValueProvider(Session session, FormField field, KeywordType keywordType, long documentTypeID)
            : this(session, field, keywordType, documentTypeID, "")
        {
        }

        public KeywordDatasetValueProvider(Session session, FormField field, KeywordType keywordType, long documentTypeID, string datasetFilterList)
            : base(field, keywordType)
        {
            _session = session;
            _datasetFilterList = datasetFilterList;
            _documentTypeID = documentTypeID;
        }

        protected override GetDatasetValuesResult GetDatasetValuesCore(string searchTerm)
        {
            bool hasDatasetValue = false;
            KeywordDataSetResults results = KeywordDataSet.GetDataSet(_session, KeywordType, searchTerm, populateKeywordRecords(_datasetFilterList));
            var retVal = new GetDatasetValuesResult();
            foreach (Keyword kwd in results)
            {
                if (!kwd.IsBlank)
                {
                    if (!hasDatasetValue)
                    {
                        hasDatasetValue = searchTerm.Equals(kwd.RawValue.ToString(), System.StringComparison.CurrentCultureIgnoreCase);
                    }

                    retVal.Values.Add(kwd.GetLocalizedString());
                }
            }

            retVal.SearchTermIsExactMatch = hasDatasetValue;
            return retVal;
        }

        /// <summary>
        /// Returns null for a blank filter list. Otherwise it returns a list that may be empty when
        /// no filter applies. A malformed JSON string or a non-numeric group or ID makes
        /// deserialization or Convert.ToInt64 throw.
        /// </summary>
        private KeywordRecordList populateKeywordRecords(string datasetFilterList)
        {
            KeywordRecordList retVal = null;
            if (!string.IsNullOrWhiteSpace(datasetFilterList))
            {
                retVal = new KeywordRecordList();

                var serializer = new System.Web.Script.Serialization.JavaScriptSerializer();

                List<DatasetFilter> datasetFilters = serializer.Deserialize<List<DatasetFilter>>(datasetFilterList);
                if (datasetFilters != null)
                {
                    Dictionary<string, KeywordRecord> keywordRecords = null;
                    KeywordRecord standAloneRecord = null;
                    var keywordRecordTypes = KeywordRecordType.GetKeywordRecordTypes(_session.DataSourceName);
                    foreach (DatasetFilter datasetFilter in datasetFilters)
                    {
                        // Only keyword type filters with a value are used; other filter types and
                        // empty values are skipped.
                        if (datasetFilter.Type == (long)FilterType.KeywordType && !string.IsNullOrEmpty(datasetFilter.Value))
                        {
                            long groupid = 0;
                            // A group is a keyword record type ID. With no group, the record type
                            // is found from the document type's layout for this keyword type.
                            if (!datasetFilter.Group.IsNullOrEmpty())
                            {
                                groupid = System.Convert.ToInt64(datasetFilter.Group);
                            }

                            var keywordType = KeywordType.FromID(_session.DataSourceName, System.Convert.ToInt64(datasetFilter.ID));
                            KeywordRecordType keywordRecordType;
                            if(groupid != 0)
                            {
                                keywordRecordType = keywordRecordTypes.Find(groupid);
                            }
                            else
                            {
                                Meldanix.Core.DocumentType documentType = Meldanix.Core.DocumentType.FromID(_session, _documentTypeID);
                                Meldanix.Keywords.IKeywordRecordType foundKeywordRecordType;
                                documentType.GetKeywordRecordTypeForKeywordType(keywordType, out foundKeywordRecordType);
                                if (null == foundKeywordRecordType)
                                {
                                    // The keyword type belongs to no record type on this document
                                    // type, so the filter is dropped.
                                    continue;
                                }
                                else
                                {
                                    keywordRecordType = (KeywordRecordType)foundKeywordRecordType;
                                }
                            }

                            KeywordRecord keywordRecord;
                            // All stand-alone filters share one record, created on first use with
                            // ID 0 and placed first in the list.
                            if (keywordRecordType.IsStandAlone())
                            {
                                if (standAloneRecord is null)
                                {
                                    standAloneRecord = keywordRecordType.CreateKeywordRecord(_session);
                                    standAloneRecord.ID = 0;
                                    retVal.Add(standAloneRecord);
                                }

                                keywordRecord = standAloneRecord;
                            }
                            else
                            {
                                if (keywordRecords == null)
                                {
                                    keywordRecords = new Dictionary<string, KeywordRecord>();
                                }
                                
                                // Record type and row form the key, so filters for type 12 in row
                                // 2 share key "12.2" and land in one record, while row 3 gets its
                                // own.
                                string keywordRecordKey = $"{keywordRecordType.ID}.{datasetFilter.Row}";
                                if (!keywordRecords.TryGetValue(keywordRecordKey, out keywordRecord))
                                {
                                    keywordRecord = keywordRecordType.CreateKeywordRecord(_session);
                                    // Non-stand-alone records take the record type ID as their ID,
                                    // unlike the stand-alone record's 0.
                                    keywordRecord.ID = keywordRecordType.ID;
                                    keywordRecords.Add(keywordRecordKey, keywordRecord);
                                }
                            }

                            var keywordValue = keywordType.CreateKeywordValue(_session);
                            // With ReturnNull, a value that cannot be parsed does not throw here.
                            keywordValue.TrySetLocalizedValue(datasetFilter.Value, Meldanix.FailureOptions.ReturnNull);
                            var keyword = keywordType.CreateKeyword(_session, keywordValue);
                            keywordRecord.AddKeyword(keyword);
                        }
                    }

                    if (keywordRecords != null)
                    {
                        // Multi-instance records are appended only after all filters are read, so
                        // they follow the stand-alone record.
                        retVal.AddRange(keywordRecords.Values);
                    }
                }
            }

            return retVal;
        }
    }
}
