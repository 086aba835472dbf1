using System.Collections.Generic;

namespace Meldanix.Common.Core.Keywords
{
    /// <summary>
    /// Keyword records by record type ID and instance: the n-th record of a type in a list is
    /// instance n. Stand-alone records (record type 0) have one instance.
    /// </summary>
    public class KeywordRecordMapping : Dictionary<KeyPair, KeywordRecord>
    {
        public static KeywordRecordMapping CreateMapping(IEnumerable<KeywordRecord> keywordRecords)
        {
            KeywordRecordMapping mapping = new KeywordRecordMapping();
            if (keywordRecords == null)
            {
                return mapping;
            }
            Dictionary<long, long> instances = new Dictionary<long, long>();
            foreach (KeywordRecord record in keywordRecords)
            {
                long typeID = record.KeywordRecordType != null ? record.KeywordRecordType.ID : 0;
                long instance;
                instances.TryGetValue(typeID, out instance);
                instances[typeID] = ++instance;
                mapping.Add(new KeyPair(typeID, instance), record);
            }
            return mapping;
        }

        public bool TryGetItem(KeyPair key, out KeywordRecord record)
        {
            return TryGetValue(key, out record);
        }

        public bool TryGetItem(long keywordRecordTypeID, long instance, out KeywordRecord record)
        {
            return TryGetValue(new KeyPair(keywordRecordTypeID, instance), out record);
        }

        /// <summary>
        /// Adds the keyword to the record of the given type and instance, creating that record
        /// when the mapping has none.
        /// </summary>
        public void CopyKeywordIntoRecordMap(KeywordRecordType keywordRecordType, long instance, Keyword keyword)
        {
            KeywordRecord record;
            if (!TryGetItem(keywordRecordType.ID, instance, out record))
            {
                record = new KeywordRecord(keywordRecordType);
                Add(new KeyPair(keywordRecordType.ID, instance), record);
            }
            record.AddKeyword(keyword);
        }
    }
}
